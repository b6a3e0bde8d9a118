/*
 * Spawns a room's enemy wave when the player first enters its trigger, then removes itself once
 * every spawned enemy is gone. On entry it disables the trigger, shows the gates and picks one of
 * two preset layouts at random. It fills each layout group with a single randomly chosen enemy
 * prefab and passes room difficulty and current depth to each enemy's EnemyHealth.HealthScale. It
 * then starts a coroutine that polls the alive list each frame. The RoomManager object, looked up
 * by name in Start, supplies the enemy prefabs and the depth.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemySpawnerCollider : MonoBehaviour
{
    [SerializeField] private BoxCollider2D boxCollider2D;
    [SerializeField] private GameObject gates;
    private RoomManager roomManagerScript;
    private GameObject roomManager;
    private MaterialHolder materialHolder;
    private List<GameObject> enemyGroup;
    public int roomDifficulty;
    public bool playerEntered;
    public List<Group> verticalGroup = new List<Group>();
    public List<Group> horizontalGroup = new List<Group>();
    private List<GameObject> aliveEnemies = new List<GameObject>();

    void Start()
    {
        roomManager = GameObject.Find("RoomManager");
        roomManagerScript = roomManager.GetComponent<RoomManager>();
        materialHolder = roomManager.GetComponent<MaterialHolder>();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            playerEntered = true;
            // Disabling the trigger stops a second entry from spawning the wave again.
            boxCollider2D.enabled = false;
            gates.SetActive(true);
            ChooseEnemies();
        }
    }

    private void ChooseEnemies()
    {
        // Random.Range with ints excludes the upper bound, so this is an even choice between the
        // two layouts.
        if (Random.Range(0, 2) == 0)
        {
            VerticalGroup();
        }
        else
        {
            HorizontalGroup();
        }
    }
    private void VerticalGroup()
    {
        enemyGroup = new List<GameObject>(verticalGroup.Count);

        for (int i = 0; i < verticalGroup.Count; i++)
        {
            // Each group gets one prefab, so all spawn points in a group share an enemy type;
            // RoomManager.enemies must not be empty or the index throws.
            int randomInt = Random.Range(0, roomManagerScript.enemies.Count);
            enemyGroup.Add(roomManagerScript.enemies[randomInt]);
        }

        for (int j = 0; j < verticalGroup.Count; j++)
        {
            for (int k = 0; k < verticalGroup[j].spawnPositions.Count; k++)
            {
                aliveEnemies.Add(null);
                GameObject enemy = Instantiate(enemyGroup[j], verticalGroup[j].spawnPositions[k].transform.position, Quaternion.identity);
                // Vampires are recognised by prefab name and given this spawner's position as
                // their room center before Run is called.
                if (enemyGroup[j].name == "Vampire")
                {
                    VampireAI vampireScript = enemy.GetComponent<VampireAI>();
                    vampireScript.roomCenter = new Vector2(transform.position.x, transform.position.y);
                    vampireScript.Run();
                }
                enemy.GetComponent<EnemyHealth>().HealthScale(roomDifficulty, materialHolder.currentDepth);
                aliveEnemies.Add(enemy);
            }
        }
        StartCoroutine(UpdateGates());
    }

    private void HorizontalGroup()
    {
        enemyGroup = new List<GameObject>(horizontalGroup.Count);

        for (int i = 0; i < horizontalGroup.Count; i++)
        {
            int randomInt = Random.Range(0, roomManagerScript.enemies.Count);
            enemyGroup.Add(roomManagerScript.enemies[randomInt]);
        }

        for (int j = 0; j < horizontalGroup.Count; j++)
        {
            for (int k = 0; k < horizontalGroup[j].spawnPositions.Count; k++)
            {
                aliveEnemies.Add(null);
                GameObject enemy = Instantiate(enemyGroup[j], horizontalGroup[j].spawnPositions[k].transform.position, Quaternion.identity);
                if (enemyGroup[j].name == "Vampire")
                {
                    VampireAI vampireScript = enemy.GetComponent<VampireAI>();
                    vampireScript.roomCenter = new Vector2(transform.position.x, transform.position.y);
                    vampireScript.Run();
                }
                enemy.GetComponent<EnemyHealth>().HealthScale(roomDifficulty, materialHolder.currentDepth);
                aliveEnemies.Add(enemy);
            }
        }
        StartCoroutine(UpdateGates());
    }
    System.Collections.IEnumerator UpdateGates()
    {

        // Destroyed Unity objects compare equal to null, so each entry drops out once its enemy
        // dies; with no spawn positions the list stays empty and the spawner is destroyed on the
        // first frame.
        while (aliveEnemies.Count > 0)
        {
            for (int i = aliveEnemies.Count - 1; i >= 0; i--)
            {
                if (aliveEnemies[i] == null)
                {
                    aliveEnemies.RemoveAt(i);
                }
            }
            yield return null;
        }
        Destroy(gameObject);
    }
}


/// <summary>
/// Serializable, so each group's spawn points can be edited as a list in the Inspector.
/// </summary>
[System.Serializable]
public class Group
{
    public List<GameObject> spawnPositions;
}
