using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// A district's grid of cells and the rooms built on them. Cells are kept in id order, row by row,
/// GetHorizontalSize() cells to a row; row 0 is the upper floor at street level and each further
/// row lies one cell lower.
/// </summary>
public class Basement
{
	/// <summary>
	/// Width and height of a cell in world units, as DecorBuilder and Room lay them out.
	/// </summary>
	const float cellSize = 0.4f;

	public List<Cell> cells = new List<Cell>();
	/// <summary>
	/// Every room of the basement, locked or not. Room.DeleteRoom removes its own entry.
	/// </summary>
	public List<Room> rooms = new List<Room>();

	/// <summary>
	/// Read from the cells on each call, so collectors made by CellFactory.UpgradeCell count too.
	/// </summary>
	public List<CollectorCell> collectors {
		get {
			List<CollectorCell> result = new List<CollectorCell>();
			foreach (Cell cell in cells) {
				if (cell is CollectorCell) result.Add(cell as CollectorCell);
			}
			return result;
		}
	}

	District district;
	/// <summary>
	/// Room behaviours of unlocked rooms, added and removed by RoomBehaviour.
	/// </summary>
	List<RoomBehaviour> roomBehaviours = new List<RoomBehaviour>();
	/// <summary>
	/// World position of cell 0, the upper left one.
	/// </summary>
	Vector3 origin;
	bool immediateMode;

	public Basement(District district) {
		this.district = district;
	}

	/// <summary>
	/// Builds cells, rooms and staff from the district's layout (the start settings, or the save
	/// while loading). Cells and rooms appear finished, without build time. The upper floor is
	/// centred on the basement object, its floor on the object's height.
	/// </summary>
	public void InitBasement() {
		immediateMode = true;
		BasementLayoutData layout = district.layoutData;
		int width = GetHorizontalSize();
		origin = City.GetDistrictView(district).GetBasement().transform.position + new Vector3(-(width - 1) * cellSize / 2f, cellSize / 2f, 0f);

		cells = new List<Cell>();
		MethodInfo createCell = typeof(CellFactory).GetMethod("CreateCell");
		for (int i = 0; i < layout.cellData.Count; i++) {
			Vector3 pos = origin + new Vector3(i % width * cellSize, -(i / width) * cellSize, 0f);
			cells.Add(createCell.MakeGenericMethod(layout.cellData[i]).Invoke(null, new object[] { district, i, pos }) as Cell);
		}

		for (int i = 0; i < cells.Count; i++) {
			if (i % width > 0) {
				cells[i].leftNeighbour = cells[i - 1];
				cells[i - 1].rightNeighbour = cells[i];
			}
			if (i >= width && IsVerticalLink(cells[i - width], cells[i])) {
				cells[i].topNeighbour = cells[i - width];
				cells[i - width].bottomNeighbour = cells[i];
			}
		}

		// A ladder leads to the ladder above it; the top one of a shaft leads down.
		foreach (Cell cell in cells) {
			LadderCell ladder = cell as LadderCell;
			if (ladder == null) continue;
			if (ladder.topNeighbour is LadderCell) {
				ladder.SetTarget(ladder.topNeighbour.id);
			} else if (ladder.bottomNeighbour is LadderCell) {
				ladder.SetTarget(ladder.bottomNeighbour.id);
			}
		}

		rooms = new List<Room>();
		foreach (KeyValuePair<int, RoomData> room in layout.roomData) {
			List<RoomCell> roomCells = new List<RoomCell>();
			for (int i = 0; i < room.Value.size; i++) {
				roomCells.Add(cells[room.Key + i] as RoomCell);
			}
			CreateRoom(room.Value, roomCells, true);
		}

		// Doors are placed once the rooms are set, so none is put between two cells of a room.
		foreach (Cell cell in cells) {
			cell.UpdateConnection();
		}

		BasementCharacterData characters = district.characterData;
		for (int i = 0; i < characters.charData.Count; i++) {
			CharacterData data = characters.charData[i];
			Character character = CharacterFactory.SpawnImmediateInPoint(district, data.characterType, GetEntranceCell().CharacterPosition()).GetComponent<Character>();
			character.Setup(district, data);
			Employee employee = character.GetComponent<Employee>();
			if (employee != null) {
				EmployeeManager.AddEmployee(data as EmployeeData);
				// The saved assignment is the id of the room cell the employee works in.
				if (characters.charAssignments[i] != -1) {
					employee.InitializeToRoom((cells[characters.charAssignments[i]] as RoomCell).GetRoom());
				} else {
					employee.InitializeToCell(GetEntranceCell());
				}
			}
		}
		immediateMode = false;
	}

