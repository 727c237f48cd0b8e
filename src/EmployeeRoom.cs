/*
 * Keeps employee slot labels in step with this room's upgrades: on build it subscribes
 * EmployeeManager's label update to the data's upgrade event, and on removal drops that handler
 * before the base removal runs.
 */
using UnityEngine;

public class EmployeeRoom : RoomBehaviour
{
    EmployeeRoomData employeeRoomData;
    protected override void OnRoomBuild()
	{
		base.OnRoomBuild();
        employeeRoomData = room.GetRoomData() as EmployeeRoomData;
        employeeRoomData.OnUpgradesChanged += EmployeeManager.Instance.UpdateSlotLabels;
    }

    protected override void OnRoomUnlock()
    {
        base.OnRoomUnlock();
    }

    protected override void OnRoomLock()
    {
        base.OnRoomLock();
    }

    protected override void OnRoomRemove()
    {
        employeeRoomData.OnUpgradesChanged -= EmployeeManager.Instance.UpdateSlotLabels;
        base.OnRoomRemove();
    }
}
