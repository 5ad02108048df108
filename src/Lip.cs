/*
 * Jump lip: while the rider overlaps it, RiderVO.lip points here and the ground state launches the
 * rider once with launchAngle, height and upwardMultiplier, setting hasPoppedRider; exit clears
 * the reference and re-arms it.
 */
using UnityEngine;
[System.Serializable]
public class Lip : MonoBehaviour
{
	public Vector3 launchAngle = new Vector3(0,.5f,1f);
	
	public float height = 1;
	
	public float upwardMultiplier = 1;

	public bool hasPoppedRider;

	// Use this for initialization
	void Start ()
	{
	}
	
	void OnTriggerEnter2D(Collider2D other)
	{
		other.gameObject.GetComponent<RiderVO>().lip = this;
	}
	
	void OnTriggerExit2D(Collider2D other)
	{
		other.gameObject.GetComponent<RiderVO>().lip = null;
		hasPoppedRider = false;
	}
}
