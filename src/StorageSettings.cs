/*
 * Finds a storage view configuration by asset name among those in Resources, logging an error and
 * returning null when none matches.
 */
using UnityEngine.UI;
using UnityEngine;
using DG.Tweening;

public class StorageSettings
{
	private static string settingsPath = "Settings/StorageSettings/";

	public static StorageViewConfiguration GetConfig(string storageConfigName)
	{
		foreach (var data in Resources.LoadAll<StorageViewConfiguration>(settingsPath))
		{
			if (data.name == storageConfigName)
				return data;
		}

		Debug.LogError("No such truck, check settings " + storageConfigName);
		return null;
	}
}
