/*
 * Data for a mod room, a name and a value; setting it up attaches ModRoom.
 */
using Newtonsoft.Json;
using UnityEngine;

[System.Serializable]
public class ModRoomData : RoomData
{
    public string modName;
    public float modValue;

    public override void SetupComponents(Room r)
    {
        base.SetupComponents(r);
        r.gameObject.AddComponent<ModRoom>();
    }
}
