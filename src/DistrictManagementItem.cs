/*
 * One row of the district window, showing a District's power, population, storage, staff and four
 * production totals, with an optional checkbox. Setup fills the labels and maps each sort key to
 * the cell Image that Highlight colours. In multi-selection the window gives the row a truck and a
 * source or destination configuration, and EnableCheckbox then ticks the row from the truck's
 * settings. Every tick change, whether from SetSelection or OnClick, is reported to
 * DistrictManagementWindow.OnItemSelected, which toggles the district in its list, so the row's
 * flag and that list must change together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Torretix.UI;
using UnityEngine;
using UnityEngine.UI;

public class DistrictManagementItem : MonoBehaviour, IUIContainerItem, IUITypedContainerItem
{
	[SerializeField] private Text nameLabel;

	[SerializeField] private Text electricityLabel;

	[SerializeField] private Text populationLabel;

	[SerializeField] private Text storageLabel;

	[SerializeField] private Text staffLabel;

	[SerializeField] private Text[] productionLabels;

	[SerializeField] private GameObject checkbox;

	[SerializeField] private GameObject checkboxSign;

    [SerializeField] private Color selectedColor;

    private District district;

    private DeliveryTruck deliveryTruck;

    private Dictionary<string, Image> highlightImages;

    private bool selected;
    /// <summary>
    /// The window sets this for each row from its title. It decides which of the truck's district
    /// lists EnableCheckbox reads.
    /// </summary>
    private DistrictManagementConfiguration windowConfiguration;

    public bool IsSelected
    {
        get
        {
            return selected;
        }
    }
    public DeliveryTruck GetDeliveryTruck()
    {
        return deliveryTruck;
    }

    public Type GetDataType()
    {
        return typeof(District);
    }

    public void SetTruck(DeliveryTruck truck)
    {
        deliveryTruck = truck;

    }

	public void Setup(object itemData, IUIContainer parent)
	{
        district = itemData as District;
        UpdateState();

        // Keys match the window's sort keys, and each maps to the background Image behind that
        // column's label.
        highlightImages = new Dictionary<string, Image>()
        {
            { "name", nameLabel.transform.parent.GetComponent<Image>() },
            { "electr", electricityLabel.transform.parent.GetComponent<Image>() },
            { "pop", populationLabel.transform.parent.GetComponent<Image>() },
            { "storage", storageLabel.transform.parent.GetComponent<Image>() },
            { "staff", staffLabel.transform.parent.GetComponent<Image>() },
            { "prod1", productionLabels[0].transform.parent.GetComponent<Image>() },
            { "prod2", productionLabels[1].transform.parent.GetComponent<Image>() },
            { "prod3", productionLabels[2].transform.parent.GetComponent<Image>() },
            { "prod4", productionLabels[3].transform.parent.GetComponent<Image>() }
        };
    }

    /// <summary>
    /// Resets the tick without reporting it, because the window clears its list before rebuilding
    /// rows; SetSelection(true) then reports each district that should be ticked. A null source or
    /// destination list ticks every row; otherwise only districts whose cityIndex is in the list
    /// are ticked.
    /// </summary>
    public void EnableCheckbox()
    {
        checkbox.SetActive(true);
        selected = false;
        checkboxSign.SetActive(false);
        if (deliveryTruck != null)
        {
            if (windowConfiguration == DistrictManagementConfiguration.SOURCE)
            {
                if (deliveryTruck.deliverySettings.sourceDistricts == null)
                {
                    SetSelection(true);
                } else if (deliveryTruck.deliverySettings.sourceDistricts.Contains(district.cityIndex))
                {
                    SetSelection(true);
                }
            }
            else if (windowConfiguration == DistrictManagementConfiguration.DESTINATION)
            {
                if (deliveryTruck.deliverySettings.destinationDistricts == null)
                {
                    SetSelection(true);
                } else if (deliveryTruck.deliverySettings.destinationDistricts.Contains(district.cityIndex))
                {
                    SetSelection(true);
                }
            }
        }
    }

    public void UpdateState()
    {
        nameLabel.text = district.name;
        electricityLabel.text = district.resourceManager.GetElectricityConsumption() + " / " + district.resourceManager.GetElectricityCapacity();
        // Shows junkies over all residents: 3 junkies and 7 citizens read "3 / 10".
        populationLabel.text = "" + district.characterManager.GetCharacters<Junkie>().Count + " / " + (district.characterManager.GetCharacters<Citizen>().Count + district.characterManager.GetCharacters<Junkie>().Count) ;
        storageLabel.text = district.storageManager.GetTotalCount() + " / " + district.storageManager.GetCapacity();
        staffLabel.text = district.characterManager.GetCharacters<Employee>().Count.ToString();

        // One slot per production label, so productionLabels needs at least four entries.
        float[] productionValues = new float[4];
        for (int i = 0; i < district.basement.GetRooms<ProductionRoom>().Count; i++)
        {
            // Only rooms with assigned workers count. productionType 1 to 4 lands in slots 0 to 3,
            // so type 2 adds to productionLabels[1].
            if (district.basement.GetRooms<ProductionRoom>()[i].GetRoom().HasAssignedWorkers())
                productionValues[(int)district.basement.GetRooms<ProductionRoom>()[i].GetRoomData().productionType - 1] +=  district.basement.GetRooms<ProductionRoom>()[i].GetTotalProduction();
        }

        for (int i = 0; i < productionValues.Length; i++)
        {
            productionLabels[i].text = productionValues[i].ToString();
        }
    }

    public void Highlight(string sortTag)
    {
        // The key must be one of the nine keys in highlightImages.
        highlightImages[sortTag].color = selectedColor;
    }

    public GameObject GetGameObject()
    {
		return gameObject;
    }

    public void SetSelection(bool selectionState)
    {
        // The window toggles on each report, so only a change is reported.
        if (selected == selectionState)
            return;
        selected = selectionState;
        checkboxSign.SetActive(selected);
        UIManager.Instance.GetWindow<DistrictManagementWindow>().OnItemSelected(district);
    }

    public void SetWindowConf(DistrictManagementConfiguration windowConfiguration)
    {
        this.windowConfiguration = windowConfiguration;
    }

    public bool GetSelection()
    {
        return selected;
    }

    public void OnClick()
    {
        // Flips the tick and reports it on every click, which keeps the window's toggled list in
        // step.
        selected = !selected;
        checkboxSign.SetActive(selected);
        UIManager.Instance.GetWindow<DistrictManagementWindow>().OnItemSelected(district);

    }
}
