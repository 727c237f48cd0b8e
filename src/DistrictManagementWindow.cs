/*
 * Lists districts in a sortable table, either for viewing or, in multi-selection, for ticking
 * districts for a delivery truck. SetupView stores the truck and the mode, lets the base create
 * rows, resizes the layout for the mode and then sorts by the last key. Sort rebuilds every row in
 * the new order and configures it. It restores ticks from the truck when the window opens, or from
 * the previous ticks on a re-sort. Rows report tick changes to OnItemSelected, which toggles
 * membership in selectionList, and Apply sends that list to the callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Torretix.UI;
using UnityEngine;
using UnityEngine.UI;


public class DistrictManagementWindow : BaseManagementWindow
{
	[SerializeField] private Button applyButton;

	[SerializeField] private Button nameButton;

	[SerializeField] private Button electrButton;

	[SerializeField] private Button popButton;

	[SerializeField] private Button storageButton;

	[SerializeField] private Button staffButton;

	[SerializeField] private Button prod1sellButton;

	[SerializeField] private Button prod2sellButton;

	[SerializeField] private Button prod3sellButton;

	[SerializeField] private Button prod4sellButton;

    [SerializeField] private Button selectAllButton;

    [SerializeField] private Button selectNoneButton;

    [SerializeField] private RectTransform windowRect;

    [SerializeField] private RectTransform innerBackRect;

    [SerializeField] private RectTransform scrollbarRect;

    [SerializeField] private RectTransform itemsListRect;

	private bool multiSelectionEnabled;

	/// <summary>
	/// Same list object as the base selection, so OnApplyClick passes the ticked districts.
	/// </summary>
	private List<object> selectionList;

	/// <summary>
	/// True only during the sort inside SetupView, so that rows are ticked from the truck alone.
	/// </summary>
	private bool selectionFromTruck;

    private DeliveryTruck deliveryTruck;

    /// <summary>
    /// The current row order. Sort reorders it, and UpdateListView creates rows from it.
    /// </summary>
    private List<District> districtsList;

    private Dictionary<string, Func<District, object>> sortingDelegates;

    private Dictionary<string, Button> sortingButtons;

    private bool allSelected = false;

    protected override void Awake()
    {
        base.Awake();

        // Keys match sortingButtons and the row highlight keys. The four production keys call
        // GetProduction with index 0 to 3.
        sortingDelegates = new Dictionary<string, Func<District, object>>()
        {
            { "name", (x) => {return x.name; } },
            { "electr", (x) => {return x.resourceManager.GetElectricityCapacity(); } },
            { "pop", (x) => { return x.characterManager.GetCharacters<Citizen>().Count + x.characterManager.GetCharacters<Junkie>().Count; } },
            { "storage", (x) => {return x.storageManager.GetCapacity(); } },
            { "staff", (x) => {return x.characterManager.GetCharacters<Employee>().Count; } },
            { "prod1", (x) => {return x.GetProduction(0) ; } },
            { "prod2", (x) => {return x.GetProduction(1); } },
            { "prod3", (x) => {return x.GetProduction(2); } },
            { "prod4", (x) => {return x.GetProduction(3); } }
        };

        sortingButtons = new Dictionary<string, Button>()
        {
            { "name", nameButton },
            { "electr", electrButton },
            { "pop", popButton },
            { "storage", storageButton },
            { "staff", staffButton },
            { "prod1", prod1sellButton },
            { "prod2", prod2sellButton },
            { "prod3", prod3sellButton },
            { "prod4", prod4sellButton }

        };
    }

    public virtual void SetupView(string titleText, object[] data, DeliveryTruck selectedTruck, bool multiSelection, Action<object> callbackHandler = null)
    {
        deliveryTruck = selectedTruck;

		multiSelectionEnabled = multiSelection;

        // data must be a District array. This copy is the list that sorting reorders.
        districtsList = (data as District[]).ToList();

		// The rows created here are replaced by Sort below, which rebuilds them in sorted order.
		base.SetupView(titleText, data, callbackHandler);

		if (multiSelectionEnabled)
		{
            SetupForSelection();
		}
		else
		{
            SetupForView();
        }

        selectionFromTruck = true;
        Sort(lastSort);
        selectionFromTruck = false;

    }

    private void SetupForSelection(){
		// In selection mode the bottom offsets are 38, 38 and 42, against 4, 4 and 8 in view mode,
		// and the apply and select buttons are shown.
		selection = new List<object>();
        selectionList = selection as List<object>;
        windowRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 423);
        windowRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 290);
        scrollbarRect.offsetMin = new Vector2(scrollbarRect.offsetMin.x, 38);
        innerBackRect.offsetMin = new Vector2(innerBackRect.offsetMin.x, 38);
        itemsListRect.offsetMin = new Vector2(itemsListRect.offsetMin.x, 42);

        applyButton.gameObject.SetActive(true);
        selectAllButton.gameObject.SetActive(true);
        selectNoneButton.gameObject.SetActive(true);
    }

    private void SetupForView()
    {
        windowRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 400);
        windowRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 284);

        scrollbarRect.offsetMin = new Vector2(scrollbarRect.offsetMin.x, 4);
        innerBackRect.offsetMin = new Vector2(innerBackRect.offsetMin.x, 4);
        itemsListRect.offsetMin = new Vector2(itemsListRect.offsetMin.x, 8);


        applyButton.gameObject.SetActive(false);
        selectAllButton.gameObject.SetActive(false);
        selectNoneButton.gameObject.SetActive(false);
    }

    public void Sort(string sortTag)
	{
        districtsList = base.SortBy<District>(sortTag, districtsList, sortingDelegates, sortingButtons);

        UpdateListView();
        // The new rows are ticked again, so the selection is read again with them: from the truck
        // as the window opens, and as they were ticked on a re-sort.
        List<object> ticked = null;
        if (multiSelectionEnabled)
        {
            ticked = new List<object>(selectionList);
            selectionList.Clear();
        }
		foreach (IUIContainerItem item in container.items)
		{
            // The configuration is chosen by matching the title to localized text. A window with
            // any other title leaves the row's configuration unchanged.
            if (title.text == "district_source".Localize()) {
                (item as DistrictManagementItem).SetWindowConf(DistrictManagementConfiguration.SOURCE);
            }
            else if (title.text == "district_dest".Localize())
            {
                (item as DistrictManagementItem).SetWindowConf(DistrictManagementConfiguration.DESTINATION);
            }

            (item as DistrictManagementItem).Highlight(sortTag);
			if (multiSelectionEnabled)
			{
                (item as DistrictManagementItem).SetTruck(deliveryTruck);
                (item as DistrictManagementItem).EnableCheckbox();
                // Relies on container.items keeping the order UpdateListView created from
                // districtsList. Example: for a row the truck ticks but the user had unticked,
                // EnableCheckbox adds the district, then SetSelection(false) reports again and it
                // is removed.
                if (!selectionFromTruck)
                    (item as DistrictManagementItem).SetSelection(ticked.Contains(districtsList[container.items.IndexOf(item)]));
            }
            UpdateSelectAllButtonState();
        }
	}

    public override void UpdateListView()
    {
        base.UpdateListView();
        foreach (District item in districtsList)
        {
            container.CreateItem(item, itemPrefab);
        }
    }

    private void UpdateSelectAllButtonState()
    {
        int checkedCount = 0;
        foreach (DistrictManagementItem item in container.items)
        {
            if (item.GetSelection())
                checkedCount += 1;
        }

    }

    /// <summary>
    /// Rows report only a change to the window, so rows already selected stay in the list.
    /// </summary>
    public void SelectAll()
    {
        foreach (DistrictManagementItem item in container.items)
        {
            item.SetSelection(true);
        }
    }

    public void SelectNone()
    {
        // Only ticked rows report, so each is removed from the list once.
        foreach (DistrictManagementItem item in container.items)
        {
            item.SetSelection(false);
        }

    }

    public override void OnItemSelected(object item)
	{
		// Each report toggles the district, so one report per real change keeps the list correct.
		if (multiSelectionEnabled)
		{
			if (selectionList.Contains(item))
			{
				selectionList.Remove(item);
            }
			else
			{
				selectionList.Add(item);
            }
		}
		else
		{
            // Single selection records the pick and calls the callback at once.
            base.OnItemSelected(item);
		}
    }

    public void OnApplyClick()
    {
        // Needs a callback set in SetupView. In multi-selection this passes the list of ticked
        // districts.
        callback(selection);
    }

    public void OnSelectAllClicked()
    {
        // Passes every displayed district, whatever rows are checked, as a list like the selection.
        callback(displayedData.ToList());
    }
}
