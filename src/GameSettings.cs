using System;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Срок за преступление
/// </summary>
[Serializable]
public class CrimeSentence
{
	public BasementEventType crimeType;
	public float sentence;
}

/// <summary>
/// Настройки
/// </summary>
public class GameSettings : ScriptableObject
{
	/// <summary> Начальная сумма денег </summary>
	public int initialMoney;
	
	/// <summary> Длительность игрового дня </summary>
	public int gameDayLengthInSeconds;
	
	public int defaultCellPrice;
	
	/// <summary> Время полной убыли плесени </summary>
	public float cellHollowingTime;

	/// <summary> Время до автоматического засеивания </summary>
	public float automaticPreAssignmentDelay;
	
	/// <summary> Вероятность появления коллектора раз в cellHollowingTime </summary>
	public float collectorSpawnChance;
	
	/// <summary> Период появления новых junkie </summary>
	public float spawnDelay;

	/// <summary> Какие ресурсы будут доступны игроку сразу </summary>
	public StoragableType startType;

	/// <summary> Сроки за преступления </summary>
	[SerializeField] CrimeSentence[] crimeSentences;

	/// <summary> Возвращает срок за данное поведение </summary>
	public float GetCrimeSentence(BasementEventType eventType)
	{
		// Linear scan over the array; if two entries share a crime type, the first one wins.
		foreach (var sentence in crimeSentences)
		{
			if (sentence.crimeType == eventType)
				return sentence.sentence;
		}

		// A crime type with no entry gets a sentence of 0 rather than an error, so a missing entry
		// goes unnoticed.
		return 0;
	}
}
