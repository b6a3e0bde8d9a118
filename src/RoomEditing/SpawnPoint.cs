/*
 * Registers itself with RoomManager on Start and marks itself occupied when a RoomBoundaries
 * trigger overlaps it. On request it either spawns a ghost room at its position or just removes
 * itself.
 */
using UnityEngine;

public class SpawnPoint : MonoBehaviour
{
    public GameObject ghostRoom;
    RoomManager roomManager;
    public bool isOccupied;
    void Start()
    {
        roomManager = GameObject.Find("RoomManager").GetComponent<RoomManager>();
        roomManager.spawnPoints.Add(gameObject);
    }

    public void CheckAndSpawn(bool filterType)
    {
        if (isOccupied)
        {
            Destroy(gameObject);
            // Nothing is spawned, so the placement lock is released here at once.
            roomManager.activeRoomPlacement = false;
        }
        else
        {
            GameObject ghostObject = Instantiate(ghostRoom, transform.position, Quaternion.identity);
            ghostObject.GetComponent<GhostRoom>().filterType = filterType;
            Destroy(gameObject);
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("RoomBoundaries"))
        {
            isOccupied = true;
        }
    }
}
