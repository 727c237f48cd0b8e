/*
 * Base class for per-type room components that sit on the same GameObject as a Room and react to
 * its events. Build and remove handlers unhook themselves after running once, and removal also
 * runs the lock handler. By default unlocking adds the component to the district basement and
 * locking takes it out; the employee hooks are empty for subclasses to override.
 */
using UnityEngine;

public class RoomBehaviour : MonoBehaviour
{
    protected Room room;

    protected virtual void Awake()
    {
        room = GetComponent<Room>();
        // Build and remove are subscribed once in Awake; lock and unlock follow enable and disable.
        room.onRoomBuild += OnRoomBuild;
        room.onRoomRemove += OnRoomRemove;
    }
    
    protected virtual void OnEnable()
    {
        room.onRoomUnlock += OnRoomUnlock;
        room.onRoomLock += OnRoomLock;
        room.onEmployeeLeavesRoomCell += OnEmployeeLeavesRoomCell;
        room.onEmployeeReachedRoomCell += OnEmployeeReachedRoomCell;
        room.onEmployeeAssignesToRoomCell += OnEmployeeAssignesToRoomCell;
        room.onEmployeeDisassignesFromRoomCell += OnEmployeeDisassignesFromRoomCell;
    }

    protected virtual void OnDisable()
    {
        room.onEmployeeLeavesRoomCell -= OnEmployeeLeavesRoomCell;
        room.onEmployeeReachedRoomCell -= OnEmployeeReachedRoomCell;
        room.onEmployeeAssignesToRoomCell -= OnEmployeeAssignesToRoomCell;
        room.onEmployeeDisassignesFromRoomCell -= OnEmployeeDisassignesFromRoomCell;
        
        room.onRoomUnlock -= OnRoomUnlock;
        room.onRoomLock -= OnRoomLock;
    }

    public Room GetRoom() => room;

    protected virtual void OnEmployeeAssignesToRoomCell(int index)
    {
        
    }

    protected virtual void OnEmployeeReachedRoomCell(int index)
    {
        
    }

    protected virtual void OnEmployeeLeavesRoomCell(int index)
    {
        
    }
    
    protected virtual void OnEmployeeDisassignesFromRoomCell(int index)
    {
        
    }

    protected virtual void OnRoomBuild()
    {
        // Unsubscribing here makes the build handler run only once.
        room.onRoomBuild -= OnRoomBuild;
    }

    protected virtual void OnRoomRemove()
    {
        room.onRoomRemove -= OnRoomRemove;
        // Calling the virtual lock handler lets a subclass's lock override run on removal too, so
        // by default a removed room leaves the basement.
        OnRoomLock();
    }

    protected virtual void OnRoomLock()
    {
        room.district.basement.RemoveRoom(this);
    }
    
    protected virtual void OnRoomUnlock()
    {
        room.district.basement.AddRoom(this);
    }
}
