/*
 * Serializable character stats and identity, copied per character from a template. The district
 * links are set at runtime and left out of JSON.
 */
using UnityEngine;
using Newtonsoft.Json;

[System.Serializable]
public class CharacterData {
    public CharacterData() {
       
    }

    public string characterSkin;
    public CharacterType characterType;
    [HideInInspector]
    public int nameID;
    [HideInInspector]
    public int biographyID;
    [HideInInspector]
    public string avatarID;
    public float speed;
    public float hitCooldown;
    [Range(0, 1)]
    public float blockChance;
    public float currentHealth;
    public ExperiencedProperty health;
    public ExperiencedProperty damage;

    [HideInInspector]
    [JsonIgnore]
    public District district;
    [JsonIgnore]
    [HideInInspector]
    public District origin;

    /// <summary>
    /// The copy gets new name and biography IDs and randomized health and damage. Health rounding
    /// is set to 0 and currentHealth is filled to the new health value.
    /// </summary>
    public virtual CharacterData CloneRandomized() {
        CharacterData c = MemberwiseClone() as CharacterData;
        c.nameID = StoryGenerator.Instance.GenerateNameID();
        c.biographyID = StoryGenerator.Instance.GenerateBioID();
        c.health = health.Randomize();
        c.health.rounding = 0;
        c.currentHealth = c.health.currentValue;
        c.damage = damage.Randomize();
        return c;
    }

    /// <summary>
    /// Both district links are cleared, so the copy gets a district again only through
    /// Character.Setup.
    /// </summary>
    public virtual CharacterData Clone() {
        CharacterData c = MemberwiseClone() as CharacterData;
        c.district = null;
        c.origin = null;
        return c;
    }

    /// <summary>
    /// Character.Setup calls this so subclasses can attach components; here it does nothing.
    /// </summary>
    public virtual void SetupComponents(GameObject go) {
    }
}
