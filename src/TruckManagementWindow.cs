/*
 * Delivery-truck list window with sortable columns. SetupView copies the trucks into a list, sets
 * up the base window and sorts by the last sort tag. Sort reorders that list with the base SortBy
 * helper, rebuilds the rows through UpdateListView and tints each row's column for the tag. Each
 * TruckManagementItem shows one DeliveryTruck's name, sprite, capacity, speed, source and
 * destination districts, and load types. Clicking a row toggles the window and makes the camera
 * follow and select the truck's view. TruckManagementItemDescription reports the same data type
 * but its members do nothing.
 */
using System;
using System.Collections.Generic;
using Torretix.UI;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class TruckManagementItem : MonoBehaviour, IUIContainerItem, IUITypedContainerItem
{
	[SerializeField] private Image     truckView;
	[SerializeField] private Text      nameLabel;
	[SerializeField] private Text      capacityLabel;
	[SerializeField] private Text      speedLabel;
	[SerializeField] private Text      srcLabel;
	[SerializeField] private Text      dstLabel;
	/// <summary>
	/// Indexed 0 to 3 alongside loadType in UpdateState, so at least four entries are needed.
	/// </summary>
	[SerializeField] private GameObject[] productsImages;
	[SerializeField] private Color	selectedColor;

	private DeliveryTruck deliveryTruck;
	/// <summary>
	/// Keys are the sort tags the window uses: name, capacity and speed.
	/// </summary>
	private Dictionary<string, Image> highlightImages;

	public Type GetDataType()
	{
		return typeof(DeliveryTruck);
	}

	public void Setup(object itemData, IUIContainer parent)
	{
		deliveryTruck = itemData as DeliveryTruck;
		UpdateState();
		highlightImages = new Dictionary<string, Image>
		{
			{ "name", nameLabel.transform.parent.GetComponent<Image>() }, 
			{ "capacity", capacityLabel.transform.parent.GetComponent<Image>() }, 
			{ "speed", speedLabel.transform.parent.GetComponent<Image>() }
		};
	}

	public void UpdateState()
	{
		nameLabel.text = deliveryTruck.truckName;
		// The sprite key is the truck's spriteName plus the first movement-frame suffix.
		truckView.sprite = SpriteBase.GetSprite(deliveryTruck.spriteName + "_move_00");
		truckView.SetNativeSize();
		capacityLabel.text = deliveryTruck.storageViewConfig.storageSettings.GetCapacity().ToString();
		speedLabel.text = deliveryTruck.speed.ToString();

		// A null source list is shown as the localized automatic-delivery label instead of
		// district names.
		if (deliveryTruck.deliverySettings.sourceDistricts != null)
		{
			string s = string.Empty;
			// Up to four names are listed; with exactly five, the fifth name is added too,
			// otherwise the rest become a count. Seven sources give four names, then "and 3 more".
			for (int i = 0; i < 4 && i < deliveryTruck.deliverySettings.sourceDistricts.Count; i++)
			{
				s += City.GetDistrict(deliveryTruck.deliverySettings.sourceDistricts[i]).name + "\n";
			}

			if (deliveryTruck.deliverySettings.sourceDistricts.Count > 4)
			{
				if (deliveryTruck.deliverySettings.sourceDistricts.Count == 5)
					s += City.GetDistrict(deliveryTruck.deliverySettings.sourceDistricts[4]).name + "\n";
				else
					s += "and " + (deliveryTruck.deliverySettings.sourceDistricts.Count - 4) + " more";
			}
			srcLabel.text = s;
		}
		else
		{
			srcLabel.text = "auto_delivery".Localize();
		}
		
		// Destinations are listed with the same four-name, five-name or count rule as sources.
		if (deliveryTruck.deliverySettings.destinationDistricts != null)
		{
			string s = string.Empty;
			for (int i = 0; i < 4 && i < deliveryTruck.deliverySettings.destinationDistricts.Count; i++)
			{
				s += City.GetDistrict(deliveryTruck.deliverySettings.destinationDistricts[i]).name + "\n";
			}

			if (deliveryTruck.deliverySettings.destinationDistricts.Count > 4)
			{
				if (deliveryTruck.deliverySettings.destinationDistricts.Count == 5)
					s += City.GetDistrict(deliveryTruck.deliverySettings.destinationDistricts[4]).name + "\n";
				else
					s += "and " + (deliveryTruck.deliverySettings.destinationDistricts.Count - 4) + " more";
			}
			dstLabel.text = s;
		}
		else
		{
			dstLabel.text = "auto_delivery".Localize();
		}
		
		// loadType must have at least four items, or the loop's indexing throws.
		bool[] loadTypes = deliveryTruck.deliverySettings.loadType;
		for (int i = 0; i < 4; i++)
			productsImages[i].SetActive(loadTypes[i]);
	}

	public void Highlight(string sortTag)
	{
		highlightImages[sortTag].color = selectedColor;
	}

	public GameObject GetGameObject()
	{
		return gameObject;
	}

	public void OnClick()
	{
		// The window is toggled before the camera starts following the truck view.
		UIManager.Instance.ToggleWindow<TruckManagementWindow>();
		TruckView truck = City.GetDeliveryTruckViews()[deliveryTruck];
		CameraController.Instance.StartFollow(truck.transform);
		// The truck view is registered as the current selection, alongside the camera follow.
		SelectionManager.RegisterSelection(truck);
		
	}
}

