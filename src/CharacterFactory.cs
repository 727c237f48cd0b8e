/*
 * Spawns the character prefab either at once or through a first-in, first-out queue that releases
 * one request per spawnDelay seconds of unfrozen game time. Each queued callback receives the new
 * object. Spawn points are the basement entrance or, when allowed, a random collector. Awake must
 * run before any static method, since they use Instance and the queue it creates.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharacterFactory : MonoBehaviour {
    public static CharacterFactory Instance;

    [SerializeField]
    private GameObject character;

    private static List<SpawnRequest> spawnQueue;
    private float progressTime;
    private float nextSpawnTime;
    private float spawnDelay; 

    private void Awake() {
        Instance = this;
        spawnQueue = new List<SpawnRequest>();
        spawnDelay = Settings.GetSettings<GameSettings>().spawnDelay;
    }

    private void Update() {
        if (TimeManager.IsTimeFrozen()) {
            return;
        }
        if (spawnQueue.Count > 0) {
            progressTime += TimeManager.deltaTime;
            // The timer only runs while requests wait and resets after each spawn, so the first
            // request also waits a full spawnDelay.
            if (progressTime >= spawnDelay) {
                // The head is removed after its callback, so requests the callback enqueues go
                // behind the remaining ones.
                spawnQueue[0].callback(Spawn(spawnQueue[0].district, spawnQueue[0].characterType, GetBasementSpawnPoint(spawnQueue[0].district, spawnQueue[0].allowCollectorSpawner)));
                spawnQueue.RemoveAt(0);
                progressTime = 0;
            }
        }
    }

    private class SpawnRequest {
        public District district;
        public CharacterType characterType;
        public System.Action<GameObject> callback;
        public bool allowCollectorSpawner;
        public SpawnRequest(District d, CharacterType t, System.Action<GameObject> a, bool collector) {
            district = d;
            callback = a;
            characterType = t;
            allowCollectorSpawner = collector;
        }
    }

    /// <summary>
    /// Only pending requests are counted; characters already spawned are not.
    /// </summary>
    public static int GetQueuedEmployeeSpawnCount(CharacterType type) {
        int count = 0;
        foreach (SpawnRequest request in spawnQueue) {
            if (request.characterType == type) {
                count++;
            }
        }
        return count;
    }

    public static void EnqueueSpawnRequest(District district, CharacterType t, System.Action<GameObject> callback, bool allowCollectorSpawner = false) {
        spawnQueue.Add(new CharacterFactory.SpawnRequest(district, t, callback, allowCollectorSpawner));
    }

    public static GameObject SpawnImmediate(District district, CharacterType t, bool allowCollectorSpawner = false) {
        return Spawn(district, t, GetBasementSpawnPoint(district, allowCollectorSpawner));
    }

    public static Vector3 GetBasementSpawnPoint(District district, bool allowCollectorSpawner) {
        // When allowed, a collector is picked about half the time, and only if the basement has
        // one; otherwise the entrance is used.
        if (allowCollectorSpawner && Random.Range(0f, 1f) > 0.5f && district.basement.collectors.Count > 0) {
            return district.basement.collectors[Random.Range(0, district.basement.collectors.Count)].CharacterPosition();
        } else {
            return district.basement.GetEntranceCell().CharacterPosition();
        }
    }

    public static GameObject SpawnImmediateInPoint(District district, CharacterType t, Vector3 spawnPoint) {
        return Spawn(district, t, spawnPoint);
    }

    private static GameObject Spawn(District district, CharacterType t, Vector3 spawnPoint) {        
        // Returns a bare prefab instance with no rotation; the caller configures it, for example
        // through Character.Setup.
        return Instantiate(Instance.character, spawnPoint, Quaternion.identity);
    }
}
