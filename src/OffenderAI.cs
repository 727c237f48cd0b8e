/*
 * Moves a character around its district one cell at a time, choosing a walkable neighbour visited
 * least often and choosing again on each TargetReachedEvent. Visit counts live in the district's
 * shared exploration map. With leaveOnEmptyBasement set, once the district has no Employee
 * characters, it walks to the basement entrance and is removed there.
 */
using UnityEngine;
using System.Collections.Generic;

public class OffenderAI : MonoBehaviour
{
	private Character character;
	private Cell prevPOI;
	private Cell POI;
	public bool leaveOnEmptyBasement;
	private bool isLeaving;

	void Awake()
	{
		character = GetComponent<Character>();
	}

	void OnEnable()
	{
		character.TargetReachedEvent += Search;
		// Searching once here starts movement before any target has been reached.
		Search();
	}

	void OnDisable()
	{
		character.TargetReachedEvent -= Search;
	}

	bool CheckBasement()
	{
		return character.GetCurrentDistrict().characterManager.GetCharacters<Employee>().Count == 0;
	}

	void Search()
	{
		if (!isLeaving)
		{
			if (leaveOnEmptyBasement && CheckBasement())
			{
				// Once set, later target events skip all searching during the exit walk.
				isLeaving = true;
				character.GoToBasementEntrance((CharacterData d) => {
					d.district.characterManager.RemoveCharacter(d);
				});
			}
			else
			{
				POI = GetClothestPOICell();
				// Off the basement's cells there is no spot to search from.
				if (POI != null)
				{
					character.TryMoveTo(POI.transform.position);
				}
			}
		}
	}

	private Cell GetClothestPOICell()
	{
		var cell = character.GetCurrentCell();
		if (cell != null)
		{
			character.GetCurrentDistrict().fightingManager.explorationMap[cell.id]++;
			var minVisits = character.GetCurrentDistrict().fightingManager.explorationMap[cell.id];
			List<Cell> cells = new List<Cell>();
			foreach (var n in cell.neighbours)
			{
				if (n is WalkableCell)
				{
					var visits = character.GetCurrentDistrict().fightingManager.explorationMap[n.id];
					if (prevPOI && n.id == prevPOI.id)
					{
						// Counting the cell just left as one extra visit makes backtracking lose
						// ties: with two unvisited neighbours, one being prevPOI, they score 1 and
						// 0, so the other wins.
						visits += 1;
					}
					if (visits < minVisits)
					{
						cells.Clear();
						cells.Add(n);
						minVisits = visits;
					}
					else if (visits == minVisits)
					{
						cells.Add(n);
					}
				}
			}

			if (cells.Count > 0)
			{
				prevPOI = cell;
				return cells[UnityEngine.Random.Range(0, cells.Count)];
			}
		}

		// The current cell is returned when no neighbour qualifies, null when there is none.
		return cell;
	}
}
