// The Unity player's part: runs the frame loop at a fixed frame time and turns typed commands, one a
// line, into mouse, keyboard and screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Torretix.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Player
{
	public const float FrameTime = 1f / 30f;

	public static void Main()
	{
		Start();
		string line;
		while ((line = Console.ReadLine()) != null && Run(line, Console.Out)) { }
	}

	/// <summary> Opens the main menu. </summary>
	public static void Start()
	{
		SceneManager.sceneBuilder = Scenes.Build;
		SceneManager.LoadScene(GameUtilities.mainMenuSceneName);
		Frame();
	}

	/// <summary> One frame; after a scene load one more, so the new scene has started. </summary>
	public static void Frame()
	{
		int builds = Scenes.builds;
		EngineHost.Frame(FrameTime);
		if (Scenes.builds != builds)
			EngineHost.Frame(FrameTime);
	}

	public static void Frames(float seconds)
	{
		for (int i = Mathf.Max(1, Mathf.RoundToInt(seconds / FrameTime)); i > 0 && !Application.quitRequested; i--)
			Frame();
	}

	/// <summary> Runs one command; false on quit (also when the game asked to quit). </summary>
	public static bool Run(string line, TextWriter output)
	{
		var words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
		string arg = words.Length > 1 ? words[1].Trim() : "";
		try
		{
			switch (words.Length > 0 ? words[0] : "")
			{
				case "": break;
				case "wait": Frames(float.Parse(arg, CultureInfo.InvariantCulture)); break;
				case "click": Click(arg, output); break;
				case "touch": Touch(arg, output); break;
				case "drag": Drag(arg); break;
				case "key": Key(arg); break;
				case "screen": Screen(output); break;
				case "list":
					foreach (var go in Active().Where(g => g.name.Contains(arg)))
						output.WriteLine(go.name + " " + go.transform.position);
					break;
				case "quit": return false;
				default: output.WriteLine("Unknown command: " + line); break;
			}
		}
		catch (Exception e) when (e is FormatException || e is ArgumentException)
		{
			output.WriteLine("Bad command: " + line);
		}
		return !Application.quitRequested;
	}

	static IEnumerable<GameObject> Active() { return EngineHost.objects.Where(g => g != null && g.activeInHierarchy); }

	/// <summary> The active object of that name that passes the filter, the open window's first; "NAME N" picks the N-th. </summary>
	static GameObject Find(string arg, Func<GameObject, bool> filter, TextWriter output)
	{
		var words = arg.Split(' ');
		int n = 1;
		string name = words.Length > 1 && int.TryParse(words[words.Length - 1], out n) ? string.Join(" ", words.Take(words.Length - 1)) : arg;
		var go = Active().Where(g => string.Equals(g.name, name, StringComparison.OrdinalIgnoreCase) && filter(g))
			.OrderBy(g => g.GetComponentInParent<Window>() == null).Skip(Math.Max(n, 1) - 1).FirstOrDefault();
		if (go == null)
			output.WriteLine("Not found: " + arg);
		return go;
	}

	/// <summary> Presses the active button or toggle of that name, with the pointer on the UI. </summary>
	static void Click(string arg, TextWriter output)
	{
		var go = Find(arg, g => g.GetComponent<Button>() != null || g.GetComponent<Toggle>() != null, output);
		if (go == null)
			return;
		EventSystem.current.pointerOverUI = true;
		try
		{
			if (go.GetComponent<Button>() != null)
				go.GetComponent<Button>().Press();
			else
				go.GetComponent<Toggle>().isOn = !go.GetComponent<Toggle>().isOn;
		}
		catch (Exception e)
		{
			// As Unity's event system does: the error is logged and the player goes on.
			Debug.LogException(e);
		}
		Frame();
		EventSystem.current.pointerOverUI = false;
	}

	/// <summary> Clicks the world object of that name through the game's own click handling: pointer over it, button down, up. </summary>
	static void Touch(string arg, TextWriter output)
	{
		var go = Find(arg, g => true, output);
		if (go == null)
			return;
		EventSystem.current.pointerOverUI = false;
		Input.SetMousePosition(Camera.main.WorldToScreenPoint(go.transform.position));
		Frame();
		Input.SetMouseButton(0, true);
		Frame();
		Input.SetMouseButton(0, false);
		Frame();
	}

	/// <summary> Drags from the pointer by DX,DY pixels over a few frames (button down, moves, up), as the camera is panned. </summary>
	static void Drag(string arg)
	{
		var words = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		var step = new Vector3(float.Parse(words[0], CultureInfo.InvariantCulture), words.Length > 1 ? float.Parse(words[1], CultureInfo.InvariantCulture) : 0, 0) / 5;
		Input.SetMouseButton(0, true);
		for (int i = 0; i < 5; i++)
		{
			Frame();
			Input.SetMousePosition(Input.mousePosition + step);
		}
		Frame();
		Input.SetMouseButton(0, false);
		Frame();
	}

	/// <summary> Holds a key (the arrows also as the camera's axes) for the given seconds. </summary>
	static void Key(string arg)
	{
		var words = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		var key = Enum.Parse<KeyCode>(words[0], true);
		// Unity's input settings: the arrows drive the axes, Q and E the district buttons.
		string axis = key == KeyCode.LeftArrow || key == KeyCode.RightArrow ? "Horizontal" : key == KeyCode.UpArrow || key == KeyCode.DownArrow ? "Vertical" : null;
		string button = key == KeyCode.Q ? "Left district" : key == KeyCode.E ? "Right district" : "";
		float sign = key == KeyCode.LeftArrow || key == KeyCode.DownArrow ? -1 : 1;
		Input.SetKey(key, true);
		Input.SetButton(button, true);
		if (axis != null) Input.SetAxis(axis, sign);
		Frames(words.Length > 1 ? float.Parse(words[1], CultureInfo.InvariantCulture) : FrameTime);
		Input.SetKey(key, false);
		Input.SetButton(button, false);
		if (axis != null) Input.SetAxis(axis, 0);
		Frame();
	}

	/// <summary> The open windows, the text of every active label, then the buttons to click. </summary>
	static void Screen(TextWriter output)
	{
		foreach (var window in Active().Select(g => g.GetComponent<Window>()).Where(w => w != null))
			output.WriteLine("[" + window.GetType().Name + "]");
		foreach (var text in Active().Select(g => g.GetComponent<Text>()).Where(t => t != null && !string.IsNullOrEmpty(t.text)))
			output.WriteLine(text.name + ": " + text.text);
		output.WriteLine("buttons: " + string.Join(", ", Active().Select(g => g.GetComponent<Selectable>()).Where(s => (s is Button || s is Toggle) && s.interactable).Select(s => s.name).Distinct()));
	}
}
