/*
 * Tests police pressure and district takeovers on a new game. Cars are forced out by filling
 * InspectionManager's cooldown and calling SendCopCar, raids are detected by the dialog window's
 * bracketed type name in the screen text, and cars are counted among the engine's live objects.
 * Takeovers press a district view's attack button, select all staff and confirm, then run until
 * the district's authority changes. Junkie data fields are overwritten to force deaths or fights
 * at once.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The police and force through the console player's game: police cars and raids sent by
/// InspectionManager, the raid dialog (bribe or fight), and districts taken by staff sent from the
/// attack window.
/// </summary>
public class PoliceTests : Game
{
	/// <summary> As a junkie dying in the district does, once the cooldown has run out. </summary>
	static void SendCopCar(District target)
	{
		var data = InspectionManager.Instance.inspectionManagerData;
		// Sets the cooldown progress to its full wait time so that this SendCopCar is not held
		// back.
		data.waitProgress = data.waitTime;
		InspectionManager.Instance.SendCopCar(target);
	}

	/// <summary> The police car drives up; when nobody answers the door, the raid dialog opens by itself. </summary>
	static void RaidAt(District target)
	{
		SendCopCar(target);
		// Up to 120 seconds are allowed for the dialog to appear in the screen text.
		Assert.True(RunUntil(() => Run("screen").Contains("[BasementEncounterDialogWindow]"), 120));
	}

	static int PoliceCars()
	{
		// Counts live objects whose TruckView holds a police truck; the null checks skip destroyed
		// objects and views without a truck.
		return EngineHost.objects.Count(g => g != null && g.GetComponent<TruckView>() != null
			&& g.GetComponent<TruckView>().GetTruck() != null && g.GetComponent<TruckView>().GetTruck().truckType == TruckType.POLICE);
	}

	[Fact]
	public void ABribeSendsTheRaidAwayAndTimeRunsAgain()
	{
		// NewGame returns the home district, which the raid targets.
		RaidAt(NewGame());
		Assert.True(TimeManager.IsTimeFrozen());
		// The bribe is the number after the label's dollar sign, so "bribe: $300" gives 300.
		int bribe = int.Parse(Label("bribeLabel").Split('$')[1]);
		int money = Money();

		var screen = Run("click OnBribe", "screen");

		Assert.DoesNotContain("[BasementEncounterDialogWindow]", screen);
		Assert.Equal(money - bribe, Money());
		Assert.False(TimeManager.IsTimeFrozen());
	}

	[Fact]
	public void ABribeThePlayerCannotPayLeavesTheDialogOpen()
	{
		NewGame();
		// Leaves the player with 10 money, which the test treats as too little for the bribe.
		Profile.Instance.TryProcessTransaction(10 - Money());
		RaidAt(Home);
		int money = Money();

		var screen = Run("click OnBribe", "screen");

		// The bribe button is disabled, so the click does nothing: the dialog stays open and the
		// money is unchanged.
		Assert.False(UIManager.Instance.GetWindow<BasementEncounterDialogWindow>().GetComponentsInChildren<Button>(true).Single(b => b.name == "bribeButton").interactable);
		Assert.Contains("[BasementEncounterDialogWindow]", screen);
		Assert.Equal(money, Money());
	}

	[Fact]
	public void ThePoliceCarWaitsOutItsCooldownSoDeathsInQuickSuccessionSendOneCar()
	{
		NewGame();

		// Before the cooldown has run out SendCopCar sends nothing. Once the cooldown is filled
		// one car leaves, and a second call straight afterwards adds none.
		InspectionManager.Instance.SendCopCar(Home);
		Assert.Equal(0, PoliceCars());
		SendCopCar(Home);
		InspectionManager.Instance.SendCopCar(Home);
		Assert.Equal(1, PoliceCars());
	}

	[Fact]
	public void ANewGameShowsLevelZeroAndTheDebugKeysShowTheCurrentLevelsFiguresAndTakeAScreenshot()
	{
		NewGame();
		Assert.Equal("copLevelLabel: 0", Label("copLevelLabel"));
		InspectionManager.Instance.inspectionManagerData.inspectionLevel = 3;

		Run("key I");

		Assert.Equal("inspectionLevel: 3", Label("inspectionLevel"));
		// The bribe amount is the label's second space-separated word and must fall between 1000
		// and 1400 at level 3.
		Assert.InRange(int.Parse(Label("bribeAmount").Split(' ')[1]), 1000, 1400);
		Run("key H", "click SaveCameraToPNG");
		// Every PNG file begins with the bytes 137, 80, 78, 71, so this shows a PNG was written
		// into the test folder.
		Assert.Equal(new byte[] { 137, 80, 78, 71 }, File.ReadAllBytes(Path.Combine(folder, "screenshot.png")).Take(4));
	}

	[Fact]
	public void WithEveryPoliceDistrictTakenAJunkiesDeathSendsNoCarAndRaisesNoError()
	{
		var home = NewGame();
		// ToList fixes the list first, because each capture changes the authority that the Where
		// clause filters on.
		foreach (var police in City.GetDistricts().Where(d => d.authority == DistrictAuthority.Police).ToList())
		{
			City.GetDistrictView(police).GetComponentsInChildren<Button>().Single(b => b.name == "OnAttackClicked").Press();
			// The wait lets the attack window open; SelectAll picks every employee and
			// AttackClicked sends them.
			Run("wait 1", "click SelectAll", "click AttackClicked");
			Assert.True(RunUntil(() => police.authority == DistrictAuthority.Player, 120));
		}
		var data = InspectionManager.Instance.inspectionManagerData;
		data.waitProgress = data.waitTime;
		// The junkies queue at once, never turn angry and die of the wait.
		var junkies = home.characterManager.GetCharacters<Junkie>();
		foreach (var junkie in junkies.Select(j => j.GetJunkieData()))
		{
			// Zero waits and zero aggression make the junkies queue and never turn angry, and an
			// injurySpeed of 1000 lets the wait kill them quickly.
			junkie.maxTimeBetweenDoses = junkie.maxWaitTime = junkie.agressionChance = 0;
			junkie.injurySpeed = 1000;
		}
		int count = junkies.Count;

		Assert.True(RunUntil(() => home.characterManager.GetCharacters<Junkie>().Count < count, 60));
		Run("wait 1");

		Assert.Equal(0, PoliceCars());
		// With no police district left, the death sends no car and the cooldown stays full.
		Assert.True(data.waitProgress >= data.waitTime);
		Assert.DoesNotContain("[ModalWindow]", Run("screen"));
	}

	/// <summary> A junkie of the new game turns angry at once and is fought; gives the one of the staff who fights it. </summary>
	static Fighter FightAnAngryJunkie(District home, float junkieHealth)
	{
		// Waits for a junkie, then zeroes its waits and makes aggression certain so that it turns
		// angry at once.
		Assert.True(RunUntil(() => home.characterManager.GetCharacters<Junkie>().Count > 0, 60));
		var junkie = home.characterManager.GetCharacters<Junkie>()[0].GetJunkieData();
		junkie.maxTimeBetweenDoses = junkie.maxWaitTime = 0;
		junkie.agressionChance = 1;
		junkie.currentHealth = junkieHealth;
		var staff = home.characterManager.GetCharacters<Employee>().Select(e => e.GetComponent<Fighter>()).ToList();
		Assert.True(RunUntil(() => staff.Any(f => f.HasOpponent()), 60));
		// Single throws if more than one employee is fighting.
		return staff.Single(f => f.HasOpponent());
	}

	[Fact]
	public void TheWinnerOverAnAngryJunkieDoesNotPairWithItsCorpseAndGoesBackToWork()
	{
		var home = NewGame();
		// It falls to the first kick.
		var winner = FightAnAngryJunkie(home, 1);
		var junkie = home.characterManager.GetCharacters<Junkie>()[0].GetJunkieData();

		// It falls right beside the winner.
		home.characterManager.GetCharacters<Junkie>()[0].transform.position = winner.transform.position;

		Assert.True(RunUntil(() => junkie.currentHealth <= 0, 30));
		Run("wait 1");

		Assert.False(winner.HasOpponent());
		Assert.NotEqual(CharacterState.Fighting, winner.GetComponent<CharacterStateMachine>().GetCurrentState());
	}

	[Fact]
	public void AFighterKilledByADirectHitLetsItsOpponentGo()
	{
		var home = NewGame();
		var winner = FightAnAngryJunkie(home, 1000);
		var junkie = home.characterManager.GetCharacters<Junkie>()[0].GetComponent<Fighter>();

		// A hit for the junkie's full health kills it in one blow while it is still paired.
		junkie.Hit(junkie.Health);
		Run("wait 1");

		Assert.False(winner.HasOpponent());
		Assert.NotEqual(CharacterState.Fighting, winner.GetComponent<CharacterStateMachine>().GetCurrentState());
		Assert.Equal(CharacterState.Dead, junkie.GetComponent<CharacterStateMachine>().GetCurrentState());
	}

	[Fact]
	public void FightingARaidWithNoStaffHandsTheLastDistrictToThePoliceAndTheGameIsLost()
	{
		var home = NewGame();
		foreach (var employee in home.characterManager.GetCharacters<Employee>())
			EmployeeManager.FireEmployee(employee.GetEmployeeData());
		// The raid starts only after every fired employee has left.
		Assert.True(RunUntil(() => home.characterManager.GetCharacters<Employee>().Count == 0, 120));
		RaidAt(home);

		// Fighting with no staff loses the district to the police, which removes its sell room and
		// ends the game.
		Run("click OnFight");
		Assert.True(RunUntil(() => home.authority == DistrictAuthority.Police, 120));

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
			// Each seed fixes Random so the city is generated the same way, and the loop stops at
			// the first seed whose new game has a neutral district with a room.
			UnityEngine.Random.InitState(seed);
			NewGame();
			if (City.GetDistricts().Any(d => d.authority == DistrictAuthority.Neutral && d.basement.rooms.Count > 0))
				break;
		}
		var market = City.GetDistricts().First(d => d.authority == DistrictAuthority.Neutral && d.basement.rooms.Count > 0);
		var marketCell = NavigationBar.Instance.GetComponentsInChildren<DistrictCell>().Single(c => c.indexInNavBar == market.cityIndex);
		Assert.Empty(market.basement.GetRooms<SellRoom>());
		// The market's first navigation bar square must not be magenta while it is neutral and
		// must be magenta once it is taken.
		Assert.NotEqual(Color.magenta, marketCell.cells[0].color);

		// The police district last: the staff walk out, drive there and meet nobody.
		foreach (var target in City.GetDistricts().Where(d => d.authority != DistrictAuthority.Player).OrderBy(d => d.authority == DistrictAuthority.Police).ToList())
		{
			City.GetDistrictView(target).GetComponentsInChildren<Button>().Single(b => b.name == "OnAttackClicked").Press();
			Run("wait 1", "click SelectAll", "click AttackClicked");
			Assert.True(RunUntil(() => target.authority == DistrictAuthority.Player, 120));
		}

		Assert.Single(market.basement.GetRooms<SellRoom>());
		Assert.Equal(Color.magenta, marketCell.cells[0].color);
		// Taking every district leaves inspection level 1 and shows the win screen rather than the
		// game-over screen.
		Assert.Equal(1, InspectionManager.Instance.inspectionManagerData.inspectionLevel);
		Assert.True(GameWinScreen.instance.view.activeSelf);
		Assert.False(GameOverScreen.instance.view.activeSelf);
	}
}
