using System;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// Значение, растущее с уровнем проверки: для каждого уровня задан диапазон [min, max], и каждый
/// вызов берёт из него случайное число. Уровни выше последнего берут последний диапазон.
/// </summary>
[Serializable]
public class RangedRandomizedCurve
{
	/// <summary> Нижняя граница по уровням (индекс = уровень) </summary>
	public float[] minValues;
	/// <summary> Верхняя граница по уровням </summary>
	public float[] maxValues;

	public float GetValue(int level)
	{
		int i = Mathf.Clamp(level, 0, minValues.Length - 1);
		return Random.Range(minValues[i], maxValues[i]);
	}

	/// <summary>
	/// GetValue rounded to the nearest whole number, so both bounds can come out.
	/// </summary>
	public int GetIntegerValue(int level)
	{
		return Mathf.RoundToInt(GetValue(level));
	}
}
