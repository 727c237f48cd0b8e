// Stand-in for the Audio Toolkit's SingletonMonoBehaviour<T>: one live instance per type, found or created on demand.
using UnityEngine;

public abstract class SingletonMonoBehaviour<T> : MonoBehaviour where T : SingletonMonoBehaviour<T>
{
	static T instance;

	/// <summary>The live instance (found in the scene if none has registered); when there is none, a new
	/// GameObject with T is created.</summary>
	public static T Instance {
		get {
			if (Find() == null)
				instance = new GameObject(typeof(T).Name).AddComponent<T>();
			return instance;
		}
	}

	/// <summary>Whether a live instance exists (never creates one).</summary>
	public static bool DoesInstanceExist()
	{
		return Find() != null;
	}

	static T Find()
	{
		if (instance == null)
			instance = FindObjectOfType<T>();
		return instance;
	}

	/// <summary>Registers this object as the instance.</summary>
	protected virtual void Awake()
	{
		instance = (T)this;
	}
}
