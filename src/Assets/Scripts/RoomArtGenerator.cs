/*
 * Decorates one generated room: on Start it registers with RoomManager, which later calls one of
 * the room-type methods. Each method lays a random floor prefab, calls
 * RoomManager.ResetActiveArtPlacement and places the room's content prefab at the same position.
 * It then starts a coroutine that lights torches once the player has entered that content's
 * trigger and RoomManager.loadPlayer is set. Enemy rooms use an EnemySpawnerCollider and the
 * others a NonSpawnerCollider.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RoomArtGenerator : MonoBehaviour
{
    private RoomManager roomManager;
    private EnemySpawnerCollider enemySpawnerScript;
    private NonSpawnerCollider nonSpawnerScript;
    [SerializeField] private GameObject torchFlames;
    [SerializeField] private GameObject pinkTorchFlames;
    [SerializeField] private GameObject greenTorchFlames;

    void Start()
    {
        roomManager = GameObject.Find("RoomManager").GetComponent<RoomManager>();
        roomManager.roomArtGenerators.Add(gameObject);
    }

    public void EnemyRoom()
    {   
        SpawnFloor();
        int randomInt = Random.Range(0, roomManager.enemySpawnPoints.Count);
        GameObject enemySpawner = Instantiate(roomManager.enemySpawnPoints[randomInt], transform.position, Quaternion.identity);
        enemySpawnerScript = enemySpawner.GetComponent<EnemySpawnerCollider>();
        StartCoroutine(SpawnTorches(true, "Red"));
    }
    public void HealthRoom()
    {
        SpawnFloor();
        GameObject healthPotion = Instantiate(roomManager.healthPedestal, transform.position, Quaternion.identity);
        // The spawned prefab must carry NonSpawnerCollider, because SpawnTorches reads it every
        // frame.
        nonSpawnerScript = healthPotion.GetComponent<NonSpawnerCollider>();
        StartCoroutine(SpawnTorches(false, "Pink"));
    }
    public void WeaponRoom()
    {
        SpawnFloor();
        GameObject weapon = Instantiate(roomManager.pedestal, transform.position, Quaternion.identity);
        nonSpawnerScript = weapon.GetComponent<NonSpawnerCollider>();
        StartCoroutine(SpawnTorches(false, "Red"));
    }
    public void FirstWeaponRoom()
    {
        SpawnFloor();
        GameObject weapon = Instantiate(roomManager.pedestal, transform.position, Quaternion.identity);
        nonSpawnerScript = weapon.GetComponent<NonSpawnerCollider>();
        // The blockade coroutine runs on this component, so it keeps polling as long as this
        // generator exists.
        StartCoroutine(nonSpawnerScript.Blockades());
        StartCoroutine(SpawnTorches(false, "Red"));
    }
    public void StaircaseRoom()
    {
        SpawnFloor();
        GameObject staircase = Instantiate(roomManager.staircase, transform.position, Quaternion.identity);
        nonSpawnerScript = staircase.GetComponent<NonSpawnerCollider>();
        StartCoroutine(SpawnTorches(false, "Green"));
    }
    public void SpawnEmptyRoom()
    {
        SpawnFloor();
        // Empty rooms light the torchFlames set immediately, with no entry check.
        torchFlames.SetActive(true);
        
    }
    public void SpawnFloor()
    {
        // Floors come from enemyRoomPrefabs for every room type, not only enemy rooms.
        int randomInt = Random.Range(0, roomManager.enemyRoomPrefabs.Count);
        Instantiate(roomManager.enemyRoomPrefabs[randomInt], transform.position, Quaternion.identity);
        roomManager.ResetActiveArtPlacement();
    }
    /// <summary>
    /// Polls once per frame until both conditions hold, then lights one set and exits. Non-enemy
    /// rooms destroy the other two sets, while enemy rooms light only torchFlames and keep the
    /// rest. A color other than Red, Pink or Green never matches, so the loop keeps running.
    /// </summary>
    IEnumerator SpawnTorches(bool isEnemyRoom, string color)
    {
        while (true)
        {
            if (isEnemyRoom)
            {
                if (enemySpawnerScript.playerEntered && roomManager.loadPlayer)
                {
                    torchFlames.SetActive(true);
                    yield break;
                }
            }
            else
            {
                if (nonSpawnerScript.playerEntered && roomManager.loadPlayer && color == "Red")
                {
                    torchFlames.SetActive(true);
                    Destroy(pinkTorchFlames);
                    Destroy(greenTorchFlames);
                    yield break;
                }
                if (nonSpawnerScript.playerEntered && roomManager.loadPlayer && color == "Pink")
                {
                    pinkTorchFlames.SetActive(true);
                    Destroy(greenTorchFlames);
                    Destroy(torchFlames);
                    yield break;
                }
                if (nonSpawnerScript.playerEntered && roomManager.loadPlayer && color == "Green")
                {
                    greenTorchFlames.SetActive(true);
                    Destroy(pinkTorchFlames);
                    Destroy(torchFlames);
                    yield break;
                }
            }
            yield return null;
        }
    }
}
