/// <summary>
/// Computes a district's electricity on demand. Capacity is the initial electricity plus each
/// basement electricity room's slots, consumption sums every basement room's use, and free slots is
/// capacity minus consumption, which may be negative.
/// </summary>
public class ResourcesManager
{
    int initialCapacity;
    int capacity;
    int consumption;

    District district;

    public ResourcesManager(District d)
    {
        district = d;
        initialCapacity = district.districtSettings.initialElectricity;
    }

    public int GetElectricityCapacity()
    {
        capacity = 0;
        foreach (var room in district.basement.GetRooms<ElectricityRoom>())
        {
            capacity += (room.GetRoom().GetRoomData() as ElectricityRoomData).electricitySlots;
        }
        return initialCapacity + capacity;
    }

    public int GetElectricityConsumption()
    {
        consumption = 0;
        foreach (var room in district.basement.rooms)
        {
            consumption += room.GetRoomData().electricityConsumption;
        }
        return consumption;
    }

    public int GetElectricityFreeSlots()
    {
        return GetElectricityCapacity() - GetElectricityConsumption();
    }
}
