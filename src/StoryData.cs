using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Списки, из которых StoryGenerator берёт имена, биографии и названия районов.
/// </summary>
public class StoryData : ScriptableObject
{
	public string[] firstNames;
	public string[] lastNames;
	public string[] bios;
	public List<DistrictNames> districtNames;
}

/// <summary>
/// Названия для районов с данным DistrictSettings.nameKey.
/// </summary>
[Serializable]
public class DistrictNames
{
	public string nameKey;
	public string[] names;
}
