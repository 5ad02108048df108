/*
 * Keeps at most one live snow trail, lastTrail, parented to attachTrailToThis at offset. follow
 * makes an air or ground trail and refuses while one is live, so calls must alternate with
 * stopFollowing. stopFollowing hands the trail to this object and destroys it 45 seconds later.
 * handleReset ends the trail and starts a ground one a frame later, and destroyAllTrails removes
 * every trail held here.
 */
using UnityEngine;
using System.Collections;

public class TrailManager : MonoBehaviour
{
	private int currentDummyIndex;
	
	public GameObject groundTrailPrefab;
	public GameObject airTrailPrefab;
	public GameObject snowSpray;
	
	public Vector3 offset;
	public GameObject attachTrailToThis;
	
	public Hashtable trailTypesToCurrentTrails;
	
	public GameObject lastTrail;
	
	
	#region private
	private GameObject getTrailForStyle(string style, int dummyIndex)
	{
		GameObject newTrail;
		if (style == "air")
		{
			newTrail = Instantiate(airTrailPrefab) as GameObject;
			newTrail.name = "Air Trail " + dummyIndex;
		} 
		else
		{
			newTrail = Instantiate(groundTrailPrefab) as GameObject;
			newTrail.name = "Ground Trail " + dummyIndex;
			// Any style other than "air" makes a ground trail, drawn on the SnowTrail sorting
			// layer.
			newTrail.GetComponent<Renderer>().sortingLayerName = "SnowTrail";
		}
		
		return newTrail;
	}
	#endregion
	
	#region interface
	
	public void follow(GameObject thing, string style = "ground")
	{
		if (lastTrail)
		{
			Debug.LogWarning("TrailManager tried to create a new trail without removing old trail:" + lastTrail.name);
			return;
		}
		GameObject trail = getTrailForStyle(style, currentDummyIndex);
		trail.transform.parent = attachTrailToThis.transform;
		trail.transform.localPosition = offset;
		
		lastTrail = trail;
		
		currentDummyIndex++;
	}
	
	public void stopFollowing(GameObject thing)
	{
		GameObject trail = lastTrail;
		if (trail == null)
		{
			Debug.LogWarning("TrailManager called stopFollowing for non-existant trail attached to " + thing.name);
			return;
		}
		// Reparenting leaves the trail in place in the world as the rider moves on, and puts it
		// where destroyAllTrails finds it.
		trail.transform.parent = transform;
		Destroy(trail,45);
		lastTrail = null;
	}
	#endregion
	
	public IEnumerator handleReset(GameObject thing)
	{
		stopFollowing(thing);
		yield return 0;
		follow(thing, "ground");
	}
	
	public void destroyAllTrails()
	{
		if (lastTrail)
		{
			// The live trail is moved under this object first, so the loop below destroys it too.
			lastTrail.transform.parent = transform;
		}
		foreach (Transform child in transform)
		{
			Destroy(child.gameObject);
		}
		lastTrail = null;
	}
	
	
}
