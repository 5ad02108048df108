/*
 * Replaces the running level with a prefab loaded from Resources by name, destroying the old one
 * first. It then clears all trails and, after the next fixed update, hands the scene objects named
 * CameraBoundaryMin and CameraBoundaryMax to the follow camera as its bounds.
 */
using UnityEngine;
using System.Collections;

public class Levels : MonoBehaviour
{
	
	public Camera gameCamera;
	
	public GameObject currentLevel;
	public TrailManager trailManager;
	
	
	public void switchToLevel(string levelPrefabName)
	{
		if (currentLevel)
		{
			destroyCurrentLevel();
		}
		insertLevel(levelPrefabName);
	}
	
	#region private	
	private void destroyCurrentLevel()
	{
		Destroy(currentLevel);
	}
	
	private void insertLevel(string levelPrefabName)
	{
		currentLevel = Instantiate(Resources.Load(levelPrefabName)) as GameObject;
		currentLevel.SetActive(true);
		updateRefs();
		
	}
	
	private void updateRefs()
	{
		trailManager.destroyAllTrails();
		
		StartCoroutine("updateBoundaryOnNextFrame");
	}
	
	
	private IEnumerator updateBoundaryOnNextFrame()
	{
		// Destroy takes effect at frame end, so waiting keeps Find from returning the old level's
		// boundary markers.
		yield return new WaitForFixedUpdate();
		
		//camera setting code
		MirotroFollowCam gc = gameCamera.GetComponent<MirotroFollowCam>();
		Transform levelBoundaryMin = GameObject.Find("CameraBoundaryMin").GetComponent<Transform>();
		Transform levelBoundaryMax = GameObject.Find("CameraBoundaryMax").GetComponent<Transform>();
		
		gc.setBoundary(levelBoundaryMin,levelBoundaryMax);

	}
	#endregion
}