	/// <summary>
	/// Walkable cells are linked up and down only between ladders, and collectors not at all, as
	/// digging leaves them.
	/// </summary>
	static bool IsVerticalLink(Cell upper, Cell lower) {
		if (upper is CollectorCell || lower is CollectorCell) return false;
		return !(upper is WalkableCell && lower is WalkableCell) || (upper is LadderCell && lower is LadderCell);
	}

	/// <summary>
	/// The same shape InitBasement reads: cell types by id and room data by the room's first cell.
	/// </summary>
	public BasementLayoutData GetCurrentBasementLayoutData() {
		BasementLayoutData data = new BasementLayoutData();
		foreach (Cell cell in cells) {
			data.cellData.Add(cell.GetType());
		}
		foreach (Room room in rooms) {
			data.roomData.Add(room.GetRoomCell(0).id, room.GetRoomData());
		}
		return data;
	}

	/// <summary>
	/// True only while InitBasement builds, so cells and rooms skip their build time.
	/// </summary>
	public bool IsImmediateModeActive() {
		return immediateMode;
	}

	public int GetHorizontalSize() {
		return district.districtSettings.horizontalSize;
	}

	public int GetVerticalSize() {
		return cells.Count / GetHorizontalSize();
	}

	public bool IsInUpperFloor(int cellId) {
		return cellId < GetHorizontalSize();
	}

	public Cell GetFirstCell() {
		return cells[0];
	}

	public EntranceCell GetEntranceCell() {
		foreach (Cell cell in cells) {
			if (cell is EntranceCell) return cell as EntranceCell;
		}
		return null;
	}

	/// <summary>
	/// Looks at every room, locked or not, so a truck can park at a garage of any district.
	/// </summary>
	public GarageRoom GetGarageRoom() {
		foreach (Room room in rooms) {
			if (room.GetComponent<GarageRoom>() != null) return room.GetComponent<GarageRoom>();
		}
		return null;
	}

	/// <summary>
	/// The cell whose square holds the point, or null outside the grid. A point on a floor line, like
	/// the street at the upper floor's feet, is in the cell above it.
	/// </summary>
	public Cell FindCellByPosition(Vector3 pos) {
		int width = GetHorizontalSize();
		int column = Mathf.FloorToInt((pos.x - origin.x) / cellSize + 0.5f);
		int row = Mathf.CeilToInt((origin.y - cellSize / 2f - pos.y) / cellSize);
		if (column < 0 || column >= width || row < 0 || row * width + column >= cells.Count) {
			return null;
		}
		return cells[row * width + column];
	}

	/// <summary>
	/// Shortest walk from start to target: sideways into walkable cells, up and down between
	/// ladders. Gives the CharacterPosition of each cell on the way, start and target included, or
	/// null when the target can't be reached.
	/// </summary>
	public List<Vector3> GetPath(Cell start, Cell target) {
		if (start == null || target == null) return null;

		Dictionary<Cell, Cell> cameFrom = new Dictionary<Cell, Cell>();
		Queue<Cell> open = new Queue<Cell>();
		cameFrom[start] = null;
		open.Enqueue(start);
		while (open.Count > 0) {
			Cell cell = open.Dequeue();
			if (cell == target) {
				List<Vector3> path = new List<Vector3>();
				for (Cell step = target; step != null; step = cameFrom[step]) {
					path.Insert(0, step.CharacterPosition());
				}
				return path;
			}
			foreach (Cell next in new Cell[] { cell.leftNeighbour, cell.rightNeighbour }) {
				if (next is WalkableCell && !cameFrom.ContainsKey(next)) {
					cameFrom[next] = cell;
					open.Enqueue(next);
				}
			}
			if (cell is LadderCell) {
				foreach (Cell next in new Cell[] { cell.topNeighbour, cell.bottomNeighbour }) {
					if (next is LadderCell && !cameFrom.ContainsKey(next)) {
						cameFrom[next] = cell;
						open.Enqueue(next);
					}
				}
			}
		}
		return null;
	}

	/// <summary>
	/// The behaviours of type T of the unlocked rooms (rooms of a district that the player holds).
	/// </summary>
	public List<T> GetRooms<T>() where T : RoomBehaviour {
		List<T> result = new List<T>();
		foreach (RoomBehaviour room in roomBehaviours) {
			if (room is T) result.Add(room as T);
		}
		return result;
	}

	public int GetRoomCount<T>() where T : RoomBehaviour {
		return GetRooms<T>().Count;
	}

	public void AddRoom(RoomBehaviour room) {
		if (!roomBehaviours.Contains(room)) roomBehaviours.Add(room);
	}

	public void RemoveRoom(RoomBehaviour room) {
		roomBehaviours.Remove(room);
	}

