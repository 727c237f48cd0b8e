/*
 * Coordinates saving and loading of every registered PersistantBehaviour through PlayerPrefs,
 * using static state. LoadFromSave raises a flag that clients check in Start, and each loaded
 * client reports back through OnBeingLoaded. When the report count equals the number of registered
 * clients, the flag clears and a save is attempted. Save writes all clients plus a version marker,
 * which HasSavedGame compares with the current version.
 */
using System.Collections.Generic;
using UnityEngine;

public class PersistanceManager : MonoBehaviour
{
    public static bool isLoadingFromSave;
    public static List<PersistantBehaviour> persistanceClients = new List<PersistantBehaviour>();
    public static double timeSinceLastSave = 0;
    static int loadCheckCounter;

    void Awake()
    {
        timeSinceLastSave = 0;
        if (isLoadingFromSave)
        {
            loadCheckCounter = 0;
        }
    }

    void OnDisable() { persistanceClients.Clear(); }
    
    public static void OnBeingLoaded()
    {
        loadCheckCounter++;

        if (loadCheckCounter == persistanceClients.Count)
        {
            isLoadingFromSave = false;
            // Setting -30 puts the last save at least 30 seconds back, so the five-second throttle
            // in Save does not block the post-load save.
            timeSinceLastSave = -30;
            Save();
        }
    }

    public static void RegisterObject(PersistantBehaviour behaviour)
    {
        persistanceClients.Add(behaviour);
    }

    public static bool HasSavedGame()
    {
        return PlayerPrefs.GetString("Save") == ProjectInfo.Version;
    }
    
    public static void LoadFromSave()
    {
        isLoadingFromSave = true;
    }
    
    public static void Save()
    {
        // Skips saving within five seconds of the last save, during a movement transaction, while
        // loading, or when any district is fighting.
        if (TimeManager.getTimeSinceBeginning() - timeSinceLastSave < 5 || City.HasAnyActiveMovementTransaction()||isLoadingFromSave) return;
        foreach (var d in City.GetDistricts())
        {
            if (d.fightingManager.IsFighting()) return;
        }

        foreach (var client in persistanceClients)
        {
            // Each client's key is deleted before the client writes its new data.
            PlayerPrefs.DeleteKey(client.GetStringHash());
            client.Save();
        }
        timeSinceLastSave = TimeManager.getTimeSinceBeginning();
        PlayerPrefs.SetString("Save", ProjectInfo.Version);
        Debug.Log("Saved");
    }
}
