/*
 * Builds a dungeon in two phases from Update, advancing one step each time a lock is free. First
 * it hands the oldest registered spawn point a choice to spawn a ghost room or drop itself, and
 * holds activeRoomPlacement until that step is released. When no spawn points remain, it switches
 * once to the art phase and asks each queued RoomArtGenerator in turn to dress its room, guarded
 * by activeArtPlacement. When the art queue is empty it raises loadPlayer, which SingletonManager
 * waits on. It also keeps the static play-time and kill counters.
 */
using System.Collections.Generic;
using UnityEngine;

public class RoomManager : MonoBehaviour
{
    public List<GameObject> enemyRoomPrefabs;
    public List<GameObject> enemies;
    SpawnPoint spawnPointScript;

    [Header("Player Stats")]
    public static int enemiesKilled;
    public static float timePlayed;
    
    [Header("Complexity")]
    public int dungeonComplexity;

    [Header("Room Art")]
    public bool activeArtPlacement = false;
    bool hasStartRoom = false;
    /// <summary>
    /// Filled by each SpawnPoint in its Start and consumed from the front in Update.
    /// </summary>
    public List<GameObject> spawnPoints = new List<GameObject>();
    public List<GameObject> roomArtGenerators = new List<GameObject>();

    [Header("Specific Room Art")]
    public GameObject staircase;
    public GameObject pedestal;
    public GameObject healthPedestal;

    public List<GameObject> enemySpawnPoints = new List<GameObject>();

    [Header("Room Placement")]
    public int currentRooms = 0;
    int projectedRooms;
    public bool placingRooms = true;
    /// <summary>
    /// Latch so the switch to the art phase happens once; SingletonManager clears it when a new
    /// dungeon starts.
    /// </summary>
    public bool changePlacingRooms = false;
    public bool activeRoomPlacement = false;
    public bool currentRoomType = true;
    public bool loadPlayer = false;

    void Start()
    {
        timePlayed = 0f;
        enemiesKilled = 0;
    }

    void Update()
    {
        if (!PlayerHealth.isDead) { timePlayed += Time.deltaTime; }

        if (placingRooms && !activeRoomPlacement && spawnPoints.Count > 0)
        {
            // Destroyed spawn points compare equal to null. Walking backwards lets each removal
            // leave the unvisited indices intact.
            for (int i = spawnPoints.Count - 1; i >= 0; i--)
            {
                if (spawnPoints[i] == null)
                {
                    spawnPoints.RemoveAt(i);
                }
            }
            // If every entry was destroyed, stop for this frame without taking the lock.
            if (spawnPoints.Count == 0)
            {
                return;
            }

            // Held until SpawnPoint.CheckAndSpawn releases it for an occupied point, or until
            // ResetActiveRoomPlacement releases it 0.25 s after being called.
            activeRoomPlacement = true;

            // The projection is the rooms already counted plus each free spawn point. For example,
            // 5 rooms, 3 free points and complexity 8 give 8 >= 8, so the next ghost room gets
            // false as its filterType.
            projectedRooms = currentRooms;
            for (int i = 0; i < spawnPoints.Count; i++)
            {
                spawnPointScript = spawnPoints[i].GetComponent<SpawnPoint>();
                if (!spawnPointScript.isOccupied)
                {
                    projectedRooms += 1;
                }
            }
            spawnPointScript = spawnPoints[0].GetComponent<SpawnPoint>();
            if (projectedRooms >= dungeonComplexity)
            {
                spawnPointScript.CheckAndSpawn(false);
            }
            else
            {
                spawnPointScript.CheckAndSpawn(true);
            }

            spawnPoints.RemoveAt(0);
        }
        else if (spawnPoints.Count == 0 && !changePlacingRooms)
        {
            changePlacingRooms = true;
            placingRooms = false;
        }

        if (!placingRooms)
        {
            if (roomArtGenerators.Count > 0 && !activeArtPlacement)
            {
                activeArtPlacement = true;

                RoomArtGenerator spawnArtGenerator = roomArtGenerators[0].GetComponent<RoomArtGenerator>();
                MaterialHolder materialHolder = gameObject.GetComponent<MaterialHolder>();
                
                // Count includes the generator being handled, so 1 is the last in the queue, 2 the
                // one before it and 3 the one before that. The start room comes before all of
                // these checks.
                if (!hasStartRoom)
                {
                    hasStartRoom = true;
                    spawnArtGenerator.FirstWeaponRoom();
                }
                else if (roomArtGenerators.Count == currentRooms)
                {
                    spawnArtGenerator.SpawnEmptyRoom();
                }
                else if (roomArtGenerators.Count == 1)
                {
                    spawnArtGenerator.StaircaseRoom();
                }
                else if (roomArtGenerators.Count == 2)
                {
                    spawnArtGenerator.WeaponRoom();
                }
                else if (roomArtGenerators.Count == 3 && materialHolder.currentDepth > 2)
                {
                    spawnArtGenerator.HealthRoom();
                }
                else
                {
                    spawnArtGenerator.EnemyRoom();
                }

                roomArtGenerators.RemoveAt(0);
            }

            if (roomArtGenerators.Count == 0)
            {
                loadPlayer = true;
            }
        }
    }

    public void ResetActiveRoomPlacement()
    {
        // Update cannot take the next spawn point until this delayed release runs.
        Invoke(nameof(ResetRoomPlacement), 0.25f);
    }

    void ResetRoomPlacement()
    {
        activeRoomPlacement = false;
    }

    public void ResetActiveArtPlacement()
    {
        Invoke(nameof(ResetArtPlacement), 0.25f);
    }

    void ResetArtPlacement()
    {
        activeArtPlacement = false;
    }
}
