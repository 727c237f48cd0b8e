/*
 * Shows a room's info panel in a context view. Awake maps each configured panel prefab to the room
 * data type it reports. CreateView picks the prefab by the runtime type of the room's data,
 * instantiates it, sets it up with the room and adds it to the container. Hide clears the room and
 * the container.
 */
using UnityEngine;
using System;
using Torretix.UI;
using System.Collections.Generic;

public class RoomContextView : MonoBehaviour, IViewComposer 
{
	[SerializeField]
	private GameObject view = null;
	[SerializeField]
	private GameObject[] roomDataComposers = null;
	[SerializeField]
	private GameObject layoutInflator = null;
	private Dictionary<Type, GameObject> roomDataComposerBase = null;
	private IUIContainer container = null;
	/// <summary>
	/// Static, so the upgrade and remove handlers of any instance act on the most recently shown
	/// room until Hide clears it.
	/// </summary>
	private static Room room;
	
	public void Awake () 
	{
		roomDataComposerBase = new Dictionary<Type, GameObject>();
		foreach (GameObject roomDataComposer in roomDataComposers) 
		{
			// Dictionary.Add throws if two prefabs report the same type, or if one reports null as
			// the base class does.
			roomDataComposerBase.Add (roomDataComposer.GetComponent<IUITypedContainerItem>().GetDataType (), roomDataComposer);
		}
	}
	
	public Type GetDataType()
	{
		return typeof(Room);
	}

	public void OnUpgradeClicked() 
	{
		if (room != null) 
		{
			UIManager.Instance.ToggleWindow<RoomUpgradesWindow>().SetRoom(room);
		}
	}

	public void OnRemoveClicked () 
	{
		if (room != null) 
		{
			room.DeleteRoom ();
		}
	}

	public void CreateView (object c) 
	{
		view.SetActive(true);
		room = c as Room;
		container = (IUIContainer)layoutInflator.GetComponent (typeof(IUIContainer));
		// A data type with no registered prefab throws here.
		AddView (roomDataComposerBase[room.GetRoomData ().GetType ()]);
	}

	private void AddView (GameObject prefab) 
	{
		IUIContainerItem view = Instantiate(prefab).GetComponent (typeof(IUIContainerItem)) as IUIContainerItem;
		view.Setup (room, container);
		container.AddItem (view);
	}

	public void Hide () 
	{
		room = null;
		container.Clear ();
		view.SetActive(false);
	}
}
