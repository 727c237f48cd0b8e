/*
 * Builds cell and room components on new GameObjects parented under a district's basement view,
 * and swaps an existing cell for a cell of another type in place. UpgradeCell creates the
 * replacement through CreateCell and hands it the old cell's neighbours. It replaces the entry at
 * the same index of the basement's cell list and refreshes connections so door views are rebuilt.
 * Upgrading to a ladder can chain, because it may also upgrade the top neighbour.
 */
using UnityEngine;

public class CellFactory : MonoBehaviour {

    public static CellFactory instance;

    public void Awake() {
        instance = this;
    }

    /// <summary>
    /// Init runs last, after district and id are set, because the Init overrides read both, for
    /// example IsInUpperFloor(id).
    /// </summary>
    public static T CreateCell<T>(District district, int id, Vector3 pos) where T : Cell {
        GameObject cellGameObject = new GameObject();

        T cell = cellGameObject.AddComponent<T>();
        cell.name = typeof(T).ToString();

        cell.transform.position = pos;
        cell.transform.parent = City.GetDistrictView(district).GetBasement().transform;
        cell.district = district;
        cell.id = id;
        cell.Init();

        return cell;
    }

    public static Room CreateRoom(District district, Vector3 pos, RoomData roomData, System.Collections.Generic.List<RoomCell> cells, bool immediate) {
        GameObject cellGameObject = new GameObject();

        Room room = cellGameObject.AddComponent<Room>();
        roomData.SetupComponents(room);

        room.transform.position = pos;
        room.transform.parent = City.GetDistrictView(district).GetBasement().transform;

        room.Setup(roomData, district, cells, immediate);

        return room;
    }

    public static T UpgradeCell<T>(Cell cell) where T : Cell {
        Basement basement = cell.district.basement;
        T newCell = CreateCell<T>(cell.district, cell.id, cell.transform.position);
        // Takes over the old cell's neighbours, then points each adjacent cell's facing link back
        // at the new cell.
        newCell.neighbours = cell.neighbours;
        if (newCell.leftNeighbour) newCell.leftNeighbour.rightNeighbour = newCell;
        if (newCell.rightNeighbour) newCell.rightNeighbour.leftNeighbour = newCell;
        if (newCell.topNeighbour) newCell.topNeighbour.bottomNeighbour = newCell;
        if (newCell.bottomNeighbour) newCell.bottomNeighbour.topNeighbour = newCell;

        // RemoveAt and Insert use the same index, since newCell.id equals cell.id, so list
        // positions keep matching ids.
        basement.cells.RemoveAt(cell.id);
        Destroy(cell.gameObject);
        basement.cells.Insert(newCell.id, newCell);

        if (newCell is LadderCell) {
            // If the ladder below already targets this cell, this ladder targets it back.
            // Otherwise the target is this id minus the row width (id 12 with width 5 gives 7),
            // and a top neighbour that is not a ladder is upgraded too, which recurses.
            if (newCell.bottomNeighbour is LadderCell && (newCell.bottomNeighbour as LadderCell).GetTarget() == newCell.id) {
                (newCell as LadderCell).SetTarget(newCell.bottomNeighbour.id);
            } else {
                (newCell as LadderCell).SetTarget(newCell.id - basement.GetHorizontalSize());

                if (newCell.topNeighbour != null && ! (newCell.topNeighbour is LadderCell) ) {
                    UpgradeCell<LadderCell>(newCell.topNeighbour);
                }
            }
        }

        // Neighbours are refreshed before the new cell so doors on both sides of each edge are
        // rebuilt.
        foreach (Cell neighbour in newCell.neighbours) {
            if (!neighbour) continue;
            neighbour.UpdateConnection();
        }
        newCell.UpdateConnection();

        return newCell;
    }

}
