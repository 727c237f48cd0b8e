/*
 * Context menu for ladder cells: CreateView shows the view whatever cell is passed, and Hide turns
 * it off.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class LadderRoomContextMenu : MonoBehaviour, IViewComposer
{
	[SerializeField]
	private GameObject view = null;
	[SerializeField]
	private Button demolishButton = null;

	public Type GetDataType() 
	{
		return typeof(LadderCell);
	}

	public void CreateView(object c) 
	{
		this.view.SetActive(true);
	}
	
	public void Hide() 
	{
		this.view.SetActive(false);
	}
}
