/*
 * Keeps a list of hire candidates and shows it in a management window. HireListData generates
 * candidates through EmployeeManager, then regrows the list one at a time on TimeManager updates
 * until it reaches the configured maximum. HireWindow sorts and draws that list, lets the player
 * pay to reroll it, and hires a candidate by queueing a character spawn. The spawn's callback sets
 * up, registers and places the new employee. SetRoom must be called before Hire, since both the
 * spawn district and the preferred room come from it.
 */
using UnityEngine;
using UnityEngine.UI;
using Torretix.UI;
using System.Collections.Generic;
using System;

[Serializable]
public class HireListData
{
	CharacterType employeeClass;
	public List<EmployeeData> hireList = null;
	private int maxHireListCount;
	private float waitTime;
	private float waitProgress;

	public HireListData (CharacterType eclass)
	{
		employeeClass = eclass;
		hireList = new List<EmployeeData>();
		// The maximum and the regrowth time are read from CharacterSettings once, here, and kept
		// for the object's life.
		maxHireListCount = Settings.GetSettings<CharacterSettings> ().maxHireListCount;
		waitTime = Settings.GetSettings<CharacterSettings> ().hireListRegenTime;
		RefillHireList();
		// This subscription is what drives the regrowth in Update.
		TimeManager.updateEvent += Update;
	}

	~HireListData()
	{
		TimeManager.updateEvent -= Update;
	}

	public bool IsHireListFilled()
	{
		// Update adds nothing once the count reaches the maximum.
		return hireList.Count >= maxHireListCount;
	}

	public void RefillHireList()
	{
		// Current candidates are discarded and replaced with exactly maxHireListCount new ones;
		// waitProgress is left as it was.
		hireList.Clear();
		for (int i = 0; i < maxHireListCount; i++) 
		{
			hireList.Add (EmployeeManager.GenerateEmployee(employeeClass));		
		}
	}

	public void Remove(EmployeeData data)
	{
		hireList.Remove(data);
	}

	public void Update()
	{
		if (!IsHireListFilled()) 
		{
			// With waitTime 1 and steps of 0.4, progress reaches 1.2 on the third update. One
			// candidate is added and progress drops to 0, so the 0.2 overshoot is lost.
			waitProgress += TimeManager.deltaTime;
			if (waitProgress >= waitTime) 
			{
				hireList.Add (EmployeeManager.GenerateEmployee(employeeClass));	
				waitProgress = 0;
			}
		}
	}

	public float GetTimeForNextAvailableEmployee()
	{
		// Remaining wait is scaled by day length: waitTime 1, progress 0.25 and a 600-second day
		// give 450.
		return (waitTime - waitProgress) * TimeManager.gameDayLengthInSeconds;
	}
}

public class HireWindow : BaseManagementWindow 
{
	/// <summary>
	/// Static, so every HireWindow shares the room set by the latest SetRoom call.
	/// </summary>
	public static Room selectedRoom;
	[HideInInspector]
	private HireListData currentHireList = null;
	[SerializeField]
	private HireWindowItemNext hireWindowItemNext = null;
	[SerializeField]
	private Button rerollButton = null;
	[SerializeField]
	private Text rerollButtonLabel = null;
	public Transform moneyMenuLabel = null;
	public Transform slotsMenuLabel = null;
	private int rerollPrice = 0;
	public District currentDistrict = null;
	[SerializeField]
	private Button priceButton = null;
	[SerializeField]
	private Button nameButton = null;
	[SerializeField]
	private Button hpButton = null;
	[SerializeField]
	private Button dmgButton = null;
	[SerializeField]
	private Button prodButton = null;
	[SerializeField]
	private Button sellButton = null;
	[SerializeField]
	private Button salaryButton = null;
	
	/// <summary>
	/// Maps each sort key to the value a candidate is ordered by; SortBy receives these together
	/// with the matching buttons.
	/// </summary>
	private Dictionary<string, Func<EmployeeData, object>> sortingDelegates = null;
	private Dictionary<string, Button> sortingButtons = null;

