/*
 * A District-typed container item whose setup, state update and sort hooks do nothing; it only
 * returns its own GameObject.
 */
using System;
using DG.Tweening;
using Torretix.UI;
using UnityEngine;
using UnityEngine.UI;

public class DistrictManagementItemDescription : MonoBehaviour, IUIContainerItem, IUITypedContainerItem
{
	

    public Type GetDataType()
    {
        return typeof(District);
    }

	public void Setup(object itemData, IUIContainer container)
	{
	}

    public void UpdateState()
    {
    

    }

    public GameObject GetGameObject()
    {
		return gameObject;
    }

    public void SortBy(int sortKey)
    {

    }
}
