/*
 * Keeps a static list of the player's employees, compares it with the slots that employee rooms
 * provide, and updates the free-employee button and capacity label every frame. Capacity is worked
 * out again on every read by walking all districts, so it follows changes in authority without a
 * cache. A daily time event pays each employee whose character can be found and then saves. Awake
 * creates the list and OnDisable clears it, so the static add and remove calls depend on an
 * instance having woken first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EmployeeManager : MonoBehaviour {

	public static EmployeeManager Instance;

	[SerializeField] private Text capacityLabel;
	[SerializeField] private Image capacityBack;
	[SerializeField] private Button freeEmployeeSelectionButton;
	[SerializeField] private Text freeEmployeeSelectionCounter;
    

	/// <summary>
	/// Static and shared by all callers; it stays null until Awake runs, so AddEmployee called
	/// before that throws.
	/// </summary>
	private static List<EmployeeData> employees;
    
	private static Action<CharacterData> cv;

	/// <summary>
	/// Only districts held by the player count. For example, rooms of 3 and 2 slots in one player
	/// district plus a 4-slot room in another give 9.
	/// </summary>
	private static int capacity {
		get {
			int outRes = 0;
			foreach (var district in City.GetDistricts()) {
				if (district.authority == DistrictAuthority.Player) {
					foreach (var employeeRoom in district.basement.GetRooms<EmployeeRoom>()) {
						outRes += (employeeRoom.GetRoom().GetRoomData() as EmployeeRoomData).employeeSlots;
					}
				}
			}

			return outRes;
		}
	}

	
	void Awake () {
		Instance = this;
		employees = new List<EmployeeData>();
	}

	private void Start() {
		TimeManager.RegisterDateTimeEvent(new DateTimeEvent(TimeSpan.FromDays(1), PaySallary, true));		
	}

	void Update () {
		var freeEmployeesCount = GetCurrentUnassignedEmployeeCount();
		freeEmployeeSelectionCounter.text = freeEmployeesCount.ToString();
		freeEmployeeSelectionButton.gameObject.SetActive(freeEmployeesCount > 0);

		UpdateCapacityLabels();
	}

	public void UpdateSlotLabels() {
        UpdateCapacityLabels();
    }

	private void OnDisable() {
		employees.Clear();
	}

	public void SelectCurrentlyUnassignedEmployee() {
		foreach (var employee in employees) {
			var character = employee.district.characterManager.GetCharacter(employee);
			// Skips the employee who is already selected, so a second press moves on from the
			// current pick instead of reselecting it; busy characters and those carrying
			// OffenderAI do not count as free.
			if (character!= null && character.GetComponent<Employee>() != SelectionManager.GetCurrentSelection() &&
			    character.GetComponent<Employee>() != null && !character.GetComponent<Employee>().IsBusy() && character.GetComponent<OffenderAI>() == null) {
				SelectEmployee(employee);
				break;
			}
		}
	}

	public static void SelectEmployee(EmployeeData employeeData) {
		SelectionManager.RegisterSelection(employeeData.district.characterManager.GetCharacter(employeeData).GetComponent<ISelectable>());
        CameraController.Instance.MoveToPosition(employeeData.district.characterManager.GetCharacter(employeeData).transform.position);
    }

	public int GetCurrentUnassignedEmployeeCount() {
		int outRes = 0;
		foreach (var employee in employees) {
			var character = employee.district.characterManager.GetCharacter(employee);
			// Uses the same filter as SelectCurrentlyUnassignedEmployee but without the
			// current-selection test, so the counter includes a selected free employee.
			if (character!= null && character.GetComponent<Employee>() != null && !character.GetComponent<Employee>().IsBusy() && character.GetComponent<OffenderAI>() == null) {
				outRes++;
			}
		}

		return outRes;
	}

	public static void AddEmployee(EmployeeData data) {
		employees.Add(data);
	}

	public static void RemoveEmployee(EmployeeData employee) {
		employees.Remove(employee);
	}

	public static void FireEmployee(EmployeeData employee) {
		var emp = employee.district.characterManager.GetCharacter(employee).GetComponent<Employee>();
		// Removal from the district and from this list waits until the character has left the
		// basement, so until then the employee still counts against capacity.
		emp.LeaveBasement(d => {
			d.district.characterManager.RemoveCharacter(d);
			RemoveEmployee(d as EmployeeData);
		});
	}

	public static List<EmployeeData> GetAllEmployees() {
		return employees;
	}

	public static int GetAvailableSlots() {
		// Queued spawns already count as taken: capacity 9, 6 hired and 2 queued leaves 1. The
		// result goes negative if rooms are lost while staff stays.
		return capacity - employees.Count - CharacterFactory.GetQueuedEmployeeSpawnCount(CharacterType.Employee);
	}

	public static int GetTotalSallary() {
		int outRes = 0;
		foreach (var employee in employees) {
			outRes += employee.salary;
		}

		return outRes;
	}
	
	public static EmployeeData GenerateEmployee(CharacterType charType) {
		return Settings.GetSettings<CharacterSettings>().GetRandomCharacterData<EmployeeDataContainer>().CloneRandomized() as EmployeeData;
	}

	#region REGION_PRIVATE

	private void UpdateCapacityLabels() {
		int occupiedSlots = employees.Count + CharacterFactory.GetQueuedEmployeeSpawnCount(CharacterType.Employee);
		// The red tint shows once the slots are full, and above capacity too.
		capacityBack.color = occupiedSlots >= capacity ? new Color(0.8f, 0f, 0.14f, 0.5f) : new Color(1f, 0.8f, 0.28f, 0.5f);
		// With 6 hired and 2 queued against 9 slots this reads "8 / 9".
		capacityLabel.text =  $"{occupiedSlots} / {capacity}";
	}

	private void PaySallary() {
		// Employees whose character lookup returns null are skipped and not paid; the single save
		// after the loop covers every payment made.
		for (int x = 0; x < employees.Count; x++) {
			var charObj = employees[x].district.characterManager.GetCharacter(employees[x]);
			if (charObj != null) {
				var employee = charObj.GetComponent<Employee>();
				employee.TryPaySalary();
			}
		}
		PersistanceManager.Save();
	}

	#endregion
}
