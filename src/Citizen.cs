using UnityEngine;

public class Citizen : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	    // Citizens turn off their collider, so they never touch fighter triggers.
	    GetComponent<Collider>().enabled = false;
	}
}
