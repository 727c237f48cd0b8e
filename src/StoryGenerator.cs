using UnityEngine;

/// <summary>
/// Имена, биографии и названия районов. Сохраняется только номер (id), и один и тот же номер
/// всегда даёт один и тот же текст, так что в загруженной игре имена те же.
/// </summary>
public class StoryGenerator
{
	private static StoryGenerator instance;

	public static StoryGenerator Instance
	{
		get
		{
			if (instance == null)
				instance = new StoryGenerator();
			return instance;
		}
	}

	private StoryData data;

	private StoryGenerator()
	{
		data = Settings.GetSettings<StoryData>();
	}

	/// <summary>
	/// One id per pair of first and last name: id = first * lastNames.Length + last.
	/// </summary>
	public int GenerateNameID()
	{
		return Random.Range(0, data.firstNames.Length * data.lastNames.Length);
	}

	public string GetNameByID(int id)
	{
		return data.firstNames[id / data.lastNames.Length % data.firstNames.Length] + " " + data.lastNames[id % data.lastNames.Length];
	}

	public int GenerateBioID()
	{
		return Random.Range(0, data.bios.Length);
	}

	public string GetBioByID(int id)
	{
		return data.bios[id % data.bios.Length];
	}

	/// <summary>
	/// An index into the names listed for nameKey (0 when the key has none).
	/// </summary>
	public int GenerateDistrictID(string nameKey)
	{
		var names = GetDistrictNames(nameKey);
		return names == null ? 0 : Random.Range(0, names.Length);
	}

	/// <summary>
	/// A key with no names listed gives its localized text.
	/// </summary>
	public string GetDistrictNameByKeyAndID(string nameKey, int id)
	{
		var names = GetDistrictNames(nameKey);
		return names == null ? nameKey.Localize() : names[id % names.Length];
	}

	private string[] GetDistrictNames(string nameKey)
	{
		foreach (var entry in data.districtNames)
		{
			if (entry.nameKey == nameKey)
				return entry.names;
		}
		return null;
	}
}
