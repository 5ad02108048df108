/*
 * Sets the entering rider's RiderVO.box to this box, where the rail state reads its height and up
 * axis, and on exit clears it and re-arms hasPoppedRider.
 */
using UnityEngine;
[System.Serializable]
public class Box : MonoBehaviour
{
	public Vector3 launchAngle = new Vector3(0,.5f,1f);

	public float height = 1;

	public float upwardMultiplier = 1;

	public bool hasPoppedRider;
	
	void OnTriggerEnter2D(Collider2D other)
	{
		other.gameObject.GetComponent<RiderVO>().box = this;
	}
	
	void OnTriggerExit2D(Collider2D other)
	{
		other.gameObject.GetComponent<RiderVO>().box = null;
		hasPoppedRider = false;
	}
}
