/*
 * Base component for the rider's state behaviours. Each one holds the RiderVO that
 * RiderController2D assigns and caches its Rigidbody2D in Awake. The states share jump handling
 * through pop and touch-height reading through getTouchY.
 */
using UnityEngine;

public class AbstractState : MonoBehaviour {

	public float gravity = -9.8f;
	protected const float POP_DELAY = 0.25f;
	public float popStrength = 0.3f;
	protected RiderVO vo;

	public GUISkin guiSkin;
	
	protected float stateEnableTime;
    public static Touch lastScreenTouch;
    protected float uiHeight = 50; 
	protected int touchesLastFrame = 5;

	protected string stateName = "Abstract state";
	protected Rigidbody2D rigidbody;

	public AudioClip landSound;
	public AudioClip crashSound;
	public AudioClip jumpSound;
	public AudioClip loopSound;

	public GameObject loopPlayer;
	
	void Awake() {
		rigidbody = GetComponent<Rigidbody2D>();
	}

	public RiderVO riderVO {
		get {
			return vo;
		}
		set {
			vo =  value;
		}
	}
    
    public void updatePosition() {
      
    }

	public void pop() {
		print ("pop!");
		Vector3 direction = Vector3.up;

		pop(direction);
	}

	/// <summary>
	/// Adds direction * gravity * deltaTime * popStrength to the velocity; with the defaults and a
	/// deltaTime of 0.02 that is -0.0588 along direction. The 0.001 lift takes a rider at y 0 above
	/// RiderController2D's ground check (y &lt;= 0). The jump sound plays unless the mute pref is
	/// 1.
	/// </summary>
	public void pop(Vector3 direction) {
		vo.globalVelocity += direction * gravity * Time.deltaTime * popStrength;
		vo.position = new Vector3(vo.position.x, vo.position.y + .001f, vo.position.z);
		if (PlayerPrefs.GetInt(Options.MUTE) == 0) {
			GetComponent<AudioSource>().PlayOneShot(jumpSound);
		}
	}

	public void enterCliff() {


    }

    protected void storeStateEnableTime() {
    	stateEnableTime =  Time.time;
    }
    
	protected void trackEnable() {
		
	}
    
    protected void logEvent(string category, string action) {
    }
    
    protected float getTouchY() {
        if(Input.touches.Length > 0) {
            lastScreenTouch = Input.touches[0];
        }
        float y;
        
        // A default Touch has position zero, so before any touch the fallback Screen.height -
        // uiHeight is used; otherwise, at height 800 a touch at y 200 gives 575.
        if(lastScreenTouch.position != Vector2.zero) {
            
            y = Screen.height - lastScreenTouch.position.y - uiHeight/2;
        } else {
            y = Screen.height - uiHeight;
        }
        
        return y;
    }

}
