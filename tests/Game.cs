using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Base of the tests that play the game through the console player: each test saves into a folder of
/// its own, and afterwards the scene, the selection, the clock and the language are put back.
/// </summary>
public abstract class Game : IDisposable
{
	protected readonly string folder = Directory.CreateTempSubdirectory().FullName;
	readonly string oldFolder = PlayerPrefs.folder;

	protected Game()
	{
		PlayerPrefs.folder = folder;
		Application.persistentDataPath = folder;
		// The same city and the same citizens' walks on every run.
		UnityEngine.Random.InitState(0);
	}

	public void Dispose()
	{
		TimeManager.UnfreezeTime();
		SelectionManager.ResetCurrentSelection();
		PersistanceManager.isLoadingFromSave = false;
		EngineHost.Clear();
		SceneManager.sceneBuilder = null;
		Application.quitRequested = false;
		LocalizationManager.Instance.SetLocale(LocalizationManager.Instance.GetSupportedLanguages()[0]);
		PlayerPrefs.folder = oldFolder;
		Application.persistentDataPath = null;
		Directory.Delete(folder, true);
	}

	/// <summary> Types the commands into the player; gives what it printed. </summary>
	protected static string Run(params string[] commands)
	{
		var output = new StringWriter();
		foreach (var command in commands)
			Player.Run(command, output);
		return output.ToString();
	}

	/// <summary> Opens the main menu and starts a new game; gives the player's district. </summary>
	protected static District NewGame()
	{
		Player.Start();
		Run("click newGame", "wait 1");
		return Home;
	}

	/// <summary> Restarts the player and continues the saved game. </summary>
	protected static void Continue()
	{
		EngineHost.Clear();
		Player.Start();
		Run("click continueGame", "wait 1");
	}

	/// <summary> The player's only district. </summary>
	protected static District Home { get { return City.GetDistricts().Single(d => d.authority == DistrictAuthority.Player); } }

	/// <summary> The line of the screen that the label of that name shows. </summary>
	protected static string Label(string name)
	{
		return Run("screen").Split('\n').Single(line => line.StartsWith(name + ": ")).TrimEnd();
	}

	/// <summary> The money shown in the money label. </summary>
	protected static int Money()
	{
		var label = EngineHost.objects.First(g => g != null && g.name == "moneyView").GetComponent<Text>().text;
		return int.Parse(label.Substring(label.IndexOf('$') + 1));
	}

	/// <summary> Runs frames until the condition holds, for at most the given seconds; asks it once a frame. </summary>
	protected static bool RunUntil(Func<bool> condition, float seconds)
	{
		for (float t = 0; t < seconds; t += Player.FrameTime)
		{
			if (condition())
				return true;
			Player.Frame();
		}
		return condition();
	}

	/// <summary> Clicks the world at that point as the player's touch command does. </summary>
	protected static void Touch(Vector3 point)
	{
		EventSystem.current.pointerOverUI = false;
		Input.SetMousePosition(Camera.main.WorldToScreenPoint(point));
		Player.Frame();
		Input.SetMouseButton(0, true);
		Player.Frame();
		Input.SetMouseButton(0, false);
		Player.Frame();
	}
}
