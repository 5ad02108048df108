/*
 * Picks the ground, air or rail state each physics step and enables only that component. It keeps
 * the trail, the shadow and the shared RiderVO in step with the chosen state. Awake wires the one
 * RiderVO into all three states before enabling ground. reset returns the rider to rest at a
 * random StartPoint. Rider colours are read from PlayerPrefs hex strings.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class RiderController2D : MonoBehaviour
{
	private RiderAirState2D airState;
	private RiderGroundState2D groundState;
	private RiderRailState2D railState;
	private AbstractState lastState;
	private RiderVO vo;

	public GameObject shadowPlane;
	public GameObject riderDisplayReg;
	public bool useFlippyAirState;
	private GameObject riderDisplay;
	private PinchZoom pinchZoomBehaviour;

	int touchCountLastUpdate;

	public TrailManager trailManager;
	public float riderZOffset = -0.15f;

    
    void Awake() {
        vo = GetComponent<RiderVO>();
		riderDisplay = riderDisplayReg;
		
		

		vo.display = riderDisplay;
		updateRiderColors();
		groundState = GetComponent<RiderGroundState2D>();
		airState = GetComponent<RiderAirState2D>();
	    railState = GetComponent<RiderRailState2D>();

	    // Each state starts disabled and holding the shared RiderVO. lastState must match the
	    // enabled state so the first FixedUpdate sees no change.
	    stateSetup(groundState);
	    stateSetup(airState);
	    stateSetup(railState);
	    lastState = groundState;
	    groundState.enabled = true;
		trailManager.follow (gameObject, "ground");
        
    }

    private void stateSetup(AbstractState state)
    {
        state.enabled = false;
        state.riderVO = vo;
    }
    
	void Update() {
		// Fires once when the count reaches three, not on every frame that three fingers stay
		// down.
		if(Input.touchCount == 3 && touchCountLastUpdate != 3){
			//reset on three finger tap
			reset("touch");
		}	
        touchCountLastUpdate = Input.touchCount;
    }

    float prevX = 0.0f;

	void FixedUpdate() {
		AbstractState state = null;
		// Height picks the state: 0 or below is ground and above 0 is air. A box overrides both
		// while y is at or under its height; for example, a box of height 1 and a y of 0.5 give
		// rail.
		if (vo.position.y <= 0) {
			state = groundState;
		} else {
			state = airState;
		}
        if(vo.box != null && vo.position.y <= vo.box.height)
        {
            state = railState;
        }
        if (state != lastState) {
		
			lastState.enabled = false;
			state.enabled = true;
		    BroadcastMessage("onStateChange", state);
        }

		if (state != lastState) { // rider has jumped or landed or hopped onto a box
			// The trail stops on any change and restarts as "ground" or "air"; the rail state gets
			// no trail.
			trailManager.stopFollowing(gameObject);
		}
		
		if (state == groundState && lastState != groundState) {
			trailManager.follow(gameObject, "ground");
		}
		
		if (state == airState && lastState != airState) {
			trailManager.follow(gameObject, "air");
		}
        
		//shadow handling
		if(state == airState && !shadowPlane.activeSelf) {
			shadowPlane.SetActive(true);
			shadowPlane.transform.position = riderDisplay.transform.position;
		} else if(state == groundState && shadowPlane.activeSelf) {
			shadowPlane.SetActive(false);
		}
		        
        lastState = state;
		
		//update the shadow independently...

			if(shadowPlane.activeSelf) {
				// The shadow drifts with height. At y 4 it shifts +0.24 in x and -0.4 in y, with
				// scale min(0.25, 0.5) = 0.25; at y 16 the scale drops to 0.125.
				shadowPlane.transform.position = new Vector3(riderDisplay.transform.position.x + vo.position.y * .06f, riderDisplay.transform.position.y - vo.position.y * .1f, riderDisplay.transform.position.z);
				
				float scale = Math.Min(.25f, 2f/vo.position.y);
				shadowPlane.transform.localScale = new Vector3(scale, scale, scale);
			}
        
        if(Input.GetKeyDown(KeyCode.Return)) {
			reset("keyboard");
        }
		
		vo.lastState = state;

		if (Input.GetKeyDown(KeyCode.Escape)) {
			Application.Quit ();
		}

        if (Input.GetKeyDown(KeyCode.P)) {
            Application.CaptureScreenshot("Screenshot.png", 4);
        }
    }

	
	//THIS GETS CALLED IN EVERY STATE
	public void reset(string reason = "") {

        // Both the RiderVO velocity and the Rigidbody2D velocity are cleared. The body is then
        // placed at a random start point while vo.position stays at zero.
        StartCoroutine (trailManager.handleReset (gameObject));
        transform.eulerAngles = new Vector3 (0f, 0f, 180f);
		vo.globalVelocity = new Vector3 (0f, 0f, 0f);
		vo.position = new Vector3 (0f, 0f, 0f);
		vo.trickVO = new TrickVO ();
        GetComponent<Rigidbody2D>().velocity = new Vector2 (0f, 0f);
		GC.Collect ();
		placeRiderAtRandomStartPoint ();

	}

	private void placeRiderAtRandomStartPoint() {
		GameObject[] startPoints = GameObject.FindGameObjectsWithTag("StartPoint");
		// Needs at least one object tagged StartPoint that has a Renderer. The int Range excludes
		// its max, so the index is always valid, and the point lands inside the renderer's bounds.
		GameObject startPoint = startPoints[UnityEngine.Random.Range(0, startPoints.Length)];
		Bounds b = startPoint.GetComponent<Renderer>().bounds;
		float x = UnityEngine.Random.Range(b.min.x, b.min.x + b.size.x);
		float y = UnityEngine.Random.Range(b.min.y, b.min.y + b.size.y);
		GetComponent<Rigidbody2D>().position = new Vector2(x, y);
	}

    /**
     * Access this objects value object
     */
    public RiderVO getVO() {
        return vo;
    }



	private void toggleVisibility(GameObject gameObject) {
		Renderer[] rends = gameObject.GetComponentsInChildren<Renderer>();
		foreach(Renderer rend in rends) {
			rend.enabled = !rend.enabled;
		}
	}

	private void updateRiderColors() {
        Color jacketColor = hexToColor(PlayerPrefs.GetString(Options.COLOR_JACKET, Options.COLOR_JACKET_DEFAULT));
        Color pantsColor = hexToColor(PlayerPrefs.GetString(Options.COLOR_PANTS, Options.COLOR_PANTS_DEFAULT));
        Color skisColor = hexToColor(PlayerPrefs.GetString(Options.COLOR_SKIS,Options.COLOR_SKIS_DEFAULT));
        Color skiBasesColor = hexToColor(PlayerPrefs.GetString(Options.COLOR_SKI_BASES, Options.COLOR_SKI_BASES_DEFAULT));

		foreach(Transform t in vo.display.transform) {
			if(t.name == "Cube") {
				// Only children named "Cube" are coloured, using material slots 0, 1, 3 and 4, so
				// that renderer needs at least five materials. Slot 2 keeps its own colour.
				t.GetComponent<Renderer>().materials[0].color = pantsColor;
				t.GetComponent<Renderer>().materials[1].color = jacketColor;
				t.GetComponent<Renderer>().materials[3].color = skisColor;
				t.GetComponent<Renderer>().materials[4].color = skiBasesColor;
			}
		}
	}
    
    private Color hexToColor(string hex) {
        // Any string that is not exactly six characters gives gray. Otherwise each pair is read as
        // a hex byte and divided by 255; for example, "FF8000" gives (1, 0.502, 0).
        if (hex.Length != 6)
        {
            return Color.gray;
        }
        
        float red = int.Parse(hex.Substring(0, 2), System.Globalization.NumberStyles.HexNumber) / 255.0f;
        float green = int.Parse(hex.Substring(2, 2), System.Globalization.NumberStyles.HexNumber) / 255.0f;
        float blue = int.Parse(hex.Substring(4, 2), System.Globalization.NumberStyles.HexNumber) / 255.0f;
        return new Color(red, green, blue);
    }
}
