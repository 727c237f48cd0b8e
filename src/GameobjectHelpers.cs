using UnityEngine;

public static class GameobjectHelpers
{
	/// <summary>
	/// The first component of go that is T, where T may be a component class or an interface;
	/// null when there is none.
	/// </summary>
	public static T GetComponentOrInterface<T>(GameObject go)
	{
		return (T)(object)go.GetComponent(typeof(T));
	}
}
