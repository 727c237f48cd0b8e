/*
 * Horizontal minimap of the city with one DistrictCell per district, spaced to fill the bar, plus
 * markers for trucks. The scrollbar and the camera drive each other, either continuously or
 * snapped to whole districts, using the city length derived from CitySettings in Awake. Room,
 * alarm, highlight and sale events go to the cell indexed by district, and cells are bound to
 * basements once city generation completes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class NavigationBar : SingletonMonoBehaviour<NavigationBar>
{
    /// <summary>
    /// Chooses continuous camera tracking over snapping to districts; Awake also sets the
    /// scrollbar's step count from it.
    /// </summary>
    public bool analogControl = false;

    private int districtsCount = 0;

    /// <summary>
    /// Last scrollbar value acted on in district mode, so repeated identical values do not trigger
    /// another move.
    /// </summary>
    private float prevValue = 0.0f;

    public Vector3 notificationOffset;

    [SerializeField]
    private NavigationBarTruckView truckViewPrefab;
    [SerializeField]
    private NavigationBarTruckView offenderTruckViewPrefab;
    [SerializeField]
    private NavigationBarTruckView copTruckViewPrefab;

    [SerializeField]
    private DistrictCell districtCellPrefab;

    [SerializeField]
    private DistrictCell[] districtCells;

    [SerializeField]
    private Camera districtCamera;

    [SerializeField]
    private HorizontalLayoutGroup disrtictsContainer;

    private RectTransform rt;
    private Scrollbar scrollbar;

    private List<Truck> truckViews;

    private CitySettings citySettings;

    /// <summary>
    /// Defaults only; Awake replaces these with the measured bar width and the city length computed
    /// from settings.
    /// </summary>
    private float navBarWidth = 480;
    private float cityWidth = 40;

    private float distCellWidth = 20;

    public void SetAlarm(int cityIndex, bool alarmState)
    {
        districtCells[cityIndex].SetAlarm(alarmState);
    }

    public float GetNavBarWidth()
    {
        return navBarWidth;
    }

    public float GetCityWidth()
    {
        return cityWidth;
    }

    /// <summary>
    /// Maps each world truck to its marker; a truck must go through CreateTruckView before
    /// RemoveTruckView, which looks it up by key.
    /// </summary>
    private Dictionary<TruckView, NavigationBarView> trucks = new Dictionary<TruckView, NavigationBarView>();

    public void ResetHighlights()
    {
        foreach(DistrictCell cell in districtCells)
        {
            cell.DisableHighlight();
        }
    }

    public void Highlight(int districtIndex, Color highlightColor)
    {
        districtCells[districtIndex].SetHighlight(highlightColor);
    }

    public void Highlight(List<Color> districtHighlights)
    {
        // The list needs at least as many colours as there are cells.
        for (int i = 0; i < districtCells.Length; i++)
        {
            districtCells[i].SetHighlight(districtHighlights[i]);
        }
    }

    public void SetscrollbarToDistricCell(int index)
    {
        // Maps index 0 to 0 and the last index to 1; with 5 districts, index 2 gives 0.5, one of
        // the scrollbar's snap points.
        scrollbar.value = (float)index / (float)(districtsCount - 1);
    }

    public void UpdateSelectorPos(float cameraXPos)
    {
        if (analogControl)
        {
            // Normalises camera x by the city length: x 20 with spacing 10 and 5 districts gives
            // 20 / 40 = 0.5; Lerp clamps outside 0 to 1.
            scrollbar.value = Mathf.Lerp(0.0f, 1.0f, cameraXPos / (citySettings.distanceBetweenDistricts * (districtsCount - 1)));
        }
    }

    public void OnProductSell(int districtIndex, int amount)
    {
        NotificationManager.ShowUINotification("+" + amount.ToString(), districtCells[districtIndex].transform.position + notificationOffset, Color.green);
    }

    public void OnRoomDelete(Cell roomCell)
    {
        districtCells[roomCell.district.cityIndex].DeleteCell(roomCell);
    }

    public void OnRoomBuild(Cell roomCell)
    {
        districtCells[roomCell.district.cityIndex].CreateCell(roomCell);
    }

    public void UpdateCell(Cell roomCell)
    {
        districtCells[roomCell.district.cityIndex].UpdateCell(roomCell);
    }

    public void CreateTruckView(TruckView truck)
    {
        NavigationBarTruckView newitem; 
        // Unlisted truck types fall back to the delivery prefab.
        switch (truck.GetTruck().truckType)
        {
            case TruckType.DELIVERY:
                newitem = Instantiate(truckViewPrefab);
                break;
            case TruckType.POLICE:
                newitem = Instantiate(copTruckViewPrefab);
                break;
            case TruckType.OFFENDER:
                newitem = Instantiate(offenderTruckViewPrefab);
                break;
            default:
                newitem = Instantiate(truckViewPrefab);
                break;
        }

        newitem.Setup(truck);
        newitem.transform.SetParent(transform, false);

        trucks.Add(truck,newitem);
    }

    public void RemoveTruckView(TruckView truck)
    {
        Destroy(trucks[truck].gameObject);
        trucks.Remove(truck);
    }

    protected override void Awake()
    {
        base.Awake();

        rt = GetComponent<RectTransform>();

        scrollbar = GetComponent<Scrollbar>();

        navBarWidth = rt.rect.width;

        distCellWidth = districtCellPrefab.GetComponent<LayoutElement>().preferredWidth;

        citySettings = Settings.GetSettings<CitySettings>();

        districtsCount = citySettings.maxDistrictCount;
        cityWidth = (districtsCount - 1) * citySettings.distanceBetweenDistricts;

        // Spreads the cells edge to edge: a 480 wide bar with 5 cells of width 20 gets (480 - 100)
        // / 4 = 95 spacing.
        float spacing = (navBarWidth - districtsCount * distCellWidth) / (districtsCount - 1);
        disrtictsContainer.spacing = spacing;

        // Replaces any serialized cells; the forwarding methods index this array by each
        // district's cityIndex.
        districtCells = new DistrictCell[districtsCount];
        for (int i = 0; i < districtsCount; i++)
        {
            var newObj = Instantiate(districtCellPrefab);
            newObj.indexInNavBar = i;
            newObj.transform.SetParent(disrtictsContainer.transform, false);
            districtCells[i] = newObj;
        }

        if (districtsCount <= 0)
        {
            Debug.LogWarning("Navigation: districts count is <= 0. Navigation will be not available.");
        }

        if (districtCamera == null)
        {
            districtCamera = Camera.main;
            if (districtCamera == null)
            {
                Debug.LogError("Navigation: basement camera is not found.", this);
            }
        }

        if (analogControl)
        {
            // Zero steps leaves the scrollbar continuous; one step per district makes it snap to
            // the values SetscrollbarToDistricCell produces.
            scrollbar.numberOfSteps = 0;
        }
        else
        {
            scrollbar.numberOfSteps = districtsCount;
        }
    }

    private void OnEnable()
    {
        // Cells are bound to basements only after city generation, and the handler is detached on
        // disable.
        City.OnCityGenerationComplete += SetupCellsView;
    }

    private void OnDisable()
    {
        City.OnCityGenerationComplete -= SetupCellsView;
    }

    private void SetupCellsView()
    {
        for (int i = 0; i < districtCells.Length; i++)
        {
            districtCells[i].Setup(City.GetDistrict(i).basement);
        }
    }

    public void MoveCameraToDistrict(float navBarValue)
    {
        if (analogControl)
        {
            // Inverse of UpdateSelectorPos: value 0.5 with spacing 10 and 5 districts puts the
            // camera at x 20.
            float cameraXPos = Mathf.Lerp(0.0f, citySettings.distanceBetweenDistricts * (districtsCount - 1), navBarValue);
            CameraController.Instance.SetCameraPosition(cameraXPos);

        }
        else if (navBarValue != prevValue)
        {
            // Rounds to the nearest district: 0.75 with 5 districts gives 3. prevValue starts at
            // 0, so an initial value of 0 does not move the camera.
            int newIndex = Mathf.RoundToInt(navBarValue * (districtsCount - 1));
            CameraController.Instance.MoveToDistrict(newIndex);
            prevValue = navBarValue;
        }
    }
}
