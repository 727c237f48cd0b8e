using UnityEngine;

/// <summary>
/// One square of a district's basement grid, 0.4 units wide and high. Its id is its index in
/// Basement.cells: row by row, row 0 being the upper floor.
/// </summary>
public class Cell : MonoBehaviour
{
	public District district;
	public int id;

	/// <summary>
	/// Linked cells in the order top, right, bottom, left, so (i + 2) % 4 is the opposite side. A
	/// missing link is null: walkable cells are linked up and down only between ladders.
	/// </summary>
	public Cell[] neighbours = new Cell[4];

	public Cell topNeighbour {
		get { return neighbours[0]; }
		set { neighbours[0] = value; }
	}

	public Cell rightNeighbour {
		get { return neighbours[1]; }
		set { neighbours[1] = value; }
	}

	public Cell bottomNeighbour {
		get { return neighbours[2]; }
		set { neighbours[2] = value; }
	}

	public Cell leftNeighbour {
		get { return neighbours[3]; }
		set { neighbours[3] = value; }
	}

	/// <summary>
	/// Called by CellFactory once district and id are set.
	/// </summary>
	public virtual void Init() {
	}

	/// <summary>
	/// Called whenever a neighbour link changes, so subclasses can refresh doors and views.
	/// </summary>
	public virtual void UpdateConnection() {
	}

	/// <summary>
	/// The point on the cell's floor where a character stands: 0.18 below the centre, as in Room.
	/// </summary>
	public Vector3 CharacterPosition() {
		return transform.position + Vector3.up * -0.18f;
	}

	/// <summary>
	/// A floor point up to 0.15 left or right of the middle, so it stays inside the cell.
	/// </summary>
	public Vector3 CharacterPositionXRandomized() {
		return CharacterPosition() + Vector3.right * Random.Range(-0.15f, 0.15f);
	}
}
