/*
 * Ties a garage room to the city's trucks. A garage whose data spawns a truck creates one just
 * under the room when built and, on its first unlock, moves the truck view under the city and sets
 * it idle; the data's unlocked flag keeps this from repeating. Unlocks, locks, upgrade changes and
 * removal (through the lock override) make the city recount trucks, and SpawnTruck places
 * delivered trucks at the same spot.
 */
using DG.Tweening;
using UnityEngine;

public class GarageRoom : RoomBehaviour
{
    GarageRoomData garageRoomData;
    Truck truck;

    protected override void OnRoomUnlock()
    {
        base.OnRoomUnlock();
        if (!garageRoomData.unlocked)
        {
            garageRoomData.unlocked = true;
            if (garageRoomData.spawnsTruck)
            {
                truck.truckView.gameObject.transform.parent = City.Instance.transform;
                truck.state = TruckState.Idle;
            }
        }
        
        City.Instance.TrackTruckCount();
    }

    protected override void OnRoomLock()
    {
        City.Instance.TrackTruckCount();
    }
    
	protected override void OnRoomBuild()
    {
        base.OnRoomBuild();
        garageRoomData = room.GetRoomData() as GarageRoomData;
        garageRoomData.OnUpgradesChanged += City.Instance.TrackTruckCount;
        if (garageRoomData.spawnsTruck && !garageRoomData.unlocked)
        {
            // Random.Range with ints excludes the upper bound, so any index from 0 to
            // truckName.Length - 1 can be picked.
            truck = City.CreateTruck(garageRoomData.truckName[UnityEngine.Random.Range(0, garageRoomData.truckName.Length)]);
            truck.truckView.transform.position = transform.position - Vector3.up * 0.18f;
        }
    }

    public TruckView SpawnTruck(DeliveryTruck spawnTruck)
    {
        Truck truck = City.CreateTruck(spawnTruck.truckNameId);
        truck.truckView.transform.position = transform.position - Vector3.up * 0.18f;
        return truck.truckView;
    }

    protected override void OnRoomRemove()
    {
        garageRoomData.OnUpgradesChanged -= City.Instance.TrackTruckCount;
        // The lock above leaves the garage in the basement; a removed one leaves, so that its
        // slots no longer count.
        room.district.basement.RemoveRoom(this);
        base.OnRoomRemove();
    }
}
