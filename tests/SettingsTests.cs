/*
 * Checks the settings assets in four ways: a district id saved from the shipped city settings
 * still finds an equal district after a fresh load, city draws fill every district slot, districts
 * are drawn by their drop chance, and the crime sentence lookup takes the first matching entry.
 * Assets are loaded from a temporary Resources root that a callback fills, so each load sees only
 * the files written there.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class SettingsTests
{
	/// <summary> Loads the assets that fill writes into the folder, from a fresh Resources root. </summary>
	static T[] LoadFresh<T>(string folder, System.Action<string> fill) where T : ScriptableObject
	{
		// The old root is kept so that the finally block can restore it even when fill or the load
		// throws, because the other tests load from the shipped root.
		string oldRoot = Resources.root;
		Resources.root = Directory.CreateTempSubdirectory().FullName;
		try
		{
			fill(Path.Combine(Resources.root, folder));
			return Resources.LoadAll<T>(folder);
		}
		finally
		{
			Resources.root = oldRoot;
		}
	}

	static void CopyDirectory(string from, string to)
	{
		// Only .json files are copied, and each keeps its subfolder layout under the target.
		foreach (var file in Directory.GetFiles(from, "*.json", SearchOption.AllDirectories))
		{
			string target = Path.Combine(to, Path.GetRelativePath(from, file));
			Directory.CreateDirectory(Path.GetDirectoryName(target));
			File.Copy(file, target);
		}
	}

	[Fact]
	public void SavedDistrictIdFindsTheSameDistrictAfterAFreshLoad()
	{
		var district = Settings.GetSettings<CitySettings>().categories[1].districtSettings[1];
		// The id is the district's hash code, so the test relies on it coming out the same for an
		// equal district in a separately loaded asset.
		int savedId = district.GetHashCode();

		string shipped = Path.Combine(Resources.root, "Settings");
		var reloaded = LoadFresh<CitySettings>("Settings", dir => CopyDirectory(shipped, dir))[0];

		// A different instance with the same name key shows that the lookup matched by id and not
		// by reference, and savedId + 1 must match nothing.
		Assert.NotSame(district, reloaded.GetDistrictSettings(savedId));
		Assert.Equal(district.nameKey, reloaded.GetDistrictSettings(savedId).nameKey);
		Assert.Null(reloaded.GetDistrictSettings(savedId + 1));
	}

	[Fact]
	public void CityDrawsFillEveryDistrictSlot()
	{
		var settings = Settings.GetSettings<CitySettings>();
		var drawn = settings.categories.SelectMany(c => c.GetRandomSet()).ToList();

		Assert.Equal(settings.maxDistrictCount, drawn.Count);
		Assert.Equal(DistrictAuthority.Player, drawn[0].defaultAuthority);
		Assert.Contains(drawn, d => d.defaultAuthority == DistrictAuthority.Police);
	}

	[Fact]
	public void DistrictsAreDrawnByTheirDropChance()
	{
		var category = LoadFresh<CitySettings>("Settings", dir =>
		{
			Directory.CreateDirectory(dir);
			File.WriteAllText(Path.Combine(dir, "City.json"), @"{ ""$type"": ""CitySettings, Assembly-CSharp"", ""categories"": [
				{ ""minCount"": 1000, ""maxCount"": 1001, ""districtSettings"": [ { ""nameKey"": ""rare"", ""dropChance"": 1 }, { ""nameKey"": ""common"", ""dropChance"": 3 } ] } ] }");
		})[0].categories[0];

		// A fixed seed keeps the draw repeatable. A count range of 1000 to 1001 gives exactly 1000
		// draws, and drop chances of 1 and 3 make about three quarters, near 750, common, so 700
		// to 800 passes.
		Random.InitState(7);
		var set = category.GetRandomSet();

		Assert.Equal(1000, set.Count);
		Assert.InRange(set.Count(d => d.nameKey == "common"), 700, 800);
	}

	[Fact]
	public void CrimeSentenceTakesTheFirstEntryAndZeroForNone()
	{
		var settings = LoadFresh<GameSettings>("Settings", dir =>
		{
			Directory.CreateDirectory(dir);
			File.WriteAllText(Path.Combine(dir, "Game.json"), @"{ ""$type"": ""GameSettings, Assembly-CSharp"", ""crimeSentences"": [
				{ ""crimeType"": ""DrugSell"", ""sentence"": 2.5 }, { ""crimeType"": ""DrugSell"", ""sentence"": 9 } ] }");
		})[0];

		// There are two DrugSell entries and 2.5 from the first one wins over 9, while a crime
		// type with no entry gives zero.
		Assert.Equal(2.5f, settings.GetCrimeSentence(BasementEventType.DrugSell));
		Assert.Equal(0f, settings.GetCrimeSentence(BasementEventType.CopInjury));
	}
}
