/*
 * Configuration for a storage room: the view config name, whose config is looked up on each access
 * and kept out of JSON, plus the StorageModel it holds. SetupComponents attaches StorageRoom.
 */
using Newtonsoft.Json;
using UnityEngine;

[System.Serializable]
public class StorageRoomData : RoomData
{
    [JsonIgnore]
    public StorageViewConfiguration storageViewConfig
    {
        get
        {
            return StorageSettings.GetConfig(storageViewConfigName);
        }
    }
    [HideInInspector]
    public StorageModel storage;
    public string storageViewConfigName;

    public override void SetupComponents(Room r)
    {
        base.SetupComponents(r);
        r.gameObject.AddComponent<StorageRoom>();
    }

    /// <summary>
    /// Clones get a new model set up from the config, so they never share the original's
    /// StorageModel.
    /// </summary>
    public override RoomData Clone()
    {
        StorageRoomData clone = base.Clone() as StorageRoomData;
        clone.storage = new StorageModel();
        clone.storage.Setup(storageViewConfig.storageSettings);
        return clone;
    }
}
