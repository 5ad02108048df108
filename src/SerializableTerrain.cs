/*
 * Publishes its GameObject through the static terrain field on Start; with several instances, the
 * last one started wins.
 */
using UnityEngine;
[System.Serializable]
public class SerializableTerrain : MonoBehaviour
{
	public static GameObject terrain;
	
	public int test = 1;
	
	
	// Use this for initialization
	void Start ()
	{
		terrain = gameObject;
	}
}
