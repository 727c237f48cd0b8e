/*
 * Drives the whole app through the console player with script commands such as click, key, wait
 * and screen, then checks game state and screen text. The cases cover continuing a saved game,
 * rejecting a save of another version, the first-launch disclaimer, language and scale options,
 * camera navigation and dragging, the pause window path to quitting, music, and the restart
 * offered after an error. The tests inherit Game, whose NewGame, Continue and Run helpers set up
 * and step the scene.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary> The app shell through the console player: menus, saving and continuing, navigation, music, errors. </summary>
public class ShellTests : Game
{
	static string Buttons(string screen)
	{
		// The screen dump is line based, and when several lines start with "buttons: " the last
		// one is taken; Last throws if there is none.
		return screen.Split('\n').Last(line => line.StartsWith("buttons: "));
	}

	static string Assignments()
	{
		// Each employee of every district is written as its name id and the id of the space its
		// assignment gives it, or -1 when it has none. The list is sorted so that two dumps
		// compare equal whatever the district or list order.
		return string.Join(", ", City.GetDistricts().SelectMany(d => d.characterManager.GetCharacters<Employee>())
			.Select(e => e.GetEmployeeData().nameID + "@" + (e.HasAssignment() ? e.GetCurrentAssignment().GetSpace(e).id : -1)).OrderBy(s => s));
	}

	[Fact]
	public void AContinuedGameKeepsTheStaffAssignmentsTheTakenDistrictAndTheInspectionLevel()
	{
		// A hired employee is put to work on the free production place.
		NewGame();
		// The hire ends with a 20 second wait so the new hire can walk in and take the free
		// production place before the dump. Three entries with no -1 mean that everyone is
		// assigned.
		Run("wait 1", "touch employee_room_view(Clone)", "click RoomActionButton", "click hireButton", "click Close", "wait 20");
		var police = City.GetDistricts().First(d => d.authority == DistrictAuthority.Police);
		police.ChangeAuthority(DistrictAuthority.Player);
		int policeIndex = police.cityIndex;
		string assignments = Assignments();
		Assert.Equal(3, assignments.Split(',').Length);
		Assert.DoesNotContain("@-1", assignments);
		Assert.Equal(1, InspectionManager.Instance.inspectionManagerData.inspectionLevel);
		Run("key Escape");

		Continue();

		Assert.Equal(assignments, Assignments());
		Assert.Equal(DistrictAuthority.Player, City.GetDistrict(policeIndex).authority);
		Assert.Equal(1, InspectionManager.Instance.inspectionManagerData.inspectionLevel);
		Assert.Contains("copLevelLabel: 1", Run("screen"));
	}

	[Fact]
	public void ASaveOfAnotherVersionIsNotOfferedToContinue()
	{
		// The stored save version differs from ProjectInfo.Version by a suffix, so the menu must
		// treat the save as foreign and leave out continueGame.
		PlayerPrefs.SetString("Save", ProjectInfo.Version + ".old");
		Player.Start();

		Assert.DoesNotContain("continueGame", Buttons(Run("screen")));
	}

	[Fact]
	public void TheDisclaimerShowsOnTheFirstLaunchOnly()
	{
		Player.Start();
		Assert.Contains("disclaimerCaption: " + "disclaimer_caption".Localize(), Run("screen"));

		// The second start expects no disclaimer, so the first-launch mark has to outlive
		// EngineHost.Clear.
		EngineHost.Clear();
		Player.Start();
		Assert.DoesNotContain("disclaimerCaption", Run("screen"));
	}

	[Fact]
	public void TheOptionsLanguageSwitchChangesTheMoneyLabel()
	{
		NewGame();
		Run("key Escape", "click Options", "click NextLanguage", "click ApplyChanges");

		// After the switch to the next language, the money label must show that language's text
		// followed by the dollar sign.
		Assert.Contains("moneyView: Деньги: $", Run("screen"));
	}

	[Fact]
	public void TheX2ScaleOfTheMenuOptionsZoomsTheGameCamera()
	{
		Player.Start();
		// With x2scale, the expected orthographic size at 720 pixels high is 720 / 2 / 100 / 4 =
		// 0.9, checked to 3 decimals.
		Run("click Options", "click x2scale", "click ApplyChanges", "click newGame", "wait 1");

		// 720 pixels high, 100 pixels a unit, 4 screen pixels an art pixel.
		Assert.Equal(UnityEngine.Screen.height / 2f / 100 / 4, Camera.main.orthographicSize, 3);
	}

	[Fact]
	public void ADistrictCellOfTheNavigationBarAndTheQKeyMoveTheCameraBetweenDistricts()
	{
		NewGame();
		// Clicked again after panning away, the cell brings the camera back.
		Run("click DistrictCell(Clone) 4", "wait 2", "key RightArrow 3", "click DistrictCell(Clone) 4", "wait 2");
		Assert.Equal(City.GetDistrictView(3).transform.position.x, Camera.main.transform.position.x, 2);

		// Q moves the camera to the district view with the next lower index, here from 3 to 2.
		Run("key Q", "wait 1");
		Assert.Equal(City.GetDistrictView(2).transform.position.x, Camera.main.transform.position.x, 2);
	}

	[Fact]
	public void ADragPansTheCameraAndTouchesNothing()
	{
		NewGame();
		float x = Camera.main.transform.position.x;
		// The drag starts on the basement entrance cell, which a touch would select, so a null
		// selection shows that the drag only panned.
		Input.SetMousePosition(Camera.main.WorldToScreenPoint(Home.basement.GetEntranceCell().transform.position));
		Run("drag 100");
		Assert.NotEqual(x, Camera.main.transform.position.x);
		Assert.Null(SelectionManager.GetCurrentSelection());
	}

	[Fact]
	public void ThePauseWindowLeadsToTheMainMenuWithTheGameToContinueAndQuitsAfterTheFeedbackQuestion()
	{
		NewGame();
		Assert.Contains("[PauseWindow]", Run("wait 9", "key Escape", "screen"));
		// Leaving the pause window for the main menu keeps the running game, so continueGame is
		// offered.
		Assert.Contains("continueGame", Buttons(Run("click MainMenu", "screen")));

		Run("click continueGame", "wait 1", "key Escape", "click Quit");
		Assert.Contains("caption: " + "give_feedback".Localize(), Run("screen"));
		// On the feedback question, the second button goes on to quit, and quitRequested shows
		// that the application was asked to close.
		Run("click secondButton");
		Assert.True(Application.quitRequested);
	}

	[Fact]
	public void TheMenuPlaysItsThemeAndTheGameItsPlaylistAtTheSavedVolume()
	{
		// The volume is stored before start so that the game music is later found at that saved
		// 0.25.
		PlayerPrefs.SetFloat("music_volume", 0.25f);
		Player.Start();
		Assert.Equal("main_theme", AudioController.GetCurrentMusic().audioID);

		Run("click newGame", "wait 1");
		Assert.Equal("game_theme", AudioController.GetCurrentMusic().audioID);
		Assert.Equal(0.25f, AudioController.GetCategoryVolume("Music"));
	}

	[Fact]
	public void AnErrorOffersARestartThatReloadsTheGame()
	{
		NewGame();
		// The build counter must rise by exactly one after the restart, which shows the game scene
		// was built again and the window was not merely closed.
		int builds = Scenes.builds;

		// Logging an error is enough to raise the modal window, and its first button restarts the
		// game.
		Debug.LogError("test error");
		Assert.Contains("[ModalWindow]", Run("screen"));
		Run("click firstButton", "wait 1");

		Assert.Equal(builds + 1, Scenes.builds);
		Assert.Equal(GameUtilities.gameSceneName, SceneManager.GetActiveScene().name);
		Assert.DoesNotContain("[ModalWindow]", Run("screen"));
	}
}
