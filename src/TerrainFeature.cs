/*
 * Each instance adds itself to the static terrainFeatures list on Start. The list is created on
 * first use, repeats are skipped, and nothing removes entries.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
class TerrainFeature: MonoBehaviour 
{
	public static List<TerrainFeature> terrainFeatures;

	// Use this for initialization
	void Start () {
		registerMe(this);
	}
	
	static void registerMe(TerrainFeature o)
	{
		if (terrainFeatures == null)
		{
			terrainFeatures = new List<TerrainFeature>();
		}
		else if (terrainFeatures.Contains(o))
		{
			return;
		}
		
		terrainFeatures.Add(o);
	}

}
