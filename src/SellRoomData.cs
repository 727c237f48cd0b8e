/*
 * Configuration for a selling room: prices per item type (indexed by type minus one in SellRoom),
 * base sellability, a junkie count and the storage view config name. The config is looked up by
 * name and kept out of JSON, and SetupComponents attaches SellRoom.
 */
using Newtonsoft.Json;
using UnityEngine;

[System.Serializable]
public class SellRoomData : RoomData
{
    [JsonIgnore]
    public StorageViewConfiguration storageViewConfig
    {
        get
        {
            return StorageSettings.GetConfig(storageViewConfigName);
        }
    }
 
    public int[] sellPrice;
    public float sellability;

    public int junkieCount;

    public string storageViewConfigName;

    public override void SetupComponents(Room r)
    {
        r.gameObject.AddComponent<SellRoom>();
    }
}
