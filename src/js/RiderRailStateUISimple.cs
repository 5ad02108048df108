/*
 * Rail input: steering ±1 from touch thirds or arrow keys, scaled by delayEffect. delayEffect
 * starts at MAX_AIR_TIME_TICKER and counts down until the first touch or key, then holds.
 * Interacting after 0.4 s leaves 0.6; waiting a full second leaves 0, silencing steering until
 * re-enabled.
 */
using UnityEngine;

class RiderRailStateUISimple : RiderUIInterface  
{
	public float MAX_AIR_TIME_TICKER = 1f;
	public float delayEffect = 1f;


	private bool hasInteracted;

	void OnEnable()
	{
		delayEffect = MAX_AIR_TIME_TICKER;
		hasInteracted = false;
		steeringTouch = new Touch();
	}
	
	void OnDisable()
	{
		steeringValue = new Vector2(0,0);
		steeringTouch = new Touch();
	}
	
	void FixedUpdate()
	{
		//throwing this here because for some reason the touch wasn't registering in RiderRailState
		float touchX = 0;

		if (!hasInteracted)
		{
			if (Input.touchCount > 0 || Input.anyKeyDown)
			{
				hasInteracted = true;
			}
		}

		if (delayEffect > 0 && !hasInteracted)
		{
			delayEffect -= Time.fixedDeltaTime;
			delayEffect = Mathf.Max(delayEffect, 0);
		}

		if (Input.touchCount > 0)
		{
			// Only the first touch steers here.
			steeringTouch = Input.touches[0];
			touchX = steeringTouch.position.x / Screen.width;
			if (touchX < 0.333)
			{
				steeringValue.x = 1;
			} 
			else if (touchX >= 0.666)
			{
				steeringValue.x = -1;
			}
		}

		if (Input.touchCount == 0)
		{
			steeringValue.x = 0;
		}
		
		bool goLeft = Input.GetKey("left");
		bool goRight = Input.GetKey("right");
	
		if (goLeft)
		{
			steeringValue.x = 1;
		}
		else if (goRight)
		{
			steeringValue.x = -1;
		}


		if (goLeft || goRight)
		{
			hasInteracted = true;
		}



		steeringValue.x = steeringValue.x * delayEffect;

		steeringValue.x = Mathf.Clamp(steeringValue.x, -1, 1);
		
	}

}
