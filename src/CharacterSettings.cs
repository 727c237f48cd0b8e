/*
 * Holds tunable values for hiring, stamina, action timing and experience rewards, and looks up
 * character data assets stored under settingsPath in Resources, either by asset name or at random.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharacterSettings : ScriptableObject
{
    public int hireRerollCost;
    public int maxHireListCount;
    public int hireListRegenTime;

    public float lowStaminaLevel;
    public float storedActionTime;

    public ExpRewardSetting[] experienceRewards;
    static string settingsPath = "Settings/CharacterSettings/";
    
    /// <summary>
    /// Returns the first reward whose activityTrigger equals key, or null when none matches.
    /// </summary>
    public ExpRewardSetting GetExpReward(string key)
    {
        foreach (var exp in experienceRewards)
        {
            if(exp.activityTrigger == key)
            {
                return exp;
            }
        }

        return null;
    }

    public CharacterData GetCharData(string charName)
    {
        CharacterData characterData  = null; 
        // Reloads every container under settingsPath on each call and keeps the first whose asset
        // name equals charName, or null.
        var sets = Resources.LoadAll<DataContainer<CharacterData>>(settingsPath);
        for(int i = 0; i < sets.Length; i++)
        {
            if(sets[i].name == charName)
            {
                characterData = sets[i].GetData();
                break;
            }
        }
        return characterData;
    }

    public CharacterData GetRandomCharacterData<T>() where T: DataContainer<CharacterData>
    {
        var list =  new List<T>();
        // Only assets of type T are loaded, so T narrows the random pick.
        list.AddRange(Resources.LoadAll<T>(settingsPath));
        return HelperClass.Random(list).GetData();
    }
}
