/*
 * Training room configuration holding the cycle length in game time; setting it up attaches
 * TrainingRoom.
 */
using Newtonsoft.Json;
using UnityEngine;

[System.Serializable]
public class TrainingRoomData : RoomData
{
    public float trainingTime;

    public override void SetupComponents(Room r)
    {
        r.gameObject.AddComponent<TrainingRoom>();
    }
}
