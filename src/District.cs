/*
 * Holds one district's saved state and its runtime managers. Init on a new game, or Clone on load,
 * attaches fresh managers, and both Unity and JSON serialization skip them through NonSerialized
 * and JsonIgnore. Save writes the basement layout and characters into JSON strings; layoutData and
 * characterData read those strings back while loading from a save and otherwise the settings'
 * starting data. The logic region keeps junkie numbers at the cap set by sell rooms and works out
 * net production per product.
 */
using DG.Tweening;
using Torretix.UI;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// District data for saving and clonning
/// </summary>
[Serializable]
public class District
{
    /// <summary>
    /// Passed with nameKey to StoryGenerator to get the display name.
    /// </summary>
    public int nameId;
    /// <summary>
    /// City slot; also sets the x position of spawned citizens.
    /// </summary>
    public int cityIndex;
    public int districtSettingsId;

    public DistrictAuthority authority;
    [HideInInspector]
    public string savedSetting;
    [HideInInspector]
    public string savedCharacters;
    /// <summary>
    /// Citizens plus junkies at the last Save; DistrictView.Setup spawns this many citizens.
    /// </summary>
    public int savedCitizenCount;

    [NonSerialized]
    [JsonIgnore]
    public Basement basement;
    [NonSerialized]
    [JsonIgnore]
    public BasementQueue junkieQueue;
    [NonSerialized]
    [JsonIgnore]
    public StorageManager storageManager;
    [NonSerialized]
    [JsonIgnore]
    public ResourcesManager resourceManager;
    [NonSerialized]
    [JsonIgnore]
    public FightingManager fightingManager;
    [NonSerialized]
    [JsonIgnore]
    public CharacterManager characterManager;

    [JsonIgnore]
    public DistrictSettings districtSettings { get { return Settings.GetSettings<CitySettings>().GetDistrictSettings(districtSettingsId); } }

    [JsonIgnore]
    public bool isMutable{ get { return districtSettings.isMutable; } }
    [JsonIgnore]
    public string name
    {
        get
        {
            return StoryGenerator.Instance.GetDistrictNameByKeyAndID(districtSettings.nameKey, nameId);
        }
    }

    [JsonIgnore]
    public BasementLayoutData layoutData
    {
        get
        {
            // Deserialized again on every read, returning a new object each time.
            string settings = PersistanceManager.isLoadingFromSave ? savedSetting : districtSettings.startSetting;
            return JsonConvert.DeserializeObject<BasementLayoutData>(settings, new JsonSerializerSettings() { TypeNameHandling = TypeNameHandling.Auto });
        }
    }
    [JsonIgnore]
    public BasementCharacterData characterData
    {
        get
        {
            string chars = PersistanceManager.isLoadingFromSave ? savedCharacters : districtSettings.startCharacters;
            return JsonConvert.DeserializeObject<BasementCharacterData>(chars, new JsonSerializerSettings() { TypeNameHandling = TypeNameHandling.Auto });
        }
    }

#region OnEvents
    public event Action OnAuthorityChanged;

#endregion

#region Logic

    /// <summary>
    /// Turns a random citizen into a junkie while the district is below its junkie cap.
    /// </summary>
    /// <returns>true if a citizen was turned</returns>
    public bool Spread()
    {
        List<Citizen> citizenList = characterManager.GetCharacters<Citizen>();

        if (citizenList.Count > 0)
        {
            int junkieCount = characterManager.GetCharacters<Junkie>().Count;
            
            // The cap is the junkieCount sum over sell rooms: two rooms of 2 give 4, so with 3
            // junkies one more citizen turns, with 4 none does.
            int targetCount = GetCurrentJunkieCap();
            if (junkieCount < targetCount)
            {
                CitizenToJunkie();
                return true;
            }
        }

        return false;
    }

    public void CitizenToJunkie()
    {
        List<Citizen> citizenList = characterManager.GetCharacters<Citizen>();
        // The int overload of Random.Range excludes the upper bound, so any citizen can be picked;
        // the list must not be empty, which Spread checks.
        int cindex = UnityEngine.Random.Range(0, citizenList.Count);

        // The junkie appears at the citizen's position before the citizen's data is removed from
        // the manager.
        Character newJunkie = CharacterFactory.SpawnImmediateInPoint(this, CharacterType.Junkie, citizenList[cindex].transform.position).GetComponent<Character>();
        characterManager.RemoveCharacter(citizenList[cindex].GetComponent<Character>().GetData());

        newJunkie.Setup(this, Settings.GetSettings<CharacterSettings>().GetRandomCharacterData<JunkieDataContainer>().CloneRandomized());
    }

    public void CheckJunkieQuantity()
    {
        int junkieCount = characterManager.GetCharacters<Junkie>().Count;
        int junkieCap = 0;

        foreach (SellRoom s in basement.GetRooms<SellRoom>())
        {
            junkieCap += s.GetRoomData().junkieCount;
        }

        // Runs Spread once per missing junkie: cap 3 with 1 junkie gives two calls; a call does
        // nothing once no citizens remain.
        for (int i = junkieCount; i < junkieCap; i++)
        {
            Spread();
        }
    }

