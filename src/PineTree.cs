/*
 * While a rider overlaps it, RiderVO.pineTree points here; the ground state slows the rider once
 * per visit through hasSlowedRider, which exit re-arms.
 */
using UnityEngine;

public class PineTree : MonoBehaviour
{	
	private RiderVO vo;

	public bool hasSlowedRider;

	void OnTriggerEnter2D(Collider2D other)
	{
		vo = other.gameObject.GetComponent<RiderController2D>().getVO();
		vo.pineTree = this;
	}
	
	void OnTriggerExit2D(Collider2D other)
	{
		vo.pineTree = null;
		hasSlowedRider = false;
	}
}
