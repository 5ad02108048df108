/*
 * Rail state: entry names the trick so far and projects velocity onto the box's up axis so the
 * rider slides along it. Each fixed step pins height to the box, speeds up a slow rider, and spins
 * by steering. Leaving starts a regular-stance trick marked "off".
 */
using UnityEngine;

class RiderRailState2D: AbstractState 
{
	public RiderUIInterface ui;
	public float spinSpeed = .01f;
	public float height = 1;

	private TrickVO trickVO;

	void OnEnable()
	{
		BroadcastMessage("makeTrickName", riderVO.trickVO);
		ui.enabled = true;
		trackEnable();

		Vector3 boxRailNormalA = new Vector3(riderVO.box.transform.up.x, riderVO.box.transform.up.y, 0);
		Vector3 velocity = new Vector3(rigidbody.velocity.x, rigidbody.velocity.y, 0);

		Vector3 projectedVectorOntoBoxRail = Vector3.Project(velocity, boxRailNormalA);
		rigidbody.velocity = new Vector2(projectedVectorOntoBoxRail.x, projectedVectorOntoBoxRail.y);

	}

	void OnDisable()
	{
		ui.enabled = false;
		
		trickVO = new TrickVO();
		trickVO.startStance = Stances.REGULAR;
		trickVO.obstacleUsage = "off";
		riderVO.trickVO = trickVO;
		riderVO.stance = Stances.REGULAR;
	}

	void FixedUpdate()
	{
		//hack to stop riders from passing through the rail
		vo.position.y = riderVO.box.height;
		vo.globalVelocity.y = 0;

		// Below 0.5, speed grows 2% per step.
		if (rigidbody.velocity.magnitude < .5f)
		{
			rigidbody.velocity *= 1.02f;
		}
		

		Vector2 steering = ui.getSteeringValue();
		float spinAngle = -steering.x * spinSpeed;

		transform.Rotate(Vector3.forward, spinAngle);

	}
}
