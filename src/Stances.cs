/*
 * Stance names, compared as strings with RiderVO.stance and TrickVO.startStance.
 */
using UnityEngine;

public class Stances  
{
	public static string REGULAR = "regular";
	public static string SWITCH = "switch";
	public static string MUTE = "mute";

}
