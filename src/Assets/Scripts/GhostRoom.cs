/*
 * Chooses and places a real room prefab at a placeholder position once all four neighbouring
 * directions have been probed. Each GhostRoomDoorCollision fills one slot of the neighbour arrays
 * and calls CheckCollisions. When every slot is checked, the room kind comes from grid parity and
 * RoomManager's room count, and prefabs are filtered by their RoomData openings. One prefab is
 * then instantiated, RoomManager.ResetActiveRoomPlacement is called, and the placeholder destroys
 * itself. Failed filters fall back to an end room that matches the neighbour doors exactly; if
 * none fits, the placeholder is removed without a room.
 */
using System.Collections.Generic;
using UnityEngine;

public class GhostRoom : MonoBehaviour
{
    [SerializeField] private GameObject[] Rooms;
    [SerializeField] private GameObject[] EndRooms;
    [SerializeField] private GameObject[] Hallways;
    private RoomManager roomManager;
    public List<GameObject> validRooms = new List<GameObject>();
    /// <summary>
    /// The three flag arrays share indices with RoomData.openings; which direction an index stands
    /// for is set by each probe's direction field.
    /// </summary>
    public bool[] neighborsOccupied = new bool[4];
    public bool[] neighborsWithDoors = new bool[4];
    public bool[] collisionsChecked = new bool[4];
    public bool currentRoomType = true;
    public bool filterType = true;
    private void Start()
    {
        roomManager = GameObject.Find("RoomManager").GetComponent<RoomManager>();
    }

    public void CheckCollisions()
    {
        // Every probe calls this, so the guard lets only the call that completes the fourth flag
        // go on.
        if (collisionsChecked[0] && collisionsChecked[1] && collisionsChecked[2] && collisionsChecked[3])
        {
            // Checkerboard parity: matching parity of x and y gives a full room and mixed parity
            // gives a hallway. For example, (2,4) and (3,5) are rooms and (2,3) is a hallway; a
            // fractional coordinate such as 1.5 counts as odd.
            if (transform.position.x % 2f == 0)
            {
                if (transform.position.y % 2f == 0)
                {
                    currentRoomType = true;
                }
                else
                {
                    currentRoomType = false;
                }
            }
            else
            {
                if (transform.position.y % 2f == 0)
                {
                    currentRoomType = false;
                }
                else
                {
                    currentRoomType = true;
                }
            }
            BeginFilter();
        }
    }
    private void BeginFilter()
    {
        // With no rooms placed yet, the first pick comes from EndRooms; after that, filterType
        // false turns room cells into end rooms.
        if (roomManager.currentRooms != 0)
        {
            if (currentRoomType == true && filterType == true)
            {
                StandardFilter(Rooms);

            }
            else
            {
                if (currentRoomType == false)
                {
                    HallwayFilter();
                }
                else
                {
                    EndFilter();
                }
            }
        }
        else
        {
            StandardFilter(EndRooms);
        }
    }

    private void StandardFilter(GameObject[] list)
    {
        // First pass keeps prefabs that have an opening toward every neighbour with a door.
        foreach (var room in list)
        {
            RoomData roomData = room.GetComponent<RoomData>();
            bool isValid = true;
            for (int i = 0; i < 4; i++)
            {
                if (neighborsWithDoors[i] && !roomData.openings[i])
                {
                    isValid = false;
                    break;
                }
            }
            if (isValid)
            {
                validRooms.Add(room);
            }
        }
        // Second pass runs backwards so RemoveAt keeps indices valid, and drops prefabs that would
        // open into an occupied neighbour without a door. For example, with doors [T,F,F,F] and
        // occupied [T,T,F,F], openings [T,F,T,F] survive and [T,T,F,F] fail at index 1.
        for (int i = validRooms.Count - 1; i >= 0; i--)
        {
            var room = validRooms[i];
            RoomData roomData = room.GetComponent<RoomData>();
            bool failed = false;
            for (int j = 0; j < 4; j++)
            {
                if ((roomData.openings[j] && neighborsOccupied[j] && !neighborsWithDoors[j]))
                {
                    failed = true;
                    break;
                }
            }
            if (failed)
            {
                validRooms.RemoveAt(i);
            }
        }
        if (validRooms.Count > 0)
        {
            GameObject selectedRoom = validRooms[Random.Range(0, validRooms.Count)];
            // The room count grows here and in EndFilter but not for hallways.
            roomManager.currentRooms++;
            PlaceRooms(selectedRoom);
            
        }
        else
        {
            EndFilter();
        }
    }
    private void EndFilter()
    {
        foreach (var room in EndRooms)
        {
            RoomData roomData = room.GetComponent<RoomData>();
            bool isValid = true;
            for (int i = 0; i < 4; i++)
            {
                // End rooms must match the neighbour doors exactly, which also rules out openings
                // toward occupied cells without doors.
                if (roomData.openings[i] != neighborsWithDoors[i])
                {
                    isValid = false;
                    break;
                }
            }
            if (isValid)
            {
                validRooms.Add(room);
            }
        }
        if (validRooms.Count > 0)
        {
            GameObject endPrefab = validRooms[Random.Range(0, validRooms.Count)];
            roomManager.currentRooms++;
            PlaceRooms(endPrefab);
        }
        else
        {
            // The reset still runs on failure, and then the placeholder is removed with no room in
            // its cell.
            roomManager.ResetActiveRoomPlacement();
            Destroy(gameObject);
        }
    }
    private void HallwayFilter()
    {
        foreach (var room in Hallways)
        {
            RoomData roomData = room.GetComponent<RoomData>();
            bool isValid = true;
            for (int i = 0; i < 4; i++)
            {
                if (neighborsWithDoors[i] && !roomData.openings[i])
                {
                    isValid = false;
                    break;
                }
            }
            if (isValid)
            {
                validRooms.Add(room);
            }
        }
        for (int i = validRooms.Count - 1; i >= 0; i--)
        {
            var room = validRooms[i];
            RoomData roomData = room.GetComponent<RoomData>();
            bool failed = false;
            for (int j = 0; j < 4; j++)
            {
                if ((roomData.openings[j] && neighborsOccupied[j] && !neighborsWithDoors[j]))
                {
                    failed = true;
                    break;
                }
            }
            if (failed)
            {
                validRooms.RemoveAt(i);
            }
        }
        if (validRooms.Count > 0)
        {
            GameObject hallwayPrefab = validRooms[Random.Range(0, validRooms.Count)];
            PlaceRooms(hallwayPrefab);
        }
        else
        {
            EndFilter();
        }
    }

    private void PlaceRooms(GameObject prefab)
    {
        Instantiate(prefab, transform.position, Quaternion.identity);
        roomManager.ResetActiveRoomPlacement();
        Destroy(gameObject);
    }
}
