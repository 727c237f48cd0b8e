/*
 * Counts basement events by type in a static dictionary and stores it as indented JSON under the
 * object's name. Init creates an empty dictionary for a new game, and Load replaces it with the
 * saved one. Until either runs, TrackEvent drops events and GetOccurancies returns zero.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

public class StatisticsTracker : PersistantBehaviour
{
    public static Dictionary<BasementEventType, int> registeredCrimes;

    /// <summary>
    /// Adds occurancies to the running tally. A first event creates the entry, and a negative count
    /// lowers it.
    /// </summary>
    public static void TrackEvent(BasementEventType type, int occurancies = 1)
    {
        if (registeredCrimes == null) return;
        if (!registeredCrimes.ContainsKey(type))
        {
            registeredCrimes.Add(type, occurancies);
        }
        else
        {
            registeredCrimes[type] += occurancies;
        }
    }

    public static int GetOccurancies(BasementEventType type)
    {
        if (registeredCrimes != null && registeredCrimes.ContainsKey(type))
            return registeredCrimes[type];
        return 0;
    }

    protected override void Init()
    {
        registeredCrimes = new Dictionary<BasementEventType, int>();
    }

    protected override void Load()
    {
        // Replaces the whole dictionary with the stored one, so earlier counts are discarded.
        registeredCrimes =
            JsonConvert.DeserializeObject<Dictionary<BasementEventType, int>>(PlayerPrefs.GetString(GetStringHash()));
    }

    public override void Save()
    {
        PlayerPrefs.SetString(GetStringHash(), JsonConvert.SerializeObject(registeredCrimes, Formatting.Indented));
    }
}
