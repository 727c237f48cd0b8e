using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Настройки игры: ассеты из Resources/Settings, каждый тип загружается один раз.
/// </summary>
public static class Settings
{
	private const string settingsPath = "Settings/";
	private static Dictionary<Type, ScriptableObject> loaded = new Dictionary<Type, ScriptableObject>();

	/// <summary>
	/// The first asset of type T under Resources/Settings; the same object on every call.
	/// </summary>
	public static T GetSettings<T>() where T : ScriptableObject
	{
		ScriptableObject settings;
		if (!loaded.TryGetValue(typeof(T), out settings))
		{
			var assets = Resources.LoadAll<T>(settingsPath);
			if (assets.Length == 0)
			{
				Debug.LogError("No settings of type " + typeof(T).Name);
				return null;
			}
			settings = assets[0];
			loaded.Add(typeof(T), settings);
		}
		return (T)settings;
	}
}