public class TruckManagementItemDescription : MonoBehaviour, IUIContainerItem, IUITypedContainerItem
{
	public Type GetDataType()
	{
		return typeof(DeliveryTruck);
	}

	public void Setup(object itemData, IUIContainer container)
	{
	}

	public void SortBy(int id)
	{
		
	}

	public void UpdateState()
	{
		
	}

	public GameObject GetGameObject()
	{
		return gameObject;
	}
}

public class TruckManagementWindow : BaseManagementWindow
{
	[SerializeField] private Button nameButton;
	[SerializeField] private Button capacityButton;
	[SerializeField] private Button speedButton;

	private List<DeliveryTruck> trucksList;
	private Dictionary<string, Func<DeliveryTruck, object>> sortingDelegates;
	private Dictionary<string, Button> sortingButtons;

	/// <summary>
	/// Tags in both tables must match the row highlight keys, or Highlight throws.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();

		sortingDelegates = new Dictionary<string, Func<DeliveryTruck, object>>
		{
			{ "name",     (x) => x.truckName },
			{ "capacity", x => x.storageViewConfig.storageSettings.GetCapacity() },
			{ "speed",     x => x.speed }
		};

		sortingButtons = new Dictionary<string, Button>
		{
			{ "name",     nameButton }, 
			{ "capacity", capacityButton }, 
			{ "speed",     speedButton }
		};
	}

	public void Sort(string sortTag)
	{
		// The returned list replaces trucksList, so the rows rebuilt next come out in sorted
		// order.
		trucksList = SortBy(sortTag, trucksList, sortingDelegates, sortingButtons);
		UpdateListView();
		// Each row is cast to TruckManagementItem, so the container is expected to hold only those
		// rows.
		foreach (var uiContainerItem in container.items)
		{
			(uiContainerItem as TruckManagementItem).Highlight(sortTag);
		}
	}
	
	public virtual void SetupView(object[] data, Action<object> callbackHandler = null)
	{
		// data must be a DeliveryTruck array; otherwise the as cast gives null and ToList throws
		// ArgumentNullException.
		trucksList = new List<DeliveryTruck>((data as DeliveryTruck[]).ToList());
		base.SetupView("truck_management".Localize(), data, callbackHandler);
		// lastSort comes from the base window, so a reopened window keeps the previous sort.
		Sort(lastSort);
	}

	public override void UpdateListView()
	{
		// The base update runs first, then one row per truck is created in the current list order,
		// which is how a sort becomes visible.
		base.UpdateListView();
		foreach (DeliveryTruck t in trucksList)
		{
			container.CreateItem(t, itemPrefab);
		}
	}
}
