using UnityEngine;

/// <summary>
/// Destroys its GameObject destroyTime seconds after Start.
/// </summary>
public class AutoDestroy : MonoBehaviour {

	public float destroyTime = 1.0f;

	// Use this for initialization
	void Start () {
		Destroy(gameObject, destroyTime);
	}
	
	
}
