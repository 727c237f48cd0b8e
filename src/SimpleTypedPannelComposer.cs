/*
 * Base for room info panels: every member is an empty or null default except the GameObject,
 * transform and self-destroy helpers, and subclasses override Setup and GetDataType.
 */
using UnityEngine;
using Torretix.UI;
using System;

public class SimpleTypedPannelComposer : MonoBehaviour, IUIContainerItem, IUITypedContainerItem 
{
	public virtual void Setup (object obj, IUIContainer container)
	{
	}

	public virtual void UpdateState ()
	{
	}

	public virtual Type GetDataType() 
	{
		return null;
	}

	public virtual object GetData ()
	{
		return null;
	}

	public GameObject GetGameObject ()
	{
		return this.gameObject;
	}

	public void RemoveSelf ()
	{
		Destroy (this.gameObject);
	}

	public Transform GetRootTransform ()
	{
		return this.transform;
	}
}