    public Character SpawnCitizen()
    {
        float distance = Settings.GetSettings<CitySettings>().distanceBetweenDistricts;

        // x is cityIndex * distance plus an integer offset from -3 to 2, since the int overload of
        // Random.Range excludes 3.
        Character citizen = CharacterFactory.SpawnImmediateInPoint(this, CharacterType.Citizen, new Vector3(cityIndex * distance + UnityEngine.Random.Range(-3, 3), 0, 0)).GetComponent<Character>();
        citizen.Setup(this, Settings.GetSettings<CharacterSettings>().GetRandomCharacterData<CitizenDataContainer>().CloneRandomized());
        citizen.IsOutdoor = true;
        citizen.GetComponent<Fighter>().SetFraction(DistrictAuthority.Neutral);
        citizen.GetComponent<Fighter>().SetEnemyFraction(DistrictAuthority.Neutral);

        return citizen;
    }

    public int GetCurrentJunkieCap()
    {
        int junkieCap = 0;

        foreach (SellRoom s in basement.GetRooms<SellRoom>())
        {
           junkieCap += s.GetRoomData().junkieCount;
        }

        return junkieCap;
    }

    public void TransformToCitizen(Junkie junkie)
    {
        Vector3 pos = junkie.transform.position;
        // The new citizen takes the junkie's position.
        characterManager.RemoveCharacter(junkie.GetComponent<Character>().GetData());
        SpawnCitizen().transform.position = pos;
    }
#endregion

    public void Init(int newDistrictSettingsId)
    {
        // Must be set first: nameId, authority and the start population all read districtSettings
        // through this ID. The basement is built last, after the other managers.
        districtSettingsId = newDistrictSettingsId;

        nameId = StoryGenerator.Instance.GenerateDistrictID(districtSettings.nameKey);
        authority = districtSettings.defaultAuthority;
        savedCitizenCount = districtSettings.startPopulation;

        junkieQueue = new BasementQueue();
        storageManager = new StorageManager();
        resourceManager = new ResourcesManager(this);
        fightingManager = new FightingManager(this);
        characterManager = new CharacterManager();

        basement = new Basement(this);
    }

    public District Clone()
    {
        // MemberwiseClone copies the saved fields; the managers are replaced so the copy shares no
        // runtime state with the saved object.
        District other = MemberwiseClone() as District;

        other.junkieQueue = new BasementQueue();
        other.storageManager = new StorageManager();
        other.resourceManager = new ResourcesManager(other);
        other.fightingManager = new FightingManager(other);
        other.characterManager = new CharacterManager();
        other.basement = new Basement(other);

        return other;
    }

    public void ChangeAuthority(DistrictAuthority newAuthority)
    {
        // The event fires even when the authority does not actually change.
        authority = newAuthority;
        if (OnAuthorityChanged != null)
        {
            OnAuthorityChanged();
        }
    }

    /// <summary>
    /// Production of that product (productIndex is the product type minus one) less what the
    /// staffed sell rooms can sell.
    /// </summary>
    public float GetProduction(int productIndex)
    {
        float result = 0;

        // Staffed production rooms of type productIndex + 1 add output and every staffed sell room
        // subtracts for this index: rooms making 5 and 3, minus a room selling 6, give 2. The
        // result goes negative when selling outpaces making.
        foreach (var productionRoom in basement.GetRooms<ProductionRoom>())
        {
            if (productionRoom.GetRoom().HasAssignedWorkers() && (int)productionRoom.GetRoomData().productionType - 1 == productIndex)
            {
                result += productionRoom.GetTotalProduction();
            }
        }

        foreach (var sellRoom in basement.GetRooms<SellRoom>())
        {
            if (sellRoom.GetRoom().HasAssignedWorkers())
            {
                result -= sellRoom.GetTotalSellability(productIndex);
            }
        }

        return result;
    }

    public void Save()
    {
        // Junkies are counted too, since on load DistrictView.Setup spawns everyone as citizens
        // and, in player districts, CheckJunkieQuantity turns some back.
        savedCitizenCount = characterManager.GetCharacters<Citizen>().Count + characterManager.GetCharacters<Junkie>().Count;
        // TypeNameHandling.All records types so layoutData, which reads with Auto, restores
        // derived entries.
        savedSetting = JsonConvert.SerializeObject(basement.GetCurrentBasementLayoutData(), Formatting.Indented, new JsonSerializerSettings()
        {
            TypeNameHandling = TypeNameHandling.All
            ,ReferenceLoopHandling = ReferenceLoopHandling.Ignore
        });

        savedCharacters = JsonConvert.SerializeObject(characterManager.GetCurrentCharacterData(), Formatting.Indented, new JsonSerializerSettings()
        {
            TypeNameHandling = TypeNameHandling.All
            , ReferenceLoopHandling = ReferenceLoopHandling.Ignore
        });
    }
}
