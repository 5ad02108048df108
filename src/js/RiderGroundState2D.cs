/*
 * Ground state of the 2D rider. Each fixed step turns the rider by steering and rebuilds velocity
 * along the board's axis from current speed plus gravity's pull on that axis. The step also
 * applies friction, reacts to the lip, cliff and pine tree in the VO, and picks an animation.
 * OnEnable judges a landing, keeping boosted speed or stopping the rider. The UI component is on
 * only while this state is.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

class RiderGroundState2D : AbstractState 
{
	public RiderUIInterface ui;
	
	public float frictionMultiplier = .98f;
	public float accelerationMultiplier = 0.05f;
	public float maximumSpeed = 2;
	public float steeringSpeedMultiplier = 0.04f;
	public float landingVsCrashThreshdold = .5f;
	public float speedBoostMultiplier = 1;


	private float leanAngle;
	private bool inSwitchStance;

	void FixedUpdate()
	{
		Vector2 steerVector = ui.getSteeringValue();
		Vector3 gravityVector = new Vector3 (0, -1);
			
		//apply a tilt left or right that gravity takes care of automatically
		Transform t = transform;
		t.RotateAround (Vector3.back, steerVector.x * steeringSpeedMultiplier);

		// normalVector equals -transform.up: at rotation 0 it is (0,-1), and the rider moves only
		// along it.
		float angle = t.eulerAngles.z - 90;
		Vector3 normalVector = new Vector3 (Mathf.Cos (angle * Mathf.Deg2Rad), Mathf.Sin(angle * Mathf.Deg2Rad)).normalized;

		Debug.DrawRay (t.position, normalVector * 1, Color.black);

		// The magnitude of this projection loses its sign, which the dot test below restores.
		Vector3 gravityDirectionAddition = Vector3.Project (gravityVector, normalVector);
		float totalMagnitude = gravityDirectionAddition.magnitude * accelerationMultiplier;


		Debug.DrawRay (t.position, gravityDirectionAddition * 1, Color.green);
		Debug.DrawRay (t.position, rigidbody.velocity * 1, Color.blue);


		//are we going back up the slope?
		float dot = Vector3.Dot(normalVector,gravityVector);
		
		
		if (dot < 0) {
			totalMagnitude *= -1;
		}
		
		// Switch means moving along normalVector; regular riding moves against it, so speed is
		// negated to keep the rebuilt velocity pointing the same way.
		inSwitchStance = Vector3.Dot(normalVector,new Vector3(rigidbody.velocity.x, rigidbody.velocity.y)) > 0;
		
		
		float magnitude = rigidbody.velocity.magnitude;
		
		if (!inSwitchStance) {
			magnitude *= -1;
		}
				
		// Any sideways motion is dropped here, then friction keeps 98% at the default.
		rigidbody.velocity = new Vector2 (normalVector.x, normalVector.y) * (magnitude + totalMagnitude);
		rigidbody.velocity *= frictionMultiplier;

		// A lip pops the rider once per visit and ends the step; a cliff sends reset with "cliff"
		// and the step goes on.
		if (vo.lip && ! vo.lip.hasPoppedRider)
		{
			jump(vo.lip.launchAngle, vo.lip.height, vo.lip.upwardMultiplier);
			vo.lip.hasPoppedRider = true;
			return;
		}
		else if (vo.cliff)
		{
			gameObject.SendMessage("reset", "cliff");
		}

		if(vo.pineTree != null && ! vo.pineTree.hasSlowedRider)
		{
			// A pine tree keeps 10% of the speed, once per visit.
			rigidbody.velocity *= .1f;
			vo.pineTree.hasSlowedRider = true;
		}

		Animation anim = vo.display.GetComponent<Animation>();
		
		if (inSwitchStance)
		{
			riderVO.stance = Stances.SWITCH;
			if (steerVector.x<0) 
			{
				anim.CrossFade("switch-right", 0.75f);
						
			} 
			else if (steerVector.x>0)
			{
				anim.CrossFade("switch-left", 0.75f);
			}
			
		} 
		else 
		{
			riderVO.stance = Stances.REGULAR;
			if (steerVector.x>0)
			{
				anim.CrossFade("carve-right", POP_DELAY);
			} 
			else if (steerVector.x<0) 
			{
				anim.CrossFade("carve-left", POP_DELAY);		
			} 
			else
			{
				anim.CrossFade("standing", 0.75f);
			}
		}
	}
	
	void OnEnable()
	{
		ui.enabled = true;

		Transform t = transform;
		Vector3 normal = t.up;
		Vector3 v = rigidbody.velocity;

		vo.position.y = 0;
		vo.globalVelocity.y = 0;

		float signedDot = Vector3.Dot(v.normalized, normal);
		// dot above 0.5 means velocity lies within 60° of the board's axis; zero velocity gives 0
		// and counts as a crash.
		float dot = Mathf.Abs (signedDot);
		
		if (dot > landingVsCrashThreshdold && riderVO.trickVO != null) {
			if (riderVO.cliff != null)
			{
				riderVO.trickVO.obstacleUsage = "to cliff";
			}
			BroadcastMessage("makeTrickName", riderVO.trickVO);
			float multiplier = 1;
			if (riderVO.trickVO.length > 2)
			{
				// Tricks longer than 2 get a boost: dot 0.9, threshold 0.5 and multiplier 1 give
				// 1.8 times the speed.
				multiplier = speedBoostMultiplier * dot / landingVsCrashThreshdold;
			}
			rigidbody.velocity *= multiplier;
		} else {
			riderVO.globalVelocity *= 0;
			rigidbody.velocity *= 0;
		}
		

		// Because normalVector is -transform.up, a negative signedDot matches FixedUpdate's switch
		// test.
		if (signedDot < 0 && riderVO.stance != Stances.SWITCH) {
			
			riderVO.stance = Stances.SWITCH;
			Animation anim = vo.display.GetComponent<Animation>();
			
			anim.CrossFade("switch-right", 0.75f);
			
		} else if (signedDot > 0 && riderVO.stance != Stances.REGULAR) {
			riderVO.stance = Stances.REGULAR;
		}
		
		if (riderVO.trickVO != null)
		{
			// BroadcastMessage runs receivers at once, so the obstacle text was already read
			// before it is cleared.
			riderVO.trickVO.obstacleUsage = null;
		}

	}

	void OnEnable3D()
	{
		storeStateEnableTime();
		ui.enabled = true;
		Transform t = transform;
		GetComponent<AudioSource>().PlayOneShot(landSound);
		loopPlayer.GetComponent<AudioSource>().clip = loopSound;
		loopPlayer.GetComponent<AudioSource>().Play ();
		stateName = "ground";
		trackEnable();
		
		Vector3 instantaneousGroundPlaneNormal = Vector3.Project(t.up, Vector3.up);
		
		// Up tilted over 60° from vertical crashes the rider, though the checks below still run.
		if (instantaneousGroundPlaneNormal.y < 0.5)
		{
			makeRiderCrash();
		}
		
		
		
		//snap feet to ground
		t.eulerAngles = new Vector3(0, t.eulerAngles.y, 0);
		
		Vector2 velocity;
		
		if (vo.customNormals.Count != 0) 
		{
			
			Vector3 firstNormal = ((Vector3)vo.customNormals[0]).normalized;
			
			
			print("landed on custom normals!");
			print ("firstNormal  " + firstNormal);
			Vector2 tweakNormal = new Vector2(firstNormal.x,firstNormal.z);
			print ("tweaked normal  " + tweakNormal);
			velocity = tweakNormal;
		}
		else 
		{
			velocity = new Vector2 (vo.globalVelocity.x, vo.globalVelocity.z);
		}
		
		Vector2 riderForward = new Vector2(t.forward.x,t.forward.z);
		
		float dot = Vector2.Dot(riderForward.normalized,velocity.normalized);
		float angle = Mathf.Abs(dot);
		
		// Facing within about 53° of the travel line keeps speed along the facing, reversed and
		// switch when backwards; otherwise the rider crashes.
		if (angle > 0.6)
		{
			vo.globalVelocity = new Vector3(riderForward.x,0,riderForward.y).normalized * vo.globalVelocity.magnitude;
			if (dot < 0)
			{
				vo.globalVelocity *= -1;
				inSwitchStance = true;	
			} else 
			{
				inSwitchStance = false;
			}
			BroadcastMessage ("makeTrickName", riderVO.trickVO);
		} 
		else 
		{
			makeRiderCrash();
			GetComponent<AudioSource>().PlayOneShot(crashSound);
			logEvent("rider action", "crash");
		}
		
		
		
	}
	
	void OnDisable()
	{
		ui.enabled = false;
		
	}
	
	public void jump(Vector3 redirect, float height, float upwardMultiplier = 1)
	{
		// Speed is kept and only the vertical part comes from redirect; 2D x and y become x and z.
		// The default lip angle at speed 2 gives about 0.89 upward.
		Vector3 v = redirect.normalized * rigidbody.velocity.magnitude;
		vo.globalVelocity = new Vector3(rigidbody.velocity.x, v.y *  upwardMultiplier, rigidbody.velocity.y);
		vo.position.y = height;

	}
	
	public string getStance()
	{
		if (inSwitchStance)
			return Stances.SWITCH;
		
		return Stances.REGULAR;
	}
	
	private void makeRiderCrash()
	{
		vo.globalVelocity = new Vector3(0,0,0);
		transform.rotation = Quaternion.identity;
	}
}
