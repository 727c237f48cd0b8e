/*
 * Context menu for an entrance cell: CreateView shows the view and picks one of two localized
 * descriptions, and Hide turns the view off again.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class EntranceRoomContextMenu : MonoBehaviour, IViewComposer
{
	[SerializeField]
	private GameObject view = null;
	[SerializeField]
	private Text description = null;

	public Type GetDataType () 
	{
		return typeof(EntranceCell);
	}

	public void CreateView (object c) 
	{
		EntranceCell entrance = c as EntranceCell;
		this.view.SetActive (true);
		
		// The own-district text needs both player authority and no fight in progress, so a player
		// district under attack gets the other text.
		if (entrance.district.authority == DistrictAuthority.Player && !entrance.district.fightingManager.IsFighting()) 
		{
			description.text = "entrance_room_own_desc".Localize();
		}
		else 
		{
			description.text = "entrance_room_other_desc".Localize();
		}
	}

	public void Hide () 
	{
		this.view.SetActive (false);
	}
}
