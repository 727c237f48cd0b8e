/*
 * Defines city generation settings: district categories, each with a count range and weighted
 * district options, plus spacing and a district cap. GetRandomSet draws districts by weighted
 * roulette, and GetDistrictSettings finds one again across all categories by hash code.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class DistrictCategory
{
    [SerializeField] string categoryName;
    [SerializeField] int minCount;
    [SerializeField] int maxCount;
    [SerializeField] public List<DistrictSettings> districtSettings;

    public List<DistrictSettings> GetRandomSet()
    {
        List<DistrictSettings> set = new List<DistrictSettings>();
        // The int overload excludes its max, so counts run from minCount to maxCount - 1.
        int randCount = UnityEngine.Random.Range(minCount, maxCount);
        for (int i = 0; i < randCount; i++)
        {
            // The total is recomputed on every pick.
            float totalChance = 0;
            foreach (var district in districtSettings)
            {
                totalChance += district.dropChance;
            }

            // For chances 1 and 3 with a roll of 2.5, the roll falls to 1.5, then -1.5, so the
            // second district is picked. Zero-chance entries are never picked, and the same
            // district can be added more than once.
            var randomVal = Random.Range(0, totalChance);
            foreach (var district in districtSettings)
            {
                randomVal -= district.dropChance;
                if (randomVal < 0)
                {
                    set.Add(district);
                    break;
                }
            }
        }
        return set;
    }
}

public class CitySettings : ScriptableObject
{
    public List<DistrictCategory> categories;
    public float distanceBetweenDistricts;
    public int maxDistrictCount;

    public DistrictSettings GetDistrictSettings(int hash)
    {
        foreach (var cat in categories)
        {
            foreach (var set in cat.districtSettings)
            {
                // The first match in category order wins; with no match, a log is written and null
                // is returned.
                if(set.GetHashCode() == hash)
                {
                    return set;
                }
            }
        }

        Debug.Log("Failed to find district with properHash");
        return null;
    }
}
