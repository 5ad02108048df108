/*
 * When a rider enters, broadcasts reset with the reason "rocks" to the rider's last state object
 * and its children.
 */
using UnityEngine;

public class OutOfBounds : MonoBehaviour
{	
	private RiderVO vo;
	
	void OnTriggerEnter2D(Collider2D other)
	{
		vo = other.gameObject.GetComponent<RiderController2D>().getVO();
		
		vo.lastState.BroadcastMessage("reset","rocks");
	}
	
	
}
