/*
 * Configuration for a rest room, holding heal and rest rates; SetupComponents attaches RestRoom to
 * the built room.
 */
using Newtonsoft.Json;
using UnityEngine;

[System.Serializable]
public class RestRoomData : RoomData
{
    public float healSpeed;
    public float restSpeed;

    public override void SetupComponents(Room r)
    {
        base.SetupComponents(r);
        r.gameObject.AddComponent<RestRoom>();
    }
}
