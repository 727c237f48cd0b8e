using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The police and force through the console player's game: police cars and raids sent by
/// InspectionManager, the raid dialog (bribe or fight), and districts taken by staff sent from the
/// attack window.
/// </summary>
public class PoliceTests : IDisposable
{
	readonly string folder = Path.Combine(Path.GetTempPath(), "police-tests-" + Guid.NewGuid());

	public PoliceTests()
	{
		PlayerPrefs.folder = folder;
		Player.Start();
	}

	public void Dispose()
	{
		EngineHost.Clear();
		SceneManager.sceneBuilder = null;
		PlayerPrefs.folder = null;
		Directory.Delete(folder, true);
	}

	static string Run(params string[] commands)
	{
		var output = new StringWriter();
		foreach (var command in commands)
			Player.Run(command, output);
		return output.ToString();
	}

	/// <summary> Runs the game a second at a time until the condition holds. </summary>
	static void WaitUntil(Func<bool> done, int seconds = 120)
	{
		for (int i = 0; i < seconds && !done(); i++)
			Player.Frames(1);
		Assert.True(done());
	}

	static District Home()
	{
		return City.GetDistricts().Single(d => d.authority == DistrictAuthority.Player);
	}

	static int Money()
	{
		return int.Parse(Run("screen").Split('\n').Single(line => line.StartsWith("moneyView: ")).Split('$')[1]);
	}

	/// <summary> As a junkie dying in the district does, once the cooldown has run out. </summary>
	static void SendCopCar(District target)
	{
		var data = InspectionManager.Instance.inspectionManagerData;
		data.waitProgress = data.waitTime;
		InspectionManager.Instance.SendCopCar(target);
	}

	/// <summary> The police car drives up; when nobody answers the door, the raid dialog opens by itself. </summary>
	static void RaidAt(District target)
	{
		SendCopCar(target);
		WaitUntil(() => Run("screen").Contains("[BasementEncounterDialogWindow]"));
	}

	static int PoliceCars()
	{
		return EngineHost.objects.Count(g => g != null && g.GetComponent<TruckView>() != null
			&& g.GetComponent<TruckView>().GetTruck() != null && g.GetComponent<TruckView>().GetTruck().truckType == TruckType.POLICE);
	}

	[Fact]
	public void ABribeSendsTheRaidAwayAndTimeRunsAgain()
	{
		Run("click newGame", "wait 1");
		RaidAt(Home());
		Assert.True(TimeManager.IsTimeFrozen());
		int bribe = int.Parse(Run("screen").Split('\n').Single(line => line.StartsWith("bribeLabel: ")).Split('$')[1]);
		int money = Money();

		var screen = Run("click OnBribe", "screen");

		Assert.DoesNotContain("[BasementEncounterDialogWindow]", screen);
		Assert.Equal(money - bribe, Money());
		Assert.False(TimeManager.IsTimeFrozen());
	}

	[Fact]
	public void ABribeThePlayerCannotPayLeavesTheDialogOpen()
	{
		Run("click newGame", "wait 1");
		Profile.Instance.TryProcessTransaction(10 - Money());
		RaidAt(Home());
		int money = Money();

		var screen = Run("click OnBribe", "screen");

		Assert.False(UIManager.Instance.GetWindow<BasementEncounterDialogWindow>().GetComponentsInChildren<Button>(true).Single(b => b.name == "bribeButton").interactable);
		Assert.Contains("[BasementEncounterDialogWindow]", screen);
		Assert.Equal(money, Money());
	}

	[Fact]
	public void ThePoliceCarWaitsOutItsCooldownSoDeathsInQuickSuccessionSendOneCar()
	{
		Run("click newGame", "wait 1");

		InspectionManager.Instance.SendCopCar(Home());
		Assert.Equal(0, PoliceCars());
		SendCopCar(Home());
		InspectionManager.Instance.SendCopCar(Home());
		Assert.Equal(1, PoliceCars());
	}

	[Fact]
	public void FightingARaidWithNoStaffHandsTheLastDistrictToThePoliceAndTheGameIsLost()
	{
		Run("click newGame", "wait 1");
		var home = Home();
		foreach (var employee in home.characterManager.GetCharacters<Employee>())
			EmployeeManager.FireEmployee(employee.GetEmployeeData());
		WaitUntil(() => home.characterManager.GetCharacters<Employee>().Count == 0);
		RaidAt(home);

		Run("click OnFight");
		WaitUntil(() => home.authority == DistrictAuthority.Police);

		Assert.Empty(home.basement.GetRooms<SellRoom>());
		Assert.True(GameOverScreen.instance.view.activeSelf);
		Assert.True(TimeManager.IsTimeFrozen());
	}

	[Fact]
	public void StaffSentAgainstEveryOtherDistrictTakeItUnlockItsRoomsAndWinTheGame()
	{
		// A new city until one of its neutral districts has a room (the market's shop).
		for (int seed = 0; ; seed++)
		{
			UnityEngine.Random.InitState(seed);
			Run("click newGame", "wait 1");
			if (City.GetDistricts().Any(d => d.authority == DistrictAuthority.Neutral && d.basement.rooms.Count > 0))
				break;
			Run("key Escape", "click MainMenu", "wait 1");
		}
		var market = City.GetDistricts().First(d => d.authority == DistrictAuthority.Neutral && d.basement.rooms.Count > 0);
		var marketCell = NavigationBar.Instance.GetComponentsInChildren<DistrictCell>().Single(c => c.indexInNavBar == market.cityIndex);
		Assert.Empty(market.basement.GetRooms<SellRoom>());
		Assert.NotEqual(Color.magenta, marketCell.cells[0].color);

		// The police district last: the staff walk out, drive there and meet nobody.
		foreach (var target in City.GetDistricts().Where(d => d.authority != DistrictAuthority.Player).OrderBy(d => d.authority == DistrictAuthority.Police).ToList())
		{
			City.GetDistrictView(target).GetComponentsInChildren<Button>().Single(b => b.name == "OnAttackClicked").Press();
			Run("wait 1", "click SelectAll", "click AttackClicked");
			WaitUntil(() => target.authority == DistrictAuthority.Player);
		}

		Assert.Single(market.basement.GetRooms<SellRoom>());
		Assert.Equal(Color.magenta, marketCell.cells[0].color);
		Assert.Equal(1, InspectionManager.Instance.inspectionManagerData.inspectionLevel);
		Assert.True(GameWinScreen.instance.view.activeSelf);
	}
}
