/*
 * Scatters a random number of randomly chosen prefabs under this object at startup, each at a
 * random local position inside the box from minD to maxD, drawn in sorting order orderInLayer when
 * the prefab has a sprite. Matches rejects candidate spots too close to clones already placed, and
 * the do-while in Awake keeps drawing until it accepts one, sharing the attempts counter with it.
 */
using System.Collections.Generic;
using UnityEngine;

public class BackgroundLayerComposer : MonoBehaviour {

    public List<GameObject> objects;

    public List<GameObject> placedObjects;

    public int minElemnts;
    public int maxElemnts;

    public Vector3 minD;
    public Vector3 maxD;

    public float minDistance;
	public int attempts;

	public int orderInLayer;


    void Awake ()
    {        	
        
        // The integer overload excludes its maximum, so with 2 and 5 this places 2, 3 or 4 clones.
        int count = Random.Range (minElemnts, maxElemnts);
        
        for (int i = 0; i < count; ++i)
        {
            GameObject clone = Instantiate (objects[Random.Range(0, objects.Count)]);
            var sprite = clone.GetComponentInChildren<SpriteRenderer>();
			if (sprite != null) {
			  sprite.sortingOrder = orderInLayer;
			}
			  
            clone.transform.parent = transform;
            Vector3 position;
            do {
                position = new Vector3 (Random.Range (minD.x, maxD.x), Random.Range (minD.y, maxD.y), Random.Range (minD.z, maxD.z));
            } while (!Matches (position));
            clone.transform.localPosition = position;
            
            placedObjects.Add (clone);
        }
    }

    private bool Matches (Vector3 futurePos)
    {
        foreach (var obj in placedObjects)
        {
            // The candidate is a local position, measured against the placed objects' local
            // positions. After 20 failed tries any spot is accepted.
            if (Vector3.Distance (obj.transform.localPosition, futurePos) < minDistance && attempts < 20) {
				attempts++;
				return false;
			}
            
        }
		// Reset on success, so each clone gets its own budget of rejections.
		attempts = 0;
        return true;
    }


}
