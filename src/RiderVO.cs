/*
 * Per-rider data read and written by the states and obstacle triggers. resetVO clears velocity,
 * position, last state, lip and pine tree references, stance and trick data, but leaves cliff, box
 * and display as they are.
 */
using UnityEngine;
using System.Collections;

public class RiderVO : MonoBehaviour
{
	public Vector3 globalVelocity;
	public Lip lip;
	public Cliff cliff;
	public Box box;
	public AbstractState lastState;
	public PineTree pineTree;
	public GameObject display;
	public Vector3 position;
	public ArrayList customNormals;
	public TrickVO trickVO;
	public string stance;

	public RiderVO()
	{
		resetVO();
	}

	public void resetVO()
	{
		globalVelocity = Vector3.zero;
		lastState = null;
		lip = null;
		pineTree = null;
		position = new Vector3(0,0,0);
		stance = Stances.REGULAR;
		customNormals = new ArrayList();
		trickVO = new TrickVO();
	}
}
