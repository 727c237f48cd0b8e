/*
 * Builds and holds the city: on a new game it places districts from CitySettings into random
 * slots, on load it rebuilds districts and trucks from one JSON string in PlayerPrefs, and Save
 * writes them back. Static dictionaries map each district and each delivery truck to its view, so
 * most queries are static and depend on Awake having run on the single instance. GetAutoDelivery
 * picks a cargo type, source and destination for a truck from current stock, free space and cargo
 * already en route. TrackGameProgress and TrackTruckCount refresh the HUD labels and show the win
 * or lose screen.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;
using Newtonsoft.Json;
using Torretix.UI;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// City data for save files
/// </summary>
[Serializable]
public class CitySaveData
{
    /// <summary>
    /// Slot of the camera's starting district; -1 until GenerateCity picks one, and written back
    /// unchanged on save.
    /// </summary>
    public int mainDistrictIndex;
    /// <summary>
    /// City.Save stores only non-idle delivery trucks here.
    /// </summary>
    public List<Truck> trucks;
    /// <summary>
    /// Written in cityIndex order, so a district's list position equals its cityIndex, which
    /// LoadCity relies on for placement.
    /// </summary>
    public List<District> districts;

    public CitySaveData()
    {
        mainDistrictIndex = -1;
        trucks = new List<Truck>();
        districts = new List<District>();
    }
}
/// <summary>
/// The City, containing the districts
/// </summary>
public class City : PersistantBehaviour
{
    /// <summary>
    /// GetAutoDelivery returns null when the planned amount is below this.
    /// </summary>
    private const int MIN_LOAD_FOR_DELIVERY = 1;
    /// <summary>
    /// Number of cargo types; array slot i always stands for StoragableType value i + 1.
    /// </summary>
    private const int PROD_TYPES_COUNT = 4;

    [SerializeField]
    private GameObject districtViewPrefab;
	[SerializeField]
	private GameObject truckViewPrefab;

    /// <summary>
    /// Rebuilt in Awake, so every static query reads the current City; a truck is counted, saved or
    /// reserved against only while it is a key here.
    /// </summary>
    private static Dictionary<DeliveryTruck, TruckView> deliveryTruckViews;
    /// <summary>
    /// Keys are the live District objects; lookups by cityIndex scan these keys one by one.
    /// </summary>
    private static Dictionary<District, DistrictView> districtViews;
    /// <summary>
    /// Open character moves; only their count is read, by HasAnyActiveMovementTransaction.
    /// </summary>
    private static List<CharacterMovementTransaction> movementTransactions;
    public static City Instance;

    private int mainDistrictIndex = -1;
    public static Action OnCityGenerationComplete;

    [SerializeField]
    private Text districtLabel;
    [SerializeField]
    private Text truckLabel;

    [SerializeField]
    public int truckSlots
    {
        // Recomputed on each read as the sum of truckSlots over every garage room in player
        // districts: two player districts with one 2-slot garage each give 4.
        get
        {
            int count = 0;
            foreach (var district in City.districtViews.Keys)
            {
                if (district.authority != DistrictAuthority.Player) continue;

                List<GarageRoom> garages = district.basement.GetRooms<GarageRoom>();
                foreach (var garage in garages)
                {
                    count += (garage.GetRoom().GetRoomData() as GarageRoomData).truckSlots;
                }
            }
            return count;
        }
    }

    /// <summary>
    /// Resets Instance and the static collections so nothing from an earlier scene lingers; the
    /// static methods below depend on this having run.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        City.Instance = this;
        deliveryTruckViews = new Dictionary<DeliveryTruck, TruckView>();
        districtViews = new Dictionary<District, DistrictView>();
        movementTransactions = new List<CharacterMovementTransaction>();
    }

    /// <summary>
    /// Generation comes first and the completion event follows, so listeners find every district
    /// registered; authority listeners are attached before the first progress check, and the final
    /// save stores the new city.
    /// </summary>
    protected override void Init()
    {
        GenerateCity();
        if (OnCityGenerationComplete != null)
        {
            OnCityGenerationComplete();
        }

        foreach (var district in GetDistricts())
        {
            district.OnAuthorityChanged += TrackGameProgress;
        }

        TrackGameProgress();
        TrackTruckCount();
        PersistanceManager.Save();
    }

    /// <summary>
    /// Rebuilds from the saved JSON. Districts must exist before trucks, because each truck is
    /// placed at a garage of the player's.
    /// </summary>
    protected override void Load()
    {
        // Reads with TypeNameHandling.Auto, which honours the $type names Save writes with
        // TypeNameHandling.All, so DeliveryTruck entries come back as DeliveryTruck and
        // CreateTruck registers them.
        CitySaveData citySaveData = JsonConvert.DeserializeObject<CitySaveData>(PlayerPrefs.GetString(GetStringHash()), new JsonSerializerSettings() { TypeNameHandling = TypeNameHandling.Auto });

        mainDistrictIndex = citySaveData.mainDistrictIndex;
        LoadCity(citySaveData.districts);

        foreach (var truckSave in citySaveData.trucks)
        {
            // Cloned so the registered key is a fresh object, separate from the deserialized list.
            var truck = CreateTruck(truckSave.Clone());
            // First throws InvalidOperationException when no player district has a garage;
            // districts whose GetGarageRoom returns null are skipped. Only x changes, keeping the
            // view's height and depth.
            truck.truckView.transform.position = new Vector3(GetDistricts().Where(d => d.authority == DistrictAuthority.Player).Select(d => d.basement.GetGarageRoom()).First(g => g != null).transform.position.x
                , truck.truckView.transform.position.y
                , truck.truckView.transform.position.z);
            // Reloaded trucks wait there for their next delivery, so the save that follows keeps them.
            truck.state = TruckState.Waiting;
        }

        // Same tail as Init: notify listeners, subscribe to authority changes, refresh both HUD
        // labels and save once.
        if (OnCityGenerationComplete != null)
        {
            OnCityGenerationComplete();
        }

        foreach (var district in GetDistricts())
        {
            district.OnAuthorityChanged += TrackGameProgress;
        }

        TrackGameProgress();
        TrackTruckCount();
        PersistanceManager.Save();
    }

    public override void Save()
    {
        CitySaveData citySaveData = new CitySaveData();
        citySaveData.mainDistrictIndex = mainDistrictIndex;
        foreach (var truck in deliveryTruckViews.Keys)
        {
            if (truck.state == TruckState.Idle) continue; //Trucks resting in garage are ignored. They initialize themselves when the districts go online

            citySaveData.trucks.Add(truck);
        }

        // Each district first writes its basement and characters into its saved strings, then
        // lands in the slot of its cityIndex; this expects every cityIndex to be a distinct value
        // below the district count, and keeps the list in slot order for LoadCity.
        District[] districts = new District[districtViews.Keys.Count];
        foreach (var district in districtViews.Keys)
        {
            district.Save();
            districts[district.cityIndex] = district;
        }

        citySaveData.districts.AddRange(districts);

        // Stored under this behaviour's hash key; ReferenceLoopHandling.Ignore skips any reference
        // that loops back to an object already being written.
        PlayerPrefs.SetString(GetStringHash(), JsonConvert.SerializeObject(citySaveData, Formatting.Indented, new JsonSerializerSettings()
        {
            TypeNameHandling = TypeNameHandling.All,
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore
        }));
    }

    /// <summary>
    /// Contolas trigering de the display of the widow for interaction with districtss.
    /// </summary>
    public void ShowDistrictManagement()
    {
        // The callback receives the picked district, moves the camera to its cityIndex and toggles
        // the same window a second time.
        UIManager.Instance.ToggleWindow<DistrictManagementWindow>().SetupView("District Management", City.GetPlayerDistricts().ToArray(), null, false, (d) =>
         {
             CameraController.Instance.MoveToDistrict((d as District).cityIndex);
             UIManager.Instance.ToggleWindow<DistrictManagementWindow>();
         });
    }

    public void ShowTruckManagement()
    {
        // Only non-idle trucks are listed.
        UIManager.Instance.ToggleWindow<TruckManagementWindow>().SetupView(GetActiveTrucks().ToArray(), null);
    }

    /// <summary>
    /// Non-idle delivery trucks, in dictionary order.
    /// </summary>
    public static List<DeliveryTruck> GetActiveTrucks()
    {
        List<DeliveryTruck> trucks = new List<DeliveryTruck>();

        foreach (DeliveryTruck truck in deliveryTruckViews.Keys)
        {
            if (truck.state != TruckState.Idle)
            {
                trucks.Add(truck);
            }
        }
        return trucks;
    }

    public static void RemoveDeliveryTruck(DeliveryTruck truck)
    {
        // Unknown trucks are ignored; once removed, a truck is no longer counted, saved or
        // reserved against in GetExistingDeliveryTo.
        if (deliveryTruckViews.ContainsKey(truck))
            deliveryTruckViews.Remove(truck);
    }

    public static IEnumerable<District> GetDistricts()
    {
        return districtViews.Keys;
    }

    /// <summary>
    /// When no district has that index, GetDistrictView logs an error and returns null, and the
    /// call on it then throws a NullReferenceException.
    /// </summary>
    public static District GetDistrict(int id)
    {
        return GetDistrictView(id).GetDistrict();
    }

    public static bool HasAnyActiveMovementTransaction()
    {
        return movementTransactions.Count > 0;
    }
    public static void RegisterMovementTransaction(CharacterMovementTransaction t)
    {
        movementTransactions.Add(t);
    }
    public static void RemoveMovementTransaction(CharacterMovementTransaction t)
    {
        movementTransactions.Remove(t);
        // Every removal triggers a full save.
        PersistanceManager.Save();
    }

    /// <summary>
    /// Linear scan over the districts; returns the first match, or logs an error and returns null.
    /// </summary>
    public static DistrictView GetDistrictView(int cityIndex)
    {
        foreach (District key in districtViews.Keys)
        {
            if (key.cityIndex == cityIndex)
            {
                return districtViews[key];
            }
        }
        Debug.LogError("District with cityIndex: " + cityIndex + " not found.");
        return null;
    }

    public static DistrictView GetDistrictView(District district)
    {
        // The indexer throws KeyNotFoundException for a district not registered here.
        return districtViews[district];
    }

    public static District GetCurrentDistrict()
    {
        // Uses the cityIndex the camera reports as currently viewed.
        return GetDistrict(CameraController.Instance.GetCurrentlyViewedDistrictID());
    }

    /// <summary>
    /// Get the index of the main district, where the camera starts.
    /// </summary>
    public static int GetMainDistrictIndex()
    {
        // Reads through Instance, so Awake must have run.
        return Instance.mainDistrictIndex;
    }

	/// <summary>
	/// Null or empty district lists in the truck's settings mean an automatic choice inside
	/// GetAutoDelivery.
	/// </summary>
	public static Delivery GetDelivery(DeliveryTruck t)
    {
        return GetAutoDelivery(t
            , t.deliverySettings.sourceDistricts
            , t.deliverySettings.destinationDistricts
            , t.deliverySettings.loadType
            );

    }

	/// <summary>
	/// Returns the live dictionary, so a caller that changes it changes City's registry.
	/// </summary>
	public static Dictionary<DeliveryTruck, TruckView> GetDeliveryTruckViews()
	{
		return deliveryTruckViews;
	}

    /// <summary>
    /// Get sorce districts - all districts player control and that have any production rooms
    /// </summary>
    /// <returns>list of player's districts that have production rooms</returns>
    public static List<District> GetSrcDistricts()
    {
        List<District> result = new List<District>();
        foreach (District d in GetDistricts())
        {
            if (d.authority == DistrictAuthority.Player && d.basement.GetRoomCount<ProductionRoom>() > 0)
            {
                result.Add(d);
            }
        }
        return result;
    }

    /// <summary>
    /// cityIndex values of GetSrcDistricts, used for the automatic source choice.
    /// </summary>
    private static List<int> GetSrcDistrictIndexes()
    {
        List<int> result = new List<int>();
        foreach (District d in GetSrcDistricts())
        {
            result.Add(d.cityIndex);
        }
        return result;
    }

    /// <summary>
    /// Get all districts player controls
    /// </summary>
    public static List<District> GetPlayerDistricts()
    {
        List<District> result = new List<District>();
        foreach (District d in GetDistricts())
        {
            if (d.authority == DistrictAuthority.Player)
            {
                result.Add(d);
            }
        }
        return result;
    }

    /// <summary>
    /// Get destination districts - districts player controls wich has sell rooms
    /// </summary>
    public static List<District> GetDstDistricts()
    {
        List<District> result = new List<District>();
        foreach (District d in GetDistricts())
        {
            if (d.authority == DistrictAuthority.Player && d.basement.GetRoomCount<SellRoom>() > 0)
            {
                result.Add(d);
            }
        }
        return result;
    }

    private static List<int> GetDstDistrictIndexes()
    {
        List<int> result = new List<int>();
        foreach (District d in GetDstDistricts())
        {
            result.Add(d.cityIndex);
        }
        return result;
    }

    /// <summary>
    /// Get delivery by selected selected source and destination districts
    /// </summary>
    /// <param name="_srcDistricts">List of source districts</param>
    /// <param name="_dstDistricts">List of destination districts</param>
    /// <returns>Delivery for entered cources or null if not found</returns>
    private static Delivery GetAutoDelivery(DeliveryTruck t, List<int> _srcDistricts, List<int> _dstDistricts, bool[] loadType)
    {
        //checks for a source a destination: uses auto if not given by the player
		List<int> srcDistricts = _srcDistricts != null && _srcDistricts.Count > 0 ? _srcDistricts : GetSrcDistrictIndexes();
		List<int> dstDistricts = _dstDistricts != null && _dstDistricts.Count > 0 ? _dstDistricts : GetDstDistrictIndexes();


        //searches for the maximum of each type on each possible target, both source and destination
        if (srcDistricts.Count > 0 && dstDistricts.Count > 0)
        {
            // For each type, the source with the most stock; strict > keeps the first district on
            // ties and leaves maxSrcs[i] null when every count is 0. A source that is also a
            // destination counts half its stock, floored: 7 becomes 3.
            int[] maxLoads = new int[PROD_TYPES_COUNT];
            District[] maxSrcs = new District[PROD_TYPES_COUNT];

            foreach (int di in srcDistricts)
            {
                District d = GetDistrict(di);
                for (int i = 0; i < PROD_TYPES_COUNT; i++)
                {
                    int count = d.storageManager.GetCount((StoragableType)(i + 1));
                    if (count >= 0 && dstDistricts.Contains(di))
                    {
                        count = Mathf.FloorToInt(count * 0.5f); //Only 50% of the maximum counts. (Choice of boss)
                    }
                    if (count > maxLoads[i])
                    {
                        maxLoads[i] = count;
                        maxSrcs[i] = d;
                    }
                }
            }

            // For each type, the destination with the most free space net of cargo already heading
            // there; the type's chosen source is skipped, so a district never ships to itself.
            int[] maxCaps = new int[PROD_TYPES_COUNT];
            District[] maxDsts = new District[PROD_TYPES_COUNT];
            foreach (int di in dstDistricts)
            {
                District d = GetDistrict(di);
                for (int i = 0; i < PROD_TYPES_COUNT; i++)
                {
                    if (maxSrcs[i] != d)
                    {
                        int currentCapacity = d.storageManager.GetAvailableSpace((StoragableType)(i + 1));
                        // The total over all types from GetExistingDeliveryTo is taken from this
                        // type's space and clamped at 0: 10 free with 4 on the way leaves 6, 3
                        // free with 5 on the way leaves 0.
                        int existing = GetExistingDeliveryTo(d);

                        currentCapacity = currentCapacity > existing ? currentCapacity - existing : 0;
                        if (currentCapacity > maxCaps[i])
                        {
                            maxCaps[i] = currentCapacity;
                            maxDsts[i] = d;
                        }
                    }
                }
            }

            int resultType = 0;
            int resultCount = 0;
            int tempCount = 0;

            // Picks the enabled type with the largest stock plus space. If nothing scores above 0,
            // resultType stays 0, which is no delivery when type 0 is disabled.
            for (int i = 0; i < PROD_TYPES_COUNT; i++)
            {
                if (loadType[i])
                {
                    tempCount = maxLoads[i] + maxCaps[i];
                    if (tempCount > resultCount)
                    {
                        resultCount = tempCount;
                        resultType = i;
                    }
                }
            }

            // The plan is the smallest of truck free space, best stock and best space: stock 10,
            // space 6, truck free 8 gives 6. If stock or space is 0 the amount is 0 and the check
            // below returns null, which also covers a null source or destination.
            int[] planedLoad = new int[PROD_TYPES_COUNT];
            planedLoad[resultType] = Mathf.Min(t.GetCurrentStorage().GetFreeSpace()
                , Mathf.Min(maxLoads[resultType], maxCaps[resultType]));
            // Only the chosen type's slot is non-zero in the plan.
            if (loadType[resultType] && planedLoad[resultType] >= MIN_LOAD_FOR_DELIVERY)
            {
                return new Delivery(planedLoad, maxSrcs[resultType], maxDsts[resultType]);
            }
        }
        return null;
    }


    /// <summary>
    /// Gets the sum of loads in the trucks that are already on the way to destineted district
    /// </summary>
    /// <param name="d">destinetion district</param>
    /// <returns>amount of cargo</returns>
    public static int GetExistingDeliveryTo(District d)
    {
        int result = 0;
        foreach (DeliveryTruck dt in deliveryTruckViews.Keys)
        {
            // Idle trucks and trucks without a delivery add nothing.
            if (dt.state != TruckState.Idle && dt.currentDelivery != null && (dt.currentDelivery.unloadDistrict == d))
            {
                // A truck holding cargo counts what it holds; an empty one is still on its way to
                // load, so its planned amounts count instead: plan [0, 6, 0, 0] adds 6.
                if (dt.GetCurrentStorage().GetTotalCount() > 0)
                {
                    result += dt.GetCurrentStorage().GetTotalCount();
                }
                else
                {
                    foreach (int count in dt.currentDelivery.plannedLoad)
                    {
                        result += count;
                    }
                }
            }
        }
        return result;
    }

    public static Truck CreateTruck(string name)
    {
        // Looks up the named truck data in TruckSettings and builds from a randomized clone of it.
        return CreateTruck(Settings.GetSettings<TruckSettings>().GetTruckData(name).CloneRandomized());
    }

    public static Truck CreateTruck(Truck newTruckData)
    {
		// The view goes under the City object; only a DeliveryTruck gets a DeliveryBehaviour and a
		// registry entry, and Dictionary.Add throws if the same truck object is passed twice.
		GameObject truck = GameObject.Instantiate(Instance.truckViewPrefab);
        TruckView truckView = truck.GetComponent<TruckView>();
        truckView.Setup(newTruckData);
        truckView.transform.parent = Instance.transform;

		var dTruck = newTruckData as DeliveryTruck;
		if (dTruck != null)
		{
			truckView.gameObject.AddComponent<DeliveryBehaviour>().Setup(dTruck);
			deliveryTruckViews.Add(dTruck, truckView);
		}

		return newTruckData;
    }

    private void LoadCity(List<District> districts)
    {
        CitySettings settings = Settings.GetSettings<CitySettings>();
        {
            for (int i = 0; i < districts.Count; i++)
            {
                // Clone gives the saved data fresh runtime managers; x comes from the list index,
                // which matches cityIndex because Save writes districts in cityIndex order.
                District d = districts[i].Clone();

                GameObject districtGO = GameObject.Instantiate(districtViewPrefab);
                districtGO.transform.parent = transform;
                districtGO.transform.localPosition = Vector3.right * i * settings.distanceBetweenDistricts;

                DistrictView dv = districtGO.GetComponent<DistrictView>();
                // Registered before Setup so code running during Setup can already find this
                // district through City.
                districtViews.Add(d, dv);
                dv.Setup(d);
            }
        }
    }

    private void GenerateCity()
    {
        CitySettings settings = Settings.GetSettings<CitySettings>();
        District district = null;

        // positions[k] turns true once slot k holds a district; slot k sits at x = k *
        // distanceBetweenDistricts.
        bool[] positions = new bool[settings.maxDistrictCount];
        int distCount = 0;
        //Set up districts by category
        for (int i = 0; i < settings.categories.Count; i++)
        {
            // Each category yields a random set of settings; districts are made until
            // maxDistrictCount is reached and any later ones are dropped.
            List<DistrictSettings> currentCategorySet = settings.categories[i].GetRandomSet();
            foreach (var districtSettings in currentCategorySet)
            {
                if (distCount < settings.maxDistrictCount)
                {
                    district = new District();
                    // The settings' hash code becomes the district's settings ID, which District
                    // resolves again through CitySettings.
                    district.Init(districtSettings.GetHashCode());

                    int rndIndex = 0;

                    // Up to maxDistrictCount * 10 random draws for a free slot, 50 for 5 slots; if
                    // the final draw also hits a taken slot, the lowest free slot is used instead.
                    for (int k = settings.maxDistrictCount * 10; k > 0; k--)
                    {
                        rndIndex = UnityEngine.Random.Range(0, settings.maxDistrictCount);
                        if (!positions[rndIndex])
                        {
                            positions[rndIndex] = true;
                            break;
                        }
                        else if (k == 1)
                        {
                            for (int j = 0; j < positions.Length; j++)
                            {
                                if (!positions[j])
                                {
                                    rndIndex = j;
                                    break;
                                }
                            }
                        }
                    }

                    // The first district placed becomes the main district, where the camera starts.
                    if (mainDistrictIndex == -1)
                    {
                        mainDistrictIndex = rndIndex;
                    }

                    // cityIndex and position both come from the slot, matching the spacing
                    // LoadCity gives by list position.
                    district.cityIndex = rndIndex;

                    GameObject districtGO = GameObject.Instantiate(districtViewPrefab);
                    districtGO.transform.parent = transform;
                    districtGO.transform.localPosition = Vector3.right * rndIndex * settings.distanceBetweenDistricts;

                    DistrictView dv = districtGO.GetComponent<DistrictView>();
                    districtViews.Add(district, dv);
                    dv.Setup(district);
                    distCount++;
                }
            }
        }
    }

    public void TrackTruckCount()
    {
        // Shows active trucks over slots; the tint changes once active trucks reach or exceed the
        // slot count.
        truckLabel.text = GetActiveTrucks().Count + " / " + truckSlots;
        if (GetActiveTrucks().Count < truckSlots)
        {
            truckLabel.transform.parent.GetComponent<Image>().color = new Color(1, 0.8f, 0.28f, 0.5f);
        }
        else
        {
            truckLabel.transform.parent.GetComponent<Image>().color = new Color(0.8f, 0f, 0.14f, 0.5f);
        }
    }

    public int GetAvailableTruckSlots()
    {
        return truckSlots;
    }

    private void TrackGameProgress()
    {
        // mainDistrict ends as the last player district seen and lastDistrict as the last
        // non-player one; only whether they are null is used.
        District mainDistrict = null;
        District lastDistrict = null;
        int closedDistricts = 0;
        foreach (var district in GetDistricts())
        {
            if (district.authority == DistrictAuthority.Player)
            {
                mainDistrict = district;
                closedDistricts++;
            }
            else
            {
                lastDistrict = district;
            }
        }

        // Player-held districts over all districts.
        districtLabel.text = string.Empty + closedDistricts + " / " + districtViews.Keys.Count;


		// No district outside the player's hands means the game is won.
		if (lastDistrict == null)
		{
			Debug.Log("END GAME. WIN");
			GameWinScreen.instance.Show();
		}

		// No district left to the player means the game is lost.
		if (mainDistrict == null)
		{
			Debug.Log("END GAME. LOOSE");
			GameOverScreen.instance.Show();
		}
    }
}
