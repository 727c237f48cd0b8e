using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Текст по ключу на текущем языке. Таблица строк лежит в Resources/Localization, выбранный язык
/// хранится в PlayerPrefs; без выбора — первый язык таблицы.
/// </summary>
public class LocalizationManager
{
	private const string tablePath = "Localization/";
	private const string localePrefsKey = "locale";

	private static LocalizationManager instance;

	public static LocalizationManager Instance
	{
		get
		{
			if (instance == null)
				instance = new LocalizationManager();
			return instance;
		}
	}

	private LocalizationTable table;
	private int currentLanguage;
	private Dictionary<string, string> currentTexts = new Dictionary<string, string>();

	private LocalizationManager()
	{
		table = Resources.LoadAll<LocalizationTable>(tablePath)[0];
		// An unknown or missing stored locale gives index -1, hence the first language.
		SetLanguage(Math.Max(0, Array.IndexOf(table.languages, PlayerPrefs.GetString(localePrefsKey))));
	}

	public string[] GetSupportedLanguages()
	{
		return table.languages;
	}

	public string GetCurrentLocale()
	{
		return table.languages[currentLanguage];
	}

	/// <summary>
	/// Switches to a supported language and keeps the choice; any other name is ignored.
	/// </summary>
	public void SetLocale(string locale)
	{
		int index = Array.IndexOf(table.languages, locale);
		if (index < 0)
			return;
		SetLanguage(index);
		PlayerPrefs.SetString(localePrefsKey, locale);
	}

	/// <summary>
	/// The text of key in the current language, or the key itself when it has none.
	/// </summary>
	public string GetText(string key)
	{
		string text;
		if (key != null && currentTexts.TryGetValue(key, out text))
			return text;
		return key;
	}

	private void SetLanguage(int index)
	{
		currentLanguage = index;
		currentTexts.Clear();
		foreach (var text in table.texts)
		{
			if (index < text.values.Length && !string.IsNullOrEmpty(text.values[index]))
				currentTexts[text.key] = text.values[index];
		}
	}
}
