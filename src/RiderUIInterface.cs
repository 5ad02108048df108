/*
 * Input holder for rider states: subclasses write steeringValue, steeringTouch and popNow each
 * fixed step, and states read them through the getters.
 */
using UnityEngine;

public class RiderUIInterface : MonoBehaviour {

	public GUISkin guiSkin;

	#region interface

	public bool popNow;
	public Vector2 steeringValue = new Vector2(0,0);

	public Touch steeringTouch = new Touch();

	public Vector2 getSteeringValue()
	{
		return steeringValue;
	}

	public Vector2 getSteeringTouch()
	{
		return steeringTouch.position;
	}

	public bool getPopNow()
	{
		return popNow;
	}
	#endregion


}
