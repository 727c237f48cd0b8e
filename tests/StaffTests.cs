/*
 * Starts every case from a new game and acts through the same touches and button presses a player
 * makes. It then waits with RunUntil for the simulation to reach the expected state within a time
 * limit. Helpers find the one worker on the first production room, read text labels by child name,
 * open the hire window from the first employee room and build a room from the shop on a free pair
 * of upper-floor cells. Money, state machine states, room presence and EmployeeManager's employee
 * list are checked against settings values, so the tests follow changes in tuning.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Staff in the console player's new game: hiring in the employee room, sending a selected employee to a
/// room by touching it, training, tiring and resting, the staff table, firing, and moving staff to another
/// district by the transfer truck.
/// </summary>
public class StaffTests : Game
{
	public StaffTests()
	{
		// xUnit makes a new instance for each case, so every test runs on its own new game.
		NewGame();
	}

	static List<Employee> Staff(District district) { return district.characterManager.GetCharacters<Employee>(); }

	/// <summary>
	/// Single throws unless exactly one home employee is assigned to the first production room, so
	/// the tests that use it depend on the new game staffing that room with one worker.
	/// </summary>
	static Employee Producer() { return Staff(Home).Single(e => e.GetCurrentAssignment() == Home.basement.GetRooms<ProductionRoom>()[0].GetRoom()); }

	static string Name(Employee employee) { return StoryGenerator.Instance.GetNameByID(employee.GetEmployeeData().nameID); }

	static string Label(Component parent, string name)
	{
		// First throws if no Text child has that name. The name matched is the UI object's name,
		// not its shown text.
		return parent.GetComponentsInChildren<Text>().First(t => t.name == name).text;
	}

	/// <summary> An employee is touched at the middle of its body, above the room it stands in. </summary>
	static void Touch(Employee employee) { Touch(employee.transform.position + Vector3.up * 0.15f); }

	/// <summary> A room or cell is touched at its upper edge, above the heads of those walking through it. </summary>
	static void TouchTop(Component roomOrCell) { Touch(roomOrCell.transform.position + Vector3.up * 0.18f); }

	static HireWindowItem[] OpenHireWindow()
	{
		// The returned items are read live after the window opens, so calling this again after a
		// hire shows the current list length.
		TouchTop(Home.basement.GetRooms<EmployeeRoom>()[0]);
		Run("click RoomActionButton");
		return UIManager.Instance.GetWindow<HireWindow>().GetComponentsInChildren<HireWindowItem>();
	}

	static void Hire(HireWindowItem candidate)
	{
		candidate.GetComponentsInChildren<Button>().Single(b => b.name == "hireButton").Press();
		// One frame lets the press take effect before money or staff are read.
		Player.Frame();
	}

	/// <summary> Buys the room of that data in the shop on the first two free cells of the upper floor and waits until it is built. </summary>
	static Room Build<T>() where T : RoomData
	{
		var basement = Home.basement;
		// The room needs two neighbouring empty cells: the chosen one on the upper floor and its
		// right neighbour. First throws if no such pair remains.
		var cell = basement.cells.OfType<EmptyRoomCell>().First(c => basement.IsInUpperFloor(c.id) && c.rightNeighbour is EmptyRoomCell);
		TouchTop(cell);
		Run("click RoomActionButton");
		UIManager.Instance.GetWindow<RoomShopWindow>().GetComponentsInChildren<RoomShopItem>().First(i => i.GetRoomData() is T).GetComponent<Button>().Press();
		Run("click placeButton");
		// The placed room is taken as the last one in the basement list, and the test then allows
		// up to 30 seconds for its building to finish.
		var room = basement.rooms.Last();
		Assert.True(RunUntil(() => !room.IsBuilding(), 30));
		return room;
	}

	[Fact]
	public void AClickOnARoomReachesItThroughTheFightTriggerOfACharacterInFront()
	{
		var room = Home.basement.GetRooms<EmployeeRoom>()[0].GetRoom();
		// Its body is off, its fight trigger stands in front of the room's middle.
		Home.characterManager.GetCharacters<Citizen>()[0].transform.position = room.transform.position - Vector3.up * 0.1f;

		Touch(room.transform.position);

		Assert.Same(room, SelectionManager.GetCurrentSelection());
	}

	[Fact]
	public void AHireIsChargedItsPriceComesInAtTheEntranceTakesTheFreeWorkplaceAndANewCandidateComesADayLater()
	{
		var candidates = OpenHireWindow();
		var candidate = candidates[0];
		string name = Label(candidate, "employeeName");
		// The shown price is parsed after the leading dollar sign is stripped, so "$150" gives
		// 150, and the money must drop by that amount.
		int money = Money(), price = int.Parse(Label(candidate, "hirePrice").TrimStart('$'));

		Hire(candidate);

		Assert.Equal(money - price, Money());
		Assert.True(RunUntil(() => Staff(Home).Any(e => Name(e) == name), 10));
		var hire = Staff(Home).Single(e => Name(e) == name);
		// A new hire appears at the entrance cell's character position, within 1 unit along x.
		Assert.Equal(Home.basement.GetEntranceCell().CharacterPosition().x, hire.transform.position.x, 1);
		Assert.Contains(hire.GetEmployeeData(), EmployeeManager.GetAllEmployees());
		var production = Home.basement.GetRooms<ProductionRoom>()[0].GetRoom();
		Assert.True(RunUntil(() => hire.GetComponent<CharacterStateMachine>().GetCurrentState() == CharacterState.Working, 20));
		Assert.Same(production, hire.GetCurrentAssignment());

		// The list stays one short, with a row that counts down to the next candidate, for hireListRegenTime days.
		Run("click Close", "wait 1");
		// Right after a hire the list is one shorter. After hireListRegenTime game days, turned
		// into seconds with the day length, the full count comes back.
		Assert.Equal(candidates.Length - 1, OpenHireWindow().Length);
		Assert.Contains("nextAvailable: " + "next_available".Localize(), Run("screen"));
		Run("click Close", "wait " + Settings.GetSettings<CharacterSettings>().hireListRegenTime * TimeManager.gameDayLengthInSeconds);
		Assert.Equal(candidates.Length, OpenHireWindow().Length);
	}

	[Fact]
	public void AHireBeyondTheEmployeeRoomsSlotsIsRefusedAndNotCharged()
	{
		OpenHireWindow();
		var window = UIManager.Instance.GetWindow<HireWindow>();
		// Hires until no slot is left, then waits so that the hired staff exist before the counts
		// are taken.
		while (EmployeeManager.GetAvailableSlots() > 0)
			Hire(window.GetComponentsInChildren<HireWindowItem>()[0]);
		Run("wait 10");
		int money = Money(), staff = EmployeeManager.GetAllEmployees().Count;

		// One more hire must change neither the money nor, after another wait, the staff count.
		Hire(window.GetComponentsInChildren<HireWindowItem>()[0]);

		Assert.Equal(money, Money());
		Run("wait 10");
		Assert.Equal(staff, EmployeeManager.GetAllEmployees().Count);
	}

	[Fact]
	public void ARerollIsChargedAndDrawsNewCandidates()
	{
		var before = OpenHireWindow().Select(c => Label(c, "employeeName")).ToList();
		int money = Money();

		Run("click rerollButton");

		// The reroll costs exactly hireRerollCost, and the new name list must differ from the old
		// one in content or in order.
		Assert.Equal(money - Settings.GetSettings<CharacterSettings>().hireRerollCost, Money());
		Assert.NotEqual(before, UIManager.Instance.GetWindow<HireWindow>().GetComponentsInChildren<HireWindowItem>().Select(c => Label(c, "employeeName")));
	}

	[Fact]
	public void ASelectedEmployeeSentToTheTrainingRoomTrainsThereAndGainsTheTrainingExperience()
	{
		var gym = Build<TrainingRoomData>();
		var worker = Producer();
		var data = worker.GetEmployeeData();
		// The expected gain is the damage reward of the "training" experience entry, and First
		// throws if that entry has no damage reward.
		var reward = Settings.GetSettings<CharacterSettings>().GetExpReward("training").rewards.First(r => r.targetCharacteristic == "damage").reward;

		// Touching the worker selects it, and touching the built room next sends the selected
		// worker there.
		Touch(worker);
		Assert.Same(worker, SelectionManager.GetCurrentSelection());
		TouchTop(gym);

		Assert.True(RunUntil(() => worker.GetComponent<CharacterStateMachine>().GetCurrentState() == CharacterState.Training, 10));
		Assert.Same(gym, worker.GetCurrentAssignment());
		Assert.Equal(CharacterStatus.TRAINING, CharacterHelper.GetCharacterStatus(worker));
		float days = ((TrainingRoomData)gym.GetRoomData()).trainingTime;
		// The limit is the room's training time in game days, turned into seconds, plus one, so
		// one training cycle must finish; the damage experience then equals exactly one reward.
		Assert.True(RunUntil(() => data.damage.experience > 0, days * TimeManager.gameDayLengthInSeconds + 1));
		Assert.Equal(reward, data.damage.experience);
	}

	[Fact]
	public void ATiredWorkerRestsInTheRestRoomUntilRestedThenGoesBackToWork()
	{
		var rest = Build<RestRoomData>();
		var worker = Producer();
		var production = worker.GetCurrentAssignment();
		var state = worker.GetComponent<CharacterStateMachine>();

		// Stamina is set to half the low level so that the worker is clearly below the threshold
		// for resting.
		worker.GetEmployeeData().stamina = Settings.GetSettings<CharacterSettings>().lowStaminaLevel / 2;

		Assert.True(RunUntil(() => state.GetCurrentState() == CharacterState.Relaxing && rest.GetPresentEmployees().Contains(worker), 60));
		// Resting keeps the production room as the assignment, which is where the worker returns
		// afterwards.
		Assert.Same(production, worker.GetCurrentAssignment());
		// The room's rest speed is a game day's, whatever the frame rate.
		float stamina = worker.GetEmployeeData().stamina;
		Run("wait 1");
		// restSpeed is per game day, so one second adds restSpeed / gameDayLengthInSeconds. For
		// example, 1 per day over a 60 second day adds about 0.0167, and the check is to 3
		// decimals.
		Assert.Equal(((RestRoomData)rest.GetRoomData()).restSpeed / TimeManager.gameDayLengthInSeconds, worker.GetEmployeeData().stamina - stamina, 3);
		// The limit is a day's seconds divided by restSpeed, enough to regain a whole unit of
		// stamina, plus 10 seconds for the walk back.
		Assert.True(RunUntil(() => state.GetCurrentState() == CharacterState.Working, TimeManager.gameDayLengthInSeconds / ((RestRoomData)rest.GetRoomData()).restSpeed + 10));
		Assert.Contains(worker, production.GetPresentEmployees());
		Assert.True(worker.GetEmployeeData().stamina > 0.9f);
	}

	[Fact]
	public void AnInjuredWorkerSentToTheHealRoomHealsThereAtItsDailyRate()
	{
		var heal = Build<HealRoomData>();
		var worker = Producer();
		var fighter = worker.GetComponent<Fighter>();
		// Health is lowered to 10 so there is room to heal.
		fighter.Health = 10;

		Touch(worker);
		TouchTop(heal);

		Assert.True(RunUntil(() => heal.GetPresentEmployees().Contains(worker), 10));
		float health = fighter.Health;
		Run("wait 1");
		// healSpeed is per game day, so the health gained over one second is compared with its
		// per-second share to 1 decimal.
		Assert.Equal(((HealRoomData)heal.GetRoomData()).healSpeed / TimeManager.gameDayLengthInSeconds, fighter.Health - health, 1);
	}

	[Fact]
	public void AWorkerSentToTheEntranceAgainOnTheWayGoesOutOnce()
	{
		var worker = Producer();
		var character = worker.GetComponent<Character>();
		int arrivals = 0;

		// Two exits are requested, one through the employee and one through the character, and
		// both callbacks count into the same variable, so exactly one arrival proves a single trip
		// out.
		worker.LeaveBasement(d => arrivals++);
		character.GoToBasementEntrance(d => arrivals++);

		Assert.True(RunUntil(() => arrivals > 0, 20));
		// The extra second gives a second callback time to fire if one were coming.
		Run("wait 1");
		Assert.Equal(1, arrivals);
		Assert.True(character.IsOutdoor);
	}

	[Fact]
	public void TheStaffTableListsTheStaffSortsByAHeaderAndSelectsTheChosenOne()
	{
		Run("click ShowStaffManagement");
		var window = UIManager.Instance.GetWindow<StaffManagementWindow>();
		// Rows are read again on each call, so after the sort the delegate returns the new order.
		Func<string[]> rows = () => window.GetComponentsInChildren<StaffMangementInfoItem>().Select(r => Label(r, "charName")).ToArray();
		// The table is expected to open with the names in ascending order, and clicking the name
		// header reverses that order.
		var names = EmployeeManager.GetAllEmployees().Select(d => StoryGenerator.Instance.GetNameByID(d.nameID)).OrderBy(n => n).ToArray();
		Assert.Equal(names, rows());

		Run("click nameButton");
		Assert.Equal(names.Reverse(), rows());

		// In the reversed table the first select button belongs to the last name in ascending
		// order, so the window closes and that employee becomes the selection.
		Run("click selectButton");
		Assert.False(UIManager.Instance.IsWindowOpen(window));
		Assert.Equal(names.Last(), Name((Employee)SelectionManager.GetCurrentSelection()));
	}

	[Fact]
	public void AFiredEmployeeWalksOutAndLeavesTheStaff()
	{
		var worker = Producer();
		var data = worker.GetEmployeeData();

		Touch(worker);
		Run("click fireButton");

		Assert.Null(SelectionManager.GetCurrentSelection());
		Assert.True(worker.IsLeavingBasement());
		// A destroyed Unity object compares equal to null, so this waits until the worker's object
		// is gone.
		Assert.True(RunUntil(() => worker == null, 20));
		Assert.DoesNotContain(data, EmployeeManager.GetAllEmployees());
		Assert.Null(Home.characterManager.GetCharacter(data));
	}

	[Fact]
	public void StaffMovedToAnotherOfThePlayersDistrictsArriveThereByTruckAndAreSavedThere()
	{
		var home = Home;
		var worker = Producer();
		var target = City.GetDistricts().First(d => d != home);
		// The target must belong to the player for its view to offer the move.
		target.ChangeAuthority(DistrictAuthority.Player);
		var data = worker.GetEmployeeData();
		string name = Name(worker);

		// The target view's MoveHereClicked button opens the move window, where the worker's row
		// is found by name and selected before actionButton sends the truck.
		City.GetDistrictView(target).GetComponentsInChildren<Button>().Single(b => b.name == "MoveHereClicked").Press();
		Player.Frame();
		var row = UIManager.Instance.GetWindow<MoveCharactersWindow>().GetComponentsInChildren<MoveCharactersWindowItem>().Single(r => Label(r, "charName") == name);
		row.GetComponentsInChildren<Button>().Single(b => b.name == "Select").Press();
		Run("click actionButton");

		// The 60 second limit covers the truck trip. Afterwards only the target's manager holds
		// the employee, its data points at the target, and it stays in EmployeeManager's full
		// list.
		Assert.True(RunUntil(() => target.characterManager.GetCharacter(data) != null, 60));
		Assert.Null(home.characterManager.GetCharacter(data));
		Assert.Same(target, data.district);
		Assert.Contains(data, EmployeeManager.GetAllEmployees());
		Assert.Equal(target.basement.GetEntranceCell().CharacterPosition().x, target.characterManager.GetCharacter(data).transform.position.x, 1);

		// The arrival is saved: the continued game has the employee in the target district.
		Continue();
		// After the reload the district is looked up again by its city index, because the old
		// district object belongs to the previous scene.
		Assert.Contains(City.GetDistrict(target.cityIndex).characterManager.GetCharacters<Employee>(), e => Name(e) == name);
	}
}