	/// <summary>
	/// The built room with a T behaviour and a slot that nobody holds or is heading to, fewest
	/// steps away from the cell. Null when none is reachable.
	/// </summary>
	public Room GetClosestRoomOfType<T>(Cell from, Employee employee) where T : Component {
		List<Room> candidates = new List<Room>();
		foreach (Room room in rooms) {
			if (room.GetComponent<T>() != null && room.HasNotPreassignedSpace()) candidates.Add(room);
		}
		return FindNearestRoom(from, employee, candidates);
	}

	/// <summary>
	/// The nearest unlocked storage room with space for count items of the type, where the
	/// employee can stand.
	/// </summary>
	public Room FindNearestDropStorageRoom(Employee employee, StoragableType type, int count) {
		List<Room> candidates = new List<Room>();
		foreach (StorageRoom storageRoom in GetRooms<StorageRoom>()) {
			if (storageRoom.CanStoreItem(type, count)) candidates.Add(storageRoom.GetRoom());
		}
		return FindNearestRoom(employee.GetComponent<Character>().GetCurrentCell(), employee, candidates);
	}

	/// <summary>
	/// The nearest unlocked storage room holding goods to take, where the employee can stand.
	/// </summary>
	public Room FindNearestPickUpStorageRoom(Employee employee) {
		List<Room> candidates = new List<Room>();
		foreach (StorageRoom storageRoom in GetRooms<StorageRoom>()) {
			if (storageRoom.GetStorageData().storage.GetTotalCount() > 0) candidates.Add(storageRoom.GetRoom());
		}
		return FindNearestRoom(employee.GetComponent<Character>().GetCurrentCell(), employee, candidates);
	}

	/// <summary>
	/// The candidate fewest steps away from the cell. A room with no space for the employee, as one
	/// being built, gives no path and is passed over.
	/// </summary>
	Room FindNearestRoom(Cell from, Employee employee, List<Room> candidates) {
		Room nearest = null;
		int nearestDistance = int.MaxValue;
		foreach (Room room in candidates) {
			List<Vector3> path = GetPath(from, room.GetSpace(employee));
			if (path != null && path.Count < nearestDistance) {
				nearest = room;
				nearestDistance = path.Count;
			}
		}
		return nearest;
	}

	/// <summary>
	/// Places a room of data.size cells from the chosen cell rightwards, if each of them is a
	/// finished empty room cell. The room starts building; the caller pays.
	/// </summary>
	public bool TryPlaceRoom(EmptyRoomCell cell, RoomData data) {
		List<EmptyRoomCell> freeCells = GetFreeCells(cell, data.size);
		if (freeCells == null) return false;

		List<RoomCell> roomCells = new List<RoomCell>();
		foreach (EmptyRoomCell freeCell in freeCells) {
			roomCells.Add(CellFactory.UpgradeCell<RoomCell>(freeCell));
		}
		// Each room gets its own copy, so upgrades don't reach the shop's data.
		CreateRoom(data.Clone(), roomCells, false);
		foreach (RoomCell roomCell in roomCells) {
			NavigationBar.Instance.UpdateCell(roomCell);
		}
		return true;
	}

	/// <summary>
	/// The size cells from cell rightwards in its row, or null if one of them is not a finished
	/// empty room cell.
	/// </summary>
	List<EmptyRoomCell> GetFreeCells(EmptyRoomCell cell, int size) {
		List<EmptyRoomCell> freeCells = new List<EmptyRoomCell>();
		Cell next = cell;
		for (int i = 0; i < size; i++) {
			EmptyRoomCell emptyCell = next as EmptyRoomCell;
			if (emptyCell == null || emptyCell.IsHollowing()) return null;
			freeCells.Add(emptyCell);
			next = emptyCell.rightNeighbour;
		}
		return freeCells;
	}

	/// <summary>
	/// Shows the selection frame of every cell where a room of this size fits.
	/// </summary>
	public void HighlightFreeRooms(int size) {
		foreach (Cell cell in cells) {
			if (cell is EmptyRoomCell && GetFreeCells(cell as EmptyRoomCell, size) != null) {
				foreach (UnityEngine.UI.Image selection in cell.gameObject.GetComponentsInChildren<UnityEngine.UI.Image>(true)) {
					selection.gameObject.SetActive(true);
				}
			}
		}
	}

	public void DehighlightFreeRooms() {
		foreach (Cell cell in cells) {
			if (cell is EmptyRoomCell) (cell as EmptyRoomCell).OnDeselect();
		}
	}

	/// <summary>
	/// The room stands in the middle of its cells.
	/// </summary>
	Room CreateRoom(RoomData data, List<RoomCell> roomCells, bool immediate) {
		Vector3 pos = (roomCells[0].transform.position + roomCells[roomCells.Count - 1].transform.position) * 0.5f;
		Room room = CellFactory.CreateRoom(district, pos, data, roomCells, immediate);
		rooms.Add(room);
		return room;
	}
}
