/*
 * Runs the rider while RiderController2D has it airborne (y above 0). On enable it records
 * take-off data and starts a fresh TrickVO. Each physics step it integrates height under gravity,
 * spins the rider from the UI steering and picks the grab animation. On disable it finalises the
 * trick and stores it on the RiderVO.
 */
using UnityEngine;

class RiderAirState2D : AbstractState {

	private Vector3 takeOffVelocity;

	private TrickVO trickVO = new TrickVO();
    public float height = 0f;
    private Vector3 takeOffPoint;
    private float maxHeight;
	public RiderUIInterface ui;

	public float spinSpeed = .01f;
	void OnEnable() {
		ui.enabled = true;
		trackEnable();
		takeOffVelocity = vo.globalVelocity;
        takeOffPoint = transform.position;

		maxHeight = riderVO.position.y;
		
		trickVO = new TrickVO();
		trickVO.startStance = vo.stance;
		trickVO.rotations = new Vector3(0f, 0f, 0f);
		// An "off" obstacle usage from the previous trick carries over into the new one.
		if(riderVO.trickVO != null && riderVO.trickVO.obstacleUsage == "off") {
			trickVO.obstacleUsage = "off";
		}

	}

	void OnDisable() {
		ui.enabled = false;
		// Stance returns to its take-off value. Length is the straight-line distance from
		// take-off, and landing on a box marks the trick "on".
		vo.stance = trickVO.startStance;
        trickVO.length = (transform.position - takeOffPoint).magnitude;
		if(riderVO.box) {
            trickVO.obstacleUsage = "on";
        }
		riderVO.trickVO = trickVO;
	}

    void FixedUpdate()
    {
        // On a cliff each step adds 0.15 to height on top of the velocity term, before gravity
        // updates the velocity.
        float yOffset = vo.cliff ? 0.15f : 0.0f;
		
        vo.position.y += vo.globalVelocity.y * Time.fixedDeltaTime + yOffset;
        vo.globalVelocity.y += gravity * Time.fixedDeltaTime;

		Vector2 steering = ui.getSteeringValue();

		// A steering x of 1 with spinSpeed 0.01 turns -0.01 degrees per step, and the total builds
		// up in rotations.z. ui must be a RiderAirStateUISimple for the grab read below.
		float spin = -steering.x * spinSpeed;
		transform.Rotate(Vector3.forward, spin);
			trickVO.rotations.z = trickVO.rotations.z + spin;
		vo.stance = (ui as RiderAirStateUISimple).grab;
		if(vo.stance == Stances.MUTE) {
            vo.display.GetComponent<Animation>().CrossFade("mute", 0.2f);
        } else {
            vo.display.GetComponent<Animation>().CrossFade("standing", 0.2f);
        }
    }
	void FixedUpdate3D() {
	
		riderVO.stance = Stances.REGULAR;
		vo.stance = (ui as RiderAirStateUISimple).grab;

		var steering = ui.getSteeringValue();

		if(vo.stance == Stances.MUTE) {
            vo.display.GetComponent<Animation>().CrossFade("mute", 0.2f);
        } else {
            vo.display.GetComponent<Animation>().CrossFade("standing", 0.2f);
        }
	
		float speed = 10f;

		float xRotation = steering.x * speed;
		float yRotation = transform.eulerAngles.x + (steering.y * speed);
		float zRotation = transform.eulerAngles.y + xRotation;
		
			trickVO.rotations.y = trickVO.rotations.y + xRotation;
			
		transform.eulerAngles = new Vector3(yRotation, zRotation, transform.eulerAngles.z);
		
		if(riderVO.cliff) {
			vo.position.y += 1.5f;
		}

        vo.position += takeOffVelocity;
		vo.globalVelocity = takeOffVelocity;
        updatePosition();
		if(vo.position.y > maxHeight) {
			maxHeight = vo.position.y;
		}
	}
}
