/*
 * A stat that can level up with experience. Its value is initialValue ×
 * levelUpStatsGrow^currentLevel, rounded to rounding places, and the same factor scales the
 * experience needed for the next level. For example, 10 × 1.2² = 14.4. Cost depends only on
 * initialValue, not on level.
 */
using Newtonsoft.Json;
using UnityEngine;

[System.Serializable]
public class ExperiencedProperty {
    [JsonIgnore] [SerializeField] private float minInitialValue;
    [JsonIgnore] [SerializeField] private float maxInitialValue;
    public bool experienced;
    public int currentLevel;
    public int maxLevel;
    public int rounding;
    public bool randomized;
    public float initialValue;
    public float levelUpStatsGrow;
    public bool costly;
    public float initialLevelExperienceCap;

    public float experience;
    public float costCoefficient;
    public float fatigueCoefficient;
    public bool fatigue;

    [JsonIgnore]
    public float currentValue {
        get {
            return experienced
                ? HelperClass.Round(initialValue * Mathf.Pow(levelUpStatsGrow, currentLevel), rounding)
                : HelperClass.Round(initialValue, rounding);
        }
    }

    [JsonIgnore]
    public float currentFatiguedValue {
        get { return (fatigue ? fatigueCoefficient : 1f) * currentValue; }
    }

    [JsonIgnore]
    public float nextLevelExperience {
        get { return HelperClass.Round(initialLevelExperienceCap * Mathf.Pow(levelUpStatsGrow, currentLevel), 0); }
    }

    [JsonIgnore]
    public float levelProgress {
        get { return experience / nextLevelExperience; }
    }

    [JsonIgnore]
    public float cost {
        get { return costly ? initialValue * costCoefficient : 0; }
    }

    //Returns true if LEVEL UP
    public bool AddExp(int amount) {
        if (experienced) {
            experience = experience + amount;
            // At most one level is gained per call, and experience resets to 0, so any excess is
            // lost. At maxLevel, experience keeps adding up without a level-up.
            if (currentLevel < maxLevel && experience >= nextLevelExperience) {
                currentLevel += 1;
                experience = 0;
                return true;
            }
        }
        return false;
    }

    public ExperiencedProperty Randomize() {
        // Makes a memberwise copy. When randomized is set, the copy's initialValue is drawn
        // between minInitialValue and maxInitialValue.
        var newProp = MemberwiseClone() as ExperiencedProperty;
        if (randomized) {
            newProp.initialValue = Random.Range(minInitialValue, maxInitialValue);
        }
        return newProp;
    }
}
