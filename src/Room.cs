/*
 * Room is the MonoBehaviour behind one built room: it owns the room's cells, its RoomData and
 * three per-cell employee slot lists, and raises the events that RoomBehaviour and
 * RoomViewController components listen to. Setup links cells, collider, selection image and view,
 * then either calls OnRoomBuilt at once or lets a progress view call it when construction ends.
 * OnRoomBuilt sizes the slot lists to roomData.size and fires build and, for a player-owned
 * district, unlock; later authority changes fire unlock or lock. Employees move through
 * pre-assignment, assignment and presence slots by index, and DeleteRoom clears all three, refunds
 * half the price and destroys the room.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using Torretix.UI;

public class Room : MonoBehaviour, ISelectable, ITouchable
{
    public District district;
    Image selection;
    RoomData roomData;

    GameObject doorGroup;

    public event Action onRoomBuild;
    public event Action onRoomRemove;
    public event Action onRoomLock;
    public event Action onRoomUnlock;

    public event Action<int> onEmployeeReachedRoomCell;      // when employee reaches room
    public event Action<int> onEmployeeLeavesRoomCell;       // when employee leaves room 
    public event Action<int> onEmployeeAssignesToRoomCell;   // when worker gets assigned to work in the room
    public event Action<int> onEmployeeDisassignesFromRoomCell;  // when worker gets disassigned from work in the room

    Dictionary<RoomData, Action> onSelectActions;

    List<RoomCell> cells;

    /// <summary>
    /// Slot lists indexed by cell; OnRoomBuilt fills each with size nulls, and until then they are
    /// empty.
    /// </summary>
    List<Employee> assignedEmployees = new List<Employee>();
    List<Employee> preAssignedEmployees = new List<Employee>();
    List<Employee> presentEmployees = new List<Employee>();

    CellProgressView buildingProgressView;

    /// <summary>
    /// Set when a present employee leaves; while set, HasNotPreassignedSpace reports no space,
    /// until Update has counted up to the configured automaticPreAssignmentDelay.
    /// </summary>
    bool isAutomaticPreAssignmentDelayActive = false;
    float automaticPreAssignmentDelayProgress = 0f;
    
    /// <summary> Find employees by assigned order </summary>
    public int GetAssignmentId(Employee employee)
    {
        // Returns the employee's assignment slot, or -1 when it holds none.
        return assignedEmployees.IndexOf(employee);
    }
    public void ResetRoomData(RoomData Data)
    {
        this.roomData = Data;
    }

    public bool HasAssignedEmployee (int i) => assignedEmployees[i] != null;
    public bool HasPreAssignedEmployee (int i) => preAssignedEmployees[i] != null;
    public bool HasEmployeePresent(int i) => presentEmployees[i] != null;

    public void Update()
    {
        if (isAutomaticPreAssignmentDelayActive)
        {
            automaticPreAssignmentDelayProgress += TimeManager.deltaTime;

            // Example: with a 2-second setting the flag clears on the first frame the sum reaches
            // 2.
            if(automaticPreAssignmentDelayProgress >= Settings.GetSettings<GameSettings>().automaticPreAssignmentDelay)
            {
                isAutomaticPreAssignmentDelayActive = false;
            }
        }
    }

    /// <summary>
    /// Puts the employee in the first empty assignment slot and raises the assign event with that
    /// index; does nothing when the data is not assignable or every slot is taken.
    /// </summary>
    public void SetEmployeeAssignment(Employee employee)
    {
        if (!roomData.isAssignable)
            return;

        for (int i = 0; i < roomData.size; i++)
        {
            if (assignedEmployees[i] == null)
            {
                AudioController.Play("Working", transform.position);
                assignedEmployees[i] = employee;
                onEmployeeAssignesToRoomCell?.Invoke(i);
                break;
            }
        }
    }

    /// <summary>
    /// Same first-free search as assignment, but without the assignable check or any event.
    /// </summary>
    public void PreAssignEmployee(Employee employee)
    {
        for (int i = 0; i < roomData.size; i++)
        {
            if (preAssignedEmployees[i] == null)
            {
                preAssignedEmployees[i] = employee;
                break;
            }
        }
    }

    /// <summary>
    /// Presence slots are chosen by their own first-free search, so an employee's presence index
    /// need not equal its assignment index.
    /// </summary>
    public void SetEmployeePresence(Employee employee)
    {
        for (int i = 0; i < roomData.size; i++)
        {
            if (presentEmployees[i] == null)
            {
                
                presentEmployees[i] = employee;
                onEmployeeReachedRoomCell?.Invoke(i);
                break;
            }
        }
    }

    /// <summary>
    /// The employee must hold an assignment slot; otherwise IndexOf gives -1 and the indexer
    /// throws.
    /// </summary>
    public void ClearEmployeeAssignment(Employee employee)
    {
        var index = assignedEmployees.IndexOf(employee);
        assignedEmployees[index] = null;
        onEmployeeDisassignesFromRoomCell?.Invoke(index);
    }

    /// <summary>
    /// Tells each assigned worker its assignment ended before freeing its slot and raising the
    /// unassign event for that index.
    /// </summary>
    void ClearAssignments()
    {
        for (var i = 0; i < assignedEmployees.Count; i++)
        {
            var worker = assignedEmployees[i];

            if (worker != null)
            {
                worker.OnAssignmentCleared();
                assignedEmployees[i] = null;
                onEmployeeDisassignesFromRoomCell?.Invoke(i);
            }
        }
    }

    public void ClearEmployeePreAssignment(Employee employee)
    {
        // An employee without a pre-assignment is ignored here.
        var index = preAssignedEmployees.IndexOf(employee);

        if(index != -1) 
            preAssignedEmployees[index] = null;
    }

    void ClearPreAssignments()
    {
        for (var i = 0; i < preAssignedEmployees.Count; i++)
        {
            var worker = preAssignedEmployees[i];

            if (worker != null)
            {
                worker.OnPreAssignmentCleared();
                preAssignedEmployees[i] = null;
            }
        }
    }

    public void ClearEmployeePresence(Employee employee)
    {
        var index = presentEmployees.IndexOf(employee);
        // The leave event fires with the index before the slot is freed, and the pre-assignment
        // delay starts only when something listens to that event.
        if (onEmployeeLeavesRoomCell != null)
        {
            onEmployeeLeavesRoomCell(index);
            isAutomaticPreAssignmentDelayActive = true;
            automaticPreAssignmentDelayProgress = 0;
        }
        presentEmployees[index] = null;
    }

    void ClearPresence()
    {
        for (var i = 0; i < presentEmployees.Count; i++)
        {
            var worker = presentEmployees[i];

            if (worker != null)
            {
                worker.OnPresenceCleared();
                presentEmployees[i] = null;
            }
        }
    }

    /// <summary>
    /// Returns the live list, so callers see later changes and their edits change the room.
    /// </summary>
    public List<Employee> GetPresentEmployees()
    {
        return presentEmployees;
    }

    public List<Employee> GetAssignedEmployees()
    {
        return assignedEmployees;
    }

    public bool HasAssignedWorkers()
    {
        foreach (var worker in assignedEmployees)
            if (worker != null)
                return true;
        return false;
    }

    public bool HasWorkers()
    {
        foreach (var worker in presentEmployees)
            if (worker != null)
                return true;
        return false;
    }

    /// <summary>
    /// An assigned employee gets its own slot; anyone else gets the first empty presence slot.
    /// Cells are 0.4 wide and centred on the room: for size 3, slot 0 sits at x -0.4 and slot 2 at
    /// +0.4, both 0.18 below the room. When no slot is left the employee's own position is
    /// returned.
    /// </summary>
    public Vector3 TryGetEmployeeWorkplacePosition(Employee employee)
    {
        int cellIndex = 0;

        // check if worker is already there
        if (assignedEmployees.Contains(employee))
        {
            cellIndex = assignedEmployees.IndexOf(employee);
        }
        else
        {
            for (var i = 0; i < roomData.size; i++)
            {
                if (presentEmployees[i] == null)
                    break;
                cellIndex++;
            }
        }

        if (cellIndex < roomData.size)
        {
            return transform.position + Vector3.right * (-0.4f * roomData.size * 0.5f + 0.4f * cellIndex + 0.2f)
                   + Vector3.up * -0.180f;
        }
        else
        {
            Debug.LogWarning("Room is already busy, how did you managed to assign it");
            return employee.transform.position;
        }
    }

    /// <summary>
    /// True from a non-immediate Setup until OnRoomBuilt clears the progress view.
    /// </summary>
    public bool IsBuilding()
    {
        return buildingProgressView != null;
    }

    public RoomData GetRoomData() => roomData;

    /// <summary>
    /// Clears the current selection and always returns false.
    /// </summary>
    public bool TryRespond(ITouchable touchable)
    {
        SelectionManager.ResetCurrentSelection();
        return false;
    }

    public void OnDeselect()
    {
        // sprite renderer is null if we already destroyed the room, nothing to do here
        if (selection
            && selection.gameObject)
            selection.gameObject.SetActive(false);
    }

    public void OnSelect()
    {
        selection.gameObject.SetActive(true);

        // The action button appears only for a player-owned district that is not fighting: hiring
        // for employee rooms, buying trucks for garages, 0.22 above the room.
        if (district.authority == DistrictAuthority.Player && !district.fightingManager.IsFighting())
        {
            if (roomData is EmployeeRoomData)
            {
                RoomActionButton.Instance.SetButton(() => UIManager.Instance.ToggleWindow<HireWindow>().SetRoom(this),
                    "hire".Localize(),
                    transform.position + Vector3.up * 0.22f);
            }
            else if (roomData is GarageRoomData)
            {
                RoomActionButton.Instance.SetButton(() => UIManager.Instance.ToggleWindow<TruckShopWindow>().SetGarage(this),
                    "buy_truck".Localize(),
                    transform.position + Vector3.up * 0.22f);
            }
        }
    }

    /// <summary>
    /// When SelectionManager gets no response and the room is not under construction, a touch
    /// toggles this room's selection.
    /// </summary>
    public void ProcessTouch()
    {
        if (!SelectionManager.TryGetResponse(this))
        {
            if (!IsBuilding())
            {
                if (SelectionManager.GetCurrentSelection() != this)
                {
                    SelectionManager.RegisterSelection(this);
                }
                else
                    SelectionManager.ResetCurrentSelection();
            }
        }
    }

    /// <summary>... returns space for the next worker</summary>
    public bool HasSpace(Employee employee) => GetSpace(employee) != null;

    /// <summary>... returns space for the next worker</summary>
    public RoomCell GetSpace(Employee employee)
    {
        // No cell while building; otherwise the employee's assigned cell, or the first cell with
        // neither an assignment nor a present employee. Pre-assignments are not considered here.
        if (IsBuilding())
        {
            return null;
        }
        else
        {
            if (assignedEmployees.Contains(employee))
            {
                return cells[assignedEmployees.IndexOf(employee)];
            }
            else
            {
                for (int i = 0; i < cells.Count; i++)
                    if (!HasAssignedEmployee(i) && !HasEmployeePresent(i))
                        return cells[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Ignores the automatic delay, unlike HasNotPreassignedSpace, but requires an assignable room
    /// and a cell free of assignment, pre-assignment and presence.
    /// </summary>
    public bool CanBaPreassignedWithoutDelay()
    {
        for (int i = 0; i < cells.Count; i++)
        {
            if (roomData.isAssignable
                && !HasAssignedEmployee(i) 
                && !HasPreAssignedEmployee(i) 
                && !HasEmployeePresent(i))
            {
                return true;
            }
        }

        return false;
    }

    public bool HasNotPreassignedSpace()
    {
        for (int i = 0; i < cells.Count; i++)
        {
            // While the delay after a departure runs, this reports no space even if a cell is
            // free.
            if (!HasAssignedEmployee(i) && !HasPreAssignedEmployee(i) && !HasEmployeePresent(i) && !isAutomaticPreAssignmentDelayActive)
                return true;
        }

        return false;
    }
    

    public RoomCell GetRoomCell(int i) => cells[i];

    public virtual void DeleteRoom()
    {
        // A room under construction cannot be deleted; the call only plays a negative sound and
        // saves.
        if (IsBuilding())
        {
            AudioController.Play("Negative");
            PersistanceManager.Save();
            return;
        }
        AudioController.Play("Room delete", transform);

        foreach (var roomCell in cells)
        {
            // Cells were parented to the room in Setup; moving them out keeps Destroy(gameObject)
            // from destroying them, and each is turned back into an empty cell.
            roomCell.transform.parent = transform.parent; // temporary
            NavigationBar.Instance.UpdateCell(roomCell);
            CellFactory.UpgradeCell<EmptyRoomCell>(roomCell);
        }

        // release all assigned employees
        ClearAssignments();
        ClearPreAssignments();
        ClearPresence();

        // Refunds half the price with integer division, e.g. 25 gives 12.
        Profile.Instance.TryProcessTransaction(roomData.price / 2, false);
        district.basement.rooms.Remove(this);
        SelectionManager.ResetCurrentSelection();
        // Fires before Destroy so behaviours and the view can unhook and leave the basement; Unity
        // destroys the object at the end of the frame, so the save below still runs.
        onRoomRemove?.Invoke();
        Destroy(gameObject);
        PersistanceManager.Save();
    }

    public void Setup(RoomData data, District d, List<RoomCell> roomCells, bool immediate)
    {
        roomData = data;
        district = d;
        cells = roomCells;

        foreach (var roomCell in cells)
        {
            if (district.basement.IsInUpperFloor(roomCell.id))
                DecorBuilder.Instance.PlaceView("buildingDecor", roomCell.gameObject);

            roomCell.SetRoom(this);
        }

        // Box collider for selection
        var boxColliderSize = new Vector3(roomData.size * 0.4f, 0.4f, 0);
        gameObject.AddComponent<BoxCollider>().size = boxColliderSize;

        // Selection image
        selection = DecorBuilder.Instance.PlaceView("roomSelection", gameObject).GetComponent<Image>();
        // Collider size is in world units, 0.4 per cell; the image uses 100 per unit, so a size-3
        // room gets 120 by 40.
        selection.rectTransform.sizeDelta = boxColliderSize * 100f;

        // Setup room view
        var view = DecorBuilder.Instance.PlaceRoomView(roomData.viewName, gameObject).GetComponent<RoomViewController>();
        // The view subscribes to room events here, before OnRoomBuilt can raise build or unlock.
        view.Setup(this);

        // Set parent transform up for cells inside that
        for (int i = 0; i < roomData.size; i++)
        {
            // Only the first size cells are renamed and parented, so roomCells is expected to hold
            // at least size cells.
            cells[i].name = "roomCell" + i;
            cells[i].transform.parent = transform;
        }

        if (immediate)
        {
            OnRoomBuilt();
        }
        else
        {
            AudioController.Play("Start", transform);

            // Add building progress view
            buildingProgressView = DecorBuilder.Instance.PlaceView("buildingProgress", gameObject)
                .GetComponent<CellProgressView>();

            // The progress view receives OnRoomBuilt as a callback, so the room stays in the
            // building state until it runs.
            buildingProgressView.Setup(roomData.roomBuildTime, OnRoomBuilt, roomData.size, string.Empty);
        }

        EffectsManager.InstantiateDustFX(transform.position);
    }

    private void OnRoomBuilt()
    {
        AudioController.Play("Done", transform.position);
        buildingProgressView = null;

        // Fresh lists of size nulls give one slot per cell; any slots from before the build are
        // dropped.
        assignedEmployees = new List<Employee>();
        preAssignedEmployees = new List<Employee>();
        presentEmployees = new List<Employee>();
        for (int i = 0; i < roomData.size; i++)
        {
            assignedEmployees.Add(null);
            preAssignedEmployees.Add(null);
            presentEmployees.Add(null);
        }
        
        name = roomData.name;
        
        district.OnAuthorityChanged += OnAuthorityChanged;
        
        onRoomBuild?.Invoke();
        // Build fires before unlock, so behaviours have their data set when the unlock handlers
        // run.
        if (district.authority == DistrictAuthority.Player)
            onRoomUnlock?.Invoke();

        PersistanceManager.Save();
    }

    private void OnAuthorityChanged()
    {
        if (district.authority == DistrictAuthority.Player)
        {
            onRoomUnlock?.Invoke();
        }
        else
        {
            onRoomLock?.Invoke();
        }
    }
}
