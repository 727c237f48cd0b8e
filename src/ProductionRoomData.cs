/*
 * Configuration for a production room: product type, production rate and storage view config name.
 * The config is looked up by name on each access and kept out of JSON, and SetupComponents
 * attaches ProductionRoom.
 */
using Newtonsoft.Json;
using UnityEngine;

[System.Serializable]
public class ProductionRoomData : RoomData
{
    [JsonIgnore]
    public StorageViewConfiguration storageViewConfig
    {
        get
        {
            return StorageSettings.GetConfig(storageViewConfigName);
        }
    }
    public string storageViewConfigName;
    public StoragableType productionType;
    public float productionRate;

    public override void SetupComponents(Room r)
    {
        base.SetupComponents(r);
        r.gameObject.AddComponent<ProductionRoom>();
    }
}
