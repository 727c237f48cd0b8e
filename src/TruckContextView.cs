/*
 * Context panel for a selected TruckView whose truck is a DeliveryTruck. CreateView shows the
 * truck's name, sprite, capacity, speed and load-type toggles, then marks its source districts in
 * yellow and destinations in red on the navigation bar. The edit buttons open
 * DistrictManagementWindow; its callback stores the chosen district indices, toggles the window
 * and redraws the marks. OnToggleClicked writes the toggles back to loadType, and Hide clears the
 * marks.
 */
using Torretix.UI;

using UnityEngine;
using UnityEngine.UI;

public class TruckContextView : MonoBehaviour, IViewComposer
{
    [SerializeField]
    private GameObject view;

    [SerializeField]
    private Text title;

    [SerializeField]
    private Image truckImage;

    [SerializeField]
    private Text capacity;

    [SerializeField]
    private Text speed;

    [SerializeField]
    private Toggle[] items;

    private TruckView data;

    private DeliveryTruck truck;

    public System.Type GetDataType()
    {
        return typeof(TruckView);
    }

    public void CreateView(object c)
    {
        data = c as TruckView;
        // Null when the truck is not a DeliveryTruck; the panel then stays hidden, and the other
        // handlers, which all use truck, expect a CreateView that found one.
        truck = data.GetTruck() as DeliveryTruck;

        if (truck != null)
        {
            view.SetActive(true);

            title.text = truck.truckName;
            // The sprite name is the truck's spriteName plus a fixed frame suffix.
            truckImage.sprite = SpriteBase.GetSprite(truck.spriteName + "_move_00");
            truckImage.SetNativeSize();
            capacity.text = truck.storageViewConfig.storageSettings.GetCapacity().ToString();
            speed.text = truck.speed.ToString();

            // items must have at least as many toggles as loadType has entries. Each toggle that
            // changes runs OnToggleClicked, which copies every toggle into this truck, so they are
            // set from a copy of its choices.
            bool[] loadType = (bool[])truck.deliverySettings.loadType.Clone();
            for (int i = 0; i < loadType.Length; i++)
            {
                items[i].isOn = loadType[i];
            }

            UpdateHighlights();
        }
    }

    public void UpdateHighlights()
    {
        // Clearing first removes marks left by a previously shown truck.
        NavigationBar.Instance.ResetHighlights();

        // A null list marks every source district from City, while an empty list marks none.
        if (truck.deliverySettings.sourceDistricts == null)
        {
            foreach (District dist in City.GetSrcDistricts())
            {
                NavigationBar.Instance.Highlight(dist.cityIndex, Color.yellow);
            }
        }
        else
        {
            foreach (int srcDistrictIndex in truck.deliverySettings.sourceDistricts)
            {
                NavigationBar.Instance.Highlight(srcDistrictIndex, Color.yellow);
            }
        }

        // Same rule for destinations: null marks all of them, an empty list marks none.
        if (truck.deliverySettings.destinationDistricts == null)
        {
            foreach (District dist in City.GetDstDistricts())
            {
                NavigationBar.Instance.Highlight(dist.cityIndex, Color.red);
            }
        }
        else
        {
            foreach (int dstDisctrictIndex in truck.deliverySettings.destinationDistricts)
            {
                NavigationBar.Instance.Highlight(dstDisctrictIndex, Color.red);
            }
        }
    }

    public void Hide()
    {
        NavigationBar.Instance.ResetHighlights();
        view.SetActive(false);
    }

    public void OnSrcEditButtonClicked()
    {
        UIManager.Instance.ToggleWindow<DistrictManagementWindow>().SetupView("district_source".Localize(), City.GetSrcDistricts().ToArray(), truck,
            true, (object d) =>
            {
                // The callback gets the chosen Districts as a List<object> and replaces the
                // truck's list with their cityIndex values, so after an edit the list is never
                // null.
                var chosenDistricts = d as System.Collections.Generic.List<object>;

                System.Collections.Generic.List<int> districtIndices = new System.Collections.Generic.List<int>();

                foreach (object o in chosenDistricts)
                {
                    districtIndices.Add((o as District).cityIndex);
                }

                truck.deliverySettings.sourceDistricts = districtIndices;

                UIManager.Instance.ToggleWindow<DistrictManagementWindow>();
                UpdateHighlights();
            });
    }

    public void OnDstEditButtonClicked()
    {
        UIManager.Instance.ToggleWindow<DistrictManagementWindow>().SetupView("district_dest".Localize(), City.GetDstDistricts().ToArray(), truck,
            true, (object d) =>
            {
                // Same conversion as for sources, stored as the destination list.
                var chosenDistricts = d as System.Collections.Generic.List<object>;

                System.Collections.Generic.List<int> districtIndices = new System.Collections.Generic.List<int>();

                foreach (object o in chosenDistricts)
                {
                    districtIndices.Add((o as District).cityIndex);
                }

                truck.deliverySettings.destinationDistricts = districtIndices;

                UIManager.Instance.ToggleWindow<DistrictManagementWindow>();
                UpdateHighlights();
            });
    }

    public void OnToggleClicked()
    {
        // The loop runs over loadType's length, so items needs at least that many toggles; any
        // extra toggles are ignored.
        for (int i = 0; i < truck.deliverySettings.loadType.Length; i++)
        {
            truck.deliverySettings.loadType[i] = items[i].isOn;
        }
    }

    public void FireTruck()
    {
        // The panel does not hide itself here.
        data.Fire();
    }
}
