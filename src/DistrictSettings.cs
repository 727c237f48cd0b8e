/*
 * ScriptableObject asset holding one district's setup values: sizes, starting population, junkie
 * count, electricity, drop chance and default authority. Hidden fields keep the entrance cell, the
 * default layout and the start strings.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// Настройки района
/// </summary>
public class DistrictSettings : ScriptableObject
{
	[HideInInspector] public string nameKey;
	public bool isMutable;
	
	public DistrictAuthority defaultAuthority;
	
	public float dropChance;
	public int startJunkieCount;
	public int startPopulation;
	public int depth;
	public int horizontalSize;
	public int initialElectricity;

	[HideInInspector] public int entranceCellId;
	[HideInInspector] public string[] defaultLayout;
	public string[] defaultCharacters;

	/// <summary> Начальные параметры </summary>
	[HideInInspector] public string startSetting;
	/// <summary> Начальные персонажи </summary>
	[HideInInspector] public string startCharacters;
}
