using UnityEngine;

public class ShadowController : MonoBehaviour 
{
	public GameObject shadow;

	public RiderVO vo;

	// Use this for initialization
	void Start () 
	{
		
	}

	// Update is called once per frame
	void Update () 
	{
		// Copies position only; the shadow's rotation and scale are untouched.
		shadow.transform.position = new Vector3(transform.position.x, transform.position.y,transform.position.z);
	}
}
