using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class MirotroFollowCam : MonoBehaviour {
    public Transform target;                      //who's being followed
    public Vector3 target2d = new Vector3(0.0f, 0.0f, 0.0f);       //snapshot of target (important if they reset)
    public float distance = 10.0f;                //how from rider on y-axis
    public float height = 10.0f;                  //how much higher the cam is than the rider
    public float offset = 15.0f;                  //y offset when looking down
    public Transform boundaryMin = null;          //bounding box - 2 corners
    public Transform boundaryMax = null;
    public Rect boundary;                         //bounding rect
    public Transform desiredTransform;            //where cam wants to go
    
    void Awake(){

    }

    //after_targetMovement
    void LateUpdate() {
        if (!target) //no target? no way to run the smoothing behaviours. return.
            return;
        //track that last location of the target
        target2d = target.transform.position;
        // z is zeroed so the viewport test below uses the track plane.
        target2d.z = 0;

        //position the camera
        transform.position = new Vector3(target.position.x, target.position.y - distance, -height);
        // The camera aims before it is shifted down by offset and is not re-aimed, so the target
        // sits above centre.
        transform.LookAt (target);
        transform.position = new Vector3(transform.position.x, transform.position.y - offset , transform.position.z);
        // This is the gap between target and camera in y. It lowers the bottom clamp so the target
        // can still reach boundary.yMin.
        float yOffset = target.transform.position.y-transform.position.y;

        //keep the camera inside the level boundary
        transform.position = new Vector3(Mathf.Clamp(transform.position.x, boundary.xMin, boundary.xMax), Mathf.Clamp(transform.position.y, boundary.yMin-yOffset, boundary.yMax), transform.position.z);
        Vector2 viewPos = GetComponent<Camera>().WorldToViewportPoint(target2d);
        // Outside 0..1 the target is off screen. Reset is broadcast every frame it stays there.
        if (viewPos.x > 1 || viewPos.y > 1 || viewPos.x < 0 || viewPos.y < 0) {
			target.gameObject.BroadcastMessage("reset", "out of bounds", SendMessageOptions.DontRequireReceiver);
		}
    }
    //get the dimensions of the next level - visible game area
    public void setBoundary(Transform levelBoundaryMin, Transform levelBoundaryMax) {

            boundaryMin = levelBoundaryMin;
            boundaryMax = levelBoundaryMax;
            // This assumes max is right of and above min. Otherwise width or height goes negative
            // and the clamp above gets min greater than max.
            boundary = new Rect(levelBoundaryMin.position.x,
                                levelBoundaryMin.position.y,
                 levelBoundaryMax.position.x - levelBoundaryMin.position.x,
                 levelBoundaryMax.position.y - levelBoundaryMin.position.y);

    }
}
