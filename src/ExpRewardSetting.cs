using System;
using System.Collections.Generic;

/// <summary>
/// Опыт за действие: activityTrigger ("kill", "produce", "sell", "training") и награды по характеристикам.
/// </summary>
[Serializable]
public class ExpRewardSetting
{
	public string activityTrigger;
	public List<ExpCharRewardPair> rewards;
}

/// <summary>
/// Сколько опыта получает характеристика: productivity, sellability, damage, health или restSpeed.
/// </summary>
[Serializable]
public class ExpCharRewardPair
{
	public string targetCharacteristic;
	public int reward;
}
