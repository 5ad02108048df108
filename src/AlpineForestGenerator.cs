/*
 * Spreads copies of TreePrefab under this object, itemsPerFrame per Update, and switches itself
 * off once itemCount is reached. Each tree gets a random point inside the box spanned by the two
 * marker transforms, or by the min/max fields when either marker is unset. Each tree also gets a
 * uniform random scale of baseScale ± scaleVariance.
 */
using UnityEngine;

public class AlpineForestGenerator : MonoBehaviour
{
	public GameObject TreePrefab;

	public int itemCount = 200;

	public int frameCounter;

	public int itemsPerFrame = 2;

	// Update is called once per frame
	void Update ()
	{
		// Batch indices come from the frame count: on frame 3 with 2 per frame, trees 6 and 7 are
		// made.
		var start = frameCounter * itemsPerFrame;
		var end = start + itemsPerFrame;

		for (var i = start; i < end; i++)
		{
			var tree = (GameObject) Instantiate(TreePrefab, new Vector3(0, 0, 0), Quaternion.LookRotation(Vector3.forward));
			tree.transform.SetParent(this.gameObject.transform);	
			
			float x;
			float y;
			float z;
			bool didSnap;
			int rescueFromInfinityLoop = 0;
			do
			{
				if (minBoundaryMarker && maxBoundaryMarker)
				{
					x = Random.Range(minBoundaryMarker.position.x, maxBoundaryMarker.position.x);
					y = Random.Range(minBoundaryMarker.position.y, maxBoundaryMarker.position.y);
					z = Random.Range(minBoundaryMarker.position.z, maxBoundaryMarker.position.z);
				}
				else
				{
					x = Random.Range(minX,maxX);
					y = Random.Range(minY,maxY);
					z = Random.Range(minZ, maxZ);
				}
				
				rescueFromInfinityLoop ++;
				// A zero-direction 2D raycast only hits a collider covering the point, so occupied
				// spots are re-rolled; after 1000 tries the last point is kept anyway.
				didSnap = Physics2D.Raycast(new Vector2(x,y), Vector2.zero);
			} while (didSnap && rescueFromInfinityLoop < 1000);


			float scale = Random.Range(baseScale - scaleVariance, baseScale + scaleVariance);
			tree.transform.position = new Vector3(x, y, z);
			tree.transform.localScale = new Vector3(scale,scale,scale);
			tree.name = "tree " + i;
		}

		frameCounter++;

		// Counts round up to a whole batch: itemCount 5 with 2 per frame makes 6 trees.
		if (frameCounter * itemsPerFrame >= itemCount)
		{
			enabled = false;
		}
	}

	public float minX = -5000;
	public float maxX = 5000;

	public float minY;

	public float maxY = 100;

	public float minZ;

	public float maxZ;

	public Transform minBoundaryMarker;
	public Transform maxBoundaryMarker;

	public float scaleVariance = 0.25f;

	public float baseScale = 0.75f;
}