	protected override void Awake()
	{
		base.Awake ();
		
		// The constructor fills the list at once, so it is full before the window first opens.
		currentHireList = new HireListData(CharacterType.Employee);

		sortingDelegates = new Dictionary<string, Func<EmployeeData, object>>() 
		{
			{"price", x => x.hireValue},
			{"name", x => StoryGenerator.Instance.GetNameByID(x.nameID)},
			{"hp", x => x.health.currentValue},
			{"dmg", x => x.damage.currentValue},
			{"prod", x => x.productivity.currentValue},
			{"sell", x => x.sellability.currentValue},
			{"salary", x => x.salary},
			{"distr", x => x.district.name},
			{"status", x => x.tempStatus}
		};

		// Only seven of the nine sort keys have a button here; "distr" and "status" have none.
		sortingButtons = new Dictionary<string, Button>() 
		{
			{"price", priceButton},
			{"name", nameButton},
			{"hp", hpButton},
			{"dmg", dmgButton},
			{"prod", prodButton},
			{"sell", sellButton},
			{"salary", salaryButton}
		};
	}

	public void Sort(string sortTag)
	{
		// The sorted result replaces the list held by HireListData, so later regrowth appends
		// after the sorted order.
		currentHireList.hireList = SortBy<EmployeeData>(sortTag, currentHireList.hireList, sortingDelegates, sortingButtons);
		UpdateListView();
	}

	public void Hire(EmployeeData data)
	{
		// Inside the callback, currentDistrict and selectedRoom are read when it runs, so a
		// SetRoom in between changes where the hire goes.
		CharacterFactory.EnqueueSpawnRequest(currentDistrict, data.characterType, go => {
			currentDistrict.basement.GetEntranceCell().ToggleDoor();
			go.GetComponent<Character>().Setup(currentDistrict, data);
			Employee e = go.GetComponent<Employee>();
			EmployeeManager.AddEmployee(data);
			// During a fight the new character joins the defenders and gets no room.
			if (currentDistrict.fightingManager.IsFighting())
			{
				currentDistrict.fightingManager.AddDefender(e.GetComponent<Fighter>());
			}
			else
			{
				if (data.characterType == CharacterType.Employee)
				{
					// Employees go to the selected room if it accepts them at once, otherwise to
					// the nearest production room, then sell room, then training room. Other
					// character types get no assignment.
					if(selectedRoom.CanBaPreassignedWithoutDelay())
					{
						e.SetAssignment(selectedRoom);
						e.GoToLastAssignment();
					}
					else 
					{
						if(!e.AssignToNearestRoom<ProductionRoom>())
						{
							if(!e.AssignToNearestRoom<SellRoom>())
							{
								e.AssignToNearestRoom<TrainingRoom>();
							}
						}
					}
				}
			}
			// Saved once the hire is in the staff, with the price it was charged.
			PersistanceManager.Save();
		}, false);
		// Removes the candidate right away, before the queued spawn finishes.
		EmployeeManager.Instance.UpdateSlotLabels();
		currentHireList.Remove(data);
		UpdateListView();
	}

	public void SetRoom(Room room) 
	{
		selectedRoom = room;
		currentDistrict = room.district;
	}

	public override void Open ()
	{
		base.Open ();

		// The price is reread from settings on every open, so the label and the later transaction
		// use the current value.
		rerollPrice = Settings.GetSettings<CharacterSettings>().hireRerollCost;
		rerollButtonLabel.text = "reroll".Localize() + ": $" + rerollPrice;
		
		// Sorting by the last key also redraws the list.
		Sort (lastSort);
	}

	public void Reroll() 
	{
		// The cost is passed as a negative amount; on failure the candidates stay as they are and
		// only a sound plays.
		if (Profile.Instance.TryProcessTransaction(-rerollPrice, false)) 
		{
			currentHireList.RefillHireList();
			UpdateListView();
		}
		else 
		{
			AudioController.Play("Negative");
		}
	}

	public float GetTimeForNextAvailableEmployee()
	{
		return currentHireList.GetTimeForNextAvailableEmployee();
	}

	private List<EmployeeData> PrepareData() 
	{
		// Returns the live list held by HireListData.
		return currentHireList.hireList;
	}

	private void UpdateRerollButtonState() 
	{
		if (Profile.Instance.CanProcessTransaction(-rerollPrice)) 
		{
			rerollButton.interactable = true;
		}
		else 
		{
			rerollButton.interactable = false;
		}
	}

	public override void UpdateListView ()
	{
		base.UpdateListView ();
		
		foreach (EmployeeData data in currentHireList.hireList) 
		{
			container.CreateItem (data, itemPrefab);
		}

		// While the list is short, a placeholder item is appended after the candidates and set up
		// with this window.
		if (!currentHireList.IsHireListFilled()) 
		{
			HireWindowItemNext view = Instantiate(hireWindowItemNext);
			view.Setup(this, container);
			view.UpdateState();
			container.AddItem (view);
		}

		// The reroll button is refreshed on every redraw, so it follows the current balance.
		UpdateRerollButtonState();
	}
}
