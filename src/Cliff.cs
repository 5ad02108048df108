/*
 * While a rider overlaps it, sets RiderVO.cliff, which the ground state answers with a reset; exit
 * clears the VO cached on entry.
 */
using UnityEngine;
[System.Serializable]
public class Cliff : MonoBehaviour
{
	public float height = 2;

	private RiderVO vo;
	
	void OnTriggerEnter2D(Collider2D other)
	{
		vo = other.gameObject.GetComponent<RiderVO>();
		vo.cliff = this;
	}
	
	void OnTriggerExit2D(Collider2D other)
	{
		vo.cliff = null;
	}


}
