/*
 * Asset base type whose GetData returns null unless a subclass overrides it.
 */
using UnityEngine;

public class DataContainer<T> : ScriptableObject
	where T : class
{
	
	public virtual T GetData () {
		return null;
	}
}
