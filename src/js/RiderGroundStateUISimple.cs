/*
 * Ground input: each fixed step, touches in the left third steer +1 and the right third -1. Arrow
 * keys override touches, and the value falls to 0 only with no key and no touch. Holding space
 * calls playerState.pop() every step.
 */
using UnityEngine;

class RiderGroundStateUISimple : RiderUIInterface 
{
	public Texture guiHandle;
	
	public AbstractState playerState;
	
	public float steeringSpeed = 0.05f;

	protected float uiHeight = 50;

	void FixedUpdate()
	{
		
		float touchX = 0;
		foreach (Touch touch in Input.touches) 
		{
			// The last ongoing touch wins; a middle-third touch keeps the previous value.
			if (touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled)
			{
				touchX = touch.position.x / Screen.width;
				steeringTouch = touch;
				if (touchX < 0.333)
				{
					steeringValue.x = 1;
				} 
				else if (touchX >= 0.666)
				{
					steeringValue.x = -1;
				} 
			}
		}
		
		
		bool goLeft = Input.GetKey("left");
		bool goRight = Input.GetKey("right");
		popNow = Input.GetKey("space");
		
		if (goLeft)
		{
			steeringValue.x = 1;
		}
		else if (goRight)
		{
			steeringValue.x = -1;
		}
		else if (Input.touchCount == 0)
		{
			steeringValue.x = 0;
		}

		steeringValue.x = Mathf.Clamp(steeringValue.x, -1, 1);
		
		if (popNow)
		{
			playerState.pop();
		}
		else
		{
			popNow = false;
		}


		
		
	}

	void OnEnable()
	{
	}


}
