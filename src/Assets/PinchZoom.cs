/*
 * Zooms an orthographic camera with a two-finger pinch. A detected pinch moves targetSize by
 * zoomSpeed, and the clamp keeps it between MINSCALE and MAXSCALE. The camera then eases toward
 * targetSize, which is saved to PlayerPrefs so the zoom level carries over between sessions.
 */
using UnityEngine;
using UnityEngine.UI;

public class PinchZoom : MonoBehaviour
{
	public  Camera selectedCamera;
	public float zoomSpeed;
	public float MINSCALE = 150f;
	public float MAXSCALE = 1000f;
	public float minPinchSpeed = 5.0f;
	public float varianceInDistances = 5.0f;
	float touchDelta = 0f;
	Vector2 prevDist = new Vector2(0,0);
	Vector2 curDist = new Vector2(0,0);
	float speedTouch0 = 0.0f;
	float speedTouch1 = 0.0f;
	public float targetSize = 375f;
	string ORTHOGRAPHIC_SIZE = "cameraOrthographicSize";

	void Start(){
		targetSize = PlayerPrefs.GetFloat (ORTHOGRAPHIC_SIZE, 350f);
	}

	void Update(){
		float zoomDirection = 0f;
		if (Input.touchCount == 2) {
			if(Input.GetTouch(0).phase == TouchPhase.Moved) {
				if(Input.GetTouch(1).phase == TouchPhase.Moved) {
					curDist = Input.GetTouch(0).position - Input.GetTouch(1).position; //current distance between finger touches
					prevDist = ((Input.GetTouch(0).position - Input.GetTouch(0).deltaPosition) - (Input.GetTouch(1).position - Input.GetTouch(1).deltaPosition)); //difference in previous locations using delta positions
					touchDelta = curDist.magnitude - prevDist.magnitude;
					speedTouch0 = Input.GetTouch(0).deltaPosition.magnitude / Input.GetTouch(0).deltaTime;
					speedTouch1 = Input.GetTouch(1).deltaPosition.magnitude / Input.GetTouch(1).deltaTime;


				// touchDelta is this frame's change in finger spacing. With a variance of 5, the
				// first branch needs the spacing to shrink by at least 4 pixels, and it grows
				// targetSize. A smaller shrink or any spread lowers targetSize instead. Both
				// fingers must move faster than minPinchSpeed.
				if ((touchDelta + varianceInDistances <= 1) && speedTouch0 > minPinchSpeed && speedTouch1 > minPinchSpeed) {
					//PINCH OUT - zoom out
					zoomDirection = 1f;	
				} else if ((touchDelta + varianceInDistances > 1) && speedTouch0 > minPinchSpeed && speedTouch1 > minPinchSpeed) {
						//PINCH IN -- zoom in
					zoomDirection = -1f;
				}
				}
			}
		}

		if (zoomDirection != 0f || selectedCamera.orthographicSize != targetSize) { // zoom per touch
			targetSize += zoomDirection * zoomSpeed;
			targetSize = Mathf.Clamp (targetSize, MINSCALE, MAXSCALE);
			// Closes a quarter of the remaining gap each frame: a size of 350 heading for 400
			// becomes 362.5, then 371.9.
			selectedCamera.orthographicSize += (targetSize - selectedCamera.orthographicSize) / 4;
			PlayerPrefs.SetFloat(ORTHOGRAPHIC_SIZE, targetSize);
		}

	}
	
}
