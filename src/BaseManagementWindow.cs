/*
 * Base for list windows that create one item prefab per data object in a container and report
 * picks through a callback. SetupView fills the container and stores the callback, and each item
 * action goes to OnItemSelected. SortBy orders a copy of a list by a keyed delegate, shows the
 * direction arrow on that key's button, and stores the key in lastSort and the direction in
 * lastSortStraight. Close sets windowJustOpened, so the first sort on the same key after reopening
 * keeps the old direction instead of flipping it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torretix.UI;
using UnityEngine;
using UnityEngine.UI;

public class BaseManagementWindow : BlockInteractionWindow
{
	[SerializeField] protected Text title;

	[SerializeField] protected BaseContainer container;

	[SerializeField] protected GameObject itemPrefab;

	/// <summary>
	/// Subclasses sort by this key when they open, so it must be a key in their button and delegate
	/// dictionaries.
	/// </summary>
	[SerializeField] protected string lastSort;


    protected object selection;

    protected object[] displayedData;

    /// <summary>
    /// True when the last sort was ascending; the arrow is then turned 180 degrees.
    /// </summary>
    protected bool lastSortStraight;

    protected List<EmployeeData> staffList = new List<EmployeeData>();

    protected Action<object> callback;

    /// <summary>
    /// Set by Close. The next SortBy on the same key reuses the stored direction and then clears
    /// this flag.
    /// </summary>
    protected bool windowJustOpened;

  

    protected virtual void Awake()
	{
		container.OnItemAction += OnItemSelected;
	}

	public virtual void SetupView(string titleText, object[] data, Action<object> callbackHandler = null)
	{
		title.text = titleText;
		displayedData = data;
		container.Clear();
		callback = callbackHandler;
		foreach (object obj in data)
		{
			container.CreateItem(obj, itemPrefab);
		}
	}

	public virtual void OnItemSelected(object item)
	{
		selection = item;
        // A window set up without a callback only keeps the selection.
        callback?.Invoke(selection);
    }

    public override void Close()
    {
        windowJustOpened = true;
        callback = null;
        container.Clear();
        base.Close();
    }


    public virtual void UpdateListView()
    {
        container.Clear();
    }

    /// <summary>
    /// Keys are compared as plain objects, so each delegate must return values of one comparable
    /// type. Example: sorting by "name" twice in a row gives descending, then ascending. After
    /// Close and a reopen that sorts by "name", the order stays ascending.
    /// </summary>
    public virtual List<T> SortBy<T>(string sortTag, List<T> sourceData, Dictionary<string, Func<T, object>> sortDelegate, Dictionary<string, Button> buttons)
	{
        List<T> returnList = new List<T>(sourceData);
       
        foreach (Button b in buttons.Values)
        {
            // Child 1 of each sort button is its direction arrow, and only the active key's arrow
            // stays visible.
            b.transform.GetChild(1).gameObject.SetActive(false);
        }

        buttons[sortTag].transform.GetChild(1).gameObject.SetActive(true);

        Transform sortDirection = buttons[sortTag].transform.GetChild(1);
        // A new key always starts descending, with the arrow at 0 degrees.
        if (sortTag != lastSort)
        {
                returnList = sourceData.OrderByDescending(sortDelegate[sortTag]).ToList();
        sortDirection.rotation = Quaternion.Euler(0, 0, 0);
            lastSortStraight = false;
        } 
        else if (windowJustOpened && lastSortStraight)
        {
            returnList = sourceData.OrderBy(sortDelegate[sortTag]).ToList();
            sortDirection.rotation = Quaternion.Euler(0, 0, 180);
            lastSortStraight = true;
            windowJustOpened = false;
        }
        else if (windowJustOpened && !lastSortStraight)
        {
            returnList = sourceData.OrderByDescending(sortDelegate[sortTag]).ToList();
            sortDirection.rotation = Quaternion.Euler(0, 0, 0);
            lastSortStraight = false;
            windowJustOpened = false;
        }
        else if (!windowJustOpened && lastSortStraight)
        {
            returnList = sourceData.OrderByDescending(sortDelegate[sortTag]).ToList();
            sortDirection.rotation = Quaternion.Euler(0, 0, 0);
            lastSortStraight = false;
        }
        else if (!windowJustOpened && !lastSortStraight)
        {
            returnList = sourceData.OrderBy(sortDelegate[sortTag]).ToList();
            sortDirection.rotation = Quaternion.Euler(0, 0, 180);
            lastSortStraight = true;
        }
        buttons[sortTag].Select();
        lastSort = sortTag;
        return returnList;
    }
}
