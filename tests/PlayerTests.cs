using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class PlayerTests : IDisposable
{
	readonly string folder = Path.Combine(Path.GetTempPath(), "player-tests-" + Guid.NewGuid());

	public PlayerTests()
	{
		PlayerPrefs.folder = Path.Combine(folder, "first");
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

	static string MoneyLabel()
	{
		return Run("screen").Split('\n').Single(line => line.StartsWith("moneyView: "));
	}

	static string[] DistrictNames()
	{
		return City.GetDistricts().OrderBy(d => d.cityIndex).Select(d => d.name).ToArray();
	}

	[Fact]
	public void NewGameBuildsTheDistrictsAndBasementsAndShowsTheStartingMoney()
	{
		Run("click newGame", "wait 1");

		Assert.Equal(Settings.GetSettings<CitySettings>().maxDistrictCount, City.GetDistricts().Count());
		Assert.All(City.GetDistricts(), d => Assert.NotNull(d.basement.GetEntranceCell()));
		Assert.Equal("moneyView: " + "money".Localize() + ": $" + Settings.GetSettings<GameSettings>().initialMoney, MoneyLabel().TrimEnd());
	}

	[Fact]
	public void ContinueAfterARestartBringsBackTheSavedDistrictsAndMoney()
	{
		// Digging out a cell costs money; pausing saves the game.
		Run("click newGame", "wait 1", "touch groundCell(Clone)", "click RoomActionButton", "wait 10", "key Escape");
		var names = DistrictNames();
		var money = MoneyLabel();
		Assert.DoesNotContain("$" + Settings.GetSettings<GameSettings>().initialMoney, money);

		// A restart reads the saves from the file again.
		EngineHost.Clear();
		Directory.CreateDirectory(Path.Combine(folder, "second"));
		File.Copy(Path.Combine(folder, "first", "PlayerPrefs.json"), Path.Combine(folder, "second", "PlayerPrefs.json"));
		PlayerPrefs.folder = Path.Combine(folder, "second");
		Player.Start();
		Run("click continueGame", "wait 1");

		Assert.Equal(names, DistrictNames());
		Assert.Equal(money, MoneyLabel());
	}

	[Fact]
	public void EscapeOpensThePauseWindow()
	{
		Run("click newGame", "wait 1");

		Assert.Contains("[PauseWindow]", Run("key Escape", "screen"));
	}
}
