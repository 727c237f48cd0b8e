using System;
using System.Collections.Generic;
using DG.Tweening;
using Torretix.UI;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

/// <summary>
/// Группа персонажей определённого уровня
/// </summary>
[Serializable]
public class CharacterGroup
{
	public int level;
	public List<string> characters;
}

[Serializable]
public class Troup
{
	public int            bribeAmount;
	public List<string> characters;
}

/// <summary>
/// Настройки проверки
/// </summary>
public class InspectionSettings : ScriptableObject
{
	public int maxInspectionLevel;
	
	/// <summary>
	/// Группы персонажей разных уровней
	/// </summary>
	public       List<CharacterGroup>    characterGroups;
	public       RangedRandomizedCurve bribeAmount;
	public RangedRandomizedCurve troupsCount;
	public RangedRandomizedCurve attacksWaitTime;
	public RangedRandomizedCurve doorWaitTime;
	
	/// <summary>
	/// Иконка для уведомления
	/// </summary>
	public Sprite basementEncounterNotificationIcon;
	
	/// <summary>
	/// Получить группу персонажей по определённому уровню
	/// </summary>
	public List<string> GetCharactersGroup(int level)
	{
		// The list must be non-empty and sorted by ascending level. If no group reaches the level,
		// the first and last groups stay as the bounds.
		var minGroup = characterGroups[0];
		var maxGroup = characterGroups[characterGroups.Count - 1];

		for (var i = 0; i < characterGroups.Count; i++)
		{
			if (characterGroups[i].level >= level)
			{
				maxGroup = characterGroups[i];
				if (i > 0)
					minGroup = characterGroups[i - 1];
				break;
			}
		}
		
		// The upper group is chosen with chance (level - lower) / (upper - lower). With groups at
		// 2 and 6 and level 5, that is 3 in 4. Above every group, this always returns the last
		// one.
		return Random.Range(0f, (maxGroup.level - minGroup.level))
				< (level - minGroup.level) ? maxGroup.characters : minGroup.characters;
	}
}
