/*
 * Starts and resumes games through the console player, checking the built city and the money
 * label.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayerTests : Game
{
	static string[] DistrictNames()
	{
		return City.GetDistricts().OrderBy(d => d.cityIndex).Select(d => d.name).ToArray();
	}

	[Fact]
	public void NewGameBuildsTheDistrictsAndBasementsAndShowsTheStartingMoney()
	{
		NewGame();

		Assert.Equal(Settings.GetSettings<CitySettings>().maxDistrictCount, City.GetDistricts().Count());
		Assert.All(City.GetDistricts(), d => Assert.NotNull(d.basement.GetEntranceCell()));
		Assert.Equal("moneyView: " + "money".Localize() + ": $" + Settings.GetSettings<GameSettings>().initialMoney, Label("moneyView"));
	}

	[Fact]
	public void ContinueAfterARestartBringsBackTheSavedDistrictsAndMoney()
	{
		// Digging out a cell costs money; pausing saves the game.
		NewGame();
		// Touches a ground cell clone and digs it, waits, then pauses with Escape, which saves to
		// PlayerPrefs.json in folder.
		Run("touch groundCell(Clone)", "click RoomActionButton", "wait 10", "key Escape");
		var names = DistrictNames();
		var money = Label("moneyView");
		Assert.DoesNotContain("$" + Settings.GetSettings<GameSettings>().initialMoney, money);

		// A restart reads the saves from the file again.
		EngineHost.Clear();
		string second = Directory.CreateDirectory(Path.Combine(folder, "second")).FullName;
		File.Copy(Path.Combine(folder, "PlayerPrefs.json"), Path.Combine(second, "PlayerPrefs.json"));
		PlayerPrefs.folder = second;
		Continue();

		Assert.Equal(names, DistrictNames());
		Assert.Equal(money, Label("moneyView"));
	}
}
