/*
 * Turns touch and keyboard input into a horizontal steering value between -1 and 1 and a grab
 * stance while the rider is airborne. Each physics step it picks the steering touch, maps its
 * screen third to a direction and lets the arrow keys override it. It then sets the grab from the
 * z key and scales steering by delayEffect. Enabling and disabling reset the steering touch, the
 * canvas and the grab.
 */
using UnityEngine;

class RiderAirStateUISimple : RiderUIInterface {

	private string grabType = Stances.REGULAR;

	
	public float MAX_AIR_TIME_TICKER = 1f;
	public float delayEffect = 1f;

	private bool hasInteracted = false;
	public GameObject grabBtn;
	public GameObject uiCanvas;

	public string grab {
		get {
			return grabType; 
		}
	}
    void OnEnable() {
		delayEffect = MAX_AIR_TIME_TICKER;
		hasInteracted = false;
		uiCanvas.SetActive(true);
		steeringTouch = new Touch();
    }

	void OnDisable() {
		steeringValue = new Vector2(0f, 0f);
		steeringTouch = new Touch();
        uiCanvas.SetActive(false);
        GrabNone();
        
    }

 	void FixedUpdate() {

		if(!hasInteracted) {
			if(Input.touchCount > 0 || Input.anyKeyDown) {
				hasInteracted = true;
			}
		}
		
		// delayEffect falls from MAX_AIR_TIME_TICKER toward 0 until the first touch or key press,
		// then holds its value. At a fixedDeltaTime of 0.02, 25 idle steps leave 0.5, which halves
		// later steering.
		if(delayEffect > 0f && !hasInteracted) {
			delayEffect -= Time.fixedDeltaTime;
			delayEffect = Mathf.Max(delayEffect, 0f);
		}

		for(int i = 0; i < Input.touches.Length; i++) {
            Touch t = Input.touches[i];
            if(t.phase == TouchPhase.Canceled || t.phase == TouchPhase.Ended){
                continue;
            }
			// Finger 0 steers and finger 1 is skipped. While muting, a lone finger 0 is replaced
			// by a default Touch, so steering gets no position.
			if(t.fingerId == 0 && grab != Stances.MUTE) {//steering touch only if not a mute
				steeringTouch = t;
			} else if(t.fingerId == 1 && grab != Stances.MUTE) {
				continue; //skip the finger touch on the left hand btn
			} else if(t.fingerId == 0 && grab == Stances.MUTE && Input.touchCount == 1) {
				steeringTouch = new Touch();//you're the npnly touch and muting? needs to go flat
			} else if(t.fingerId == 0 && grab == Stances.MUTE && Input.touchCount > 1) {
				steeringTouch = t;
			} else if(t.fingerId == 1 && grab == Stances.MUTE && Input.touchCount > 1) {
				continue;
			} else {
				steeringTouch = new Touch();
			}
		}
			
		

		if(Input.touchCount > 0) {
			// A default Touch has rawPosition zero and skips steering. A touch in the middle third
			// leaves the previous value in place.
			if(steeringTouch.rawPosition.y != 0) {
				var touchX = steeringTouch.position.x / Screen.width;
				if(touchX < .333) {
					steeringValue.x = 1f;
				} else if(touchX >= .666) {
					steeringValue.x = -1f;
				}
			}
		} 
		if(Input.touchCount == 0) {
			steeringValue.x = 0;
		}

		bool keyLeft = Input.GetKey("left");
		bool keyRight = Input.GetKey("right");
		popNow = Input.GetKey("space");
		if(keyLeft) {
			steeringValue.x = 1f;	
		} else if (keyRight) {
			steeringValue.x = -1f;
		} 
		if(keyLeft || keyRight || popNow) {
			hasInteracted = true;
		}
		bool keyGrabMute = Input.GetKey("z");
		if(keyGrabMute) {
			GrabMute();
		} else if(!keyGrabMute && Input.touchCount == 0) {
			GrabNone();
		}
		
		
			steeringValue.x = steeringValue.x * delayEffect;
		
		steeringValue.x = Mathf.Clamp(steeringValue.x, -1f, 1f);

    }
    //Muting is a mode of letting go, incorporated into the control of the spins
    public void GrabMute() {
        grabType = Stances.MUTE;
    }

	public void GrabNone() {
		grabType = Stances.REGULAR;
	}
}
