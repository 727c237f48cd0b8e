using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Строки игры на всех языках: values[i] — текст на языке languages[i].
/// </summary>
public class LocalizationTable : ScriptableObject
{
	public string[] languages;
	public List<LocalizedText> texts;
}

[Serializable]
public class LocalizedText
{
	public string key;
	public string[] values;
}
