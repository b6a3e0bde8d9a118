/*
 * Removes this object on the first frame in which RoomManager reports placingRooms as false, which
 * can be its very first Update.
 */
using UnityEngine;

public class DoorDestroy : MonoBehaviour
{
    private RoomManager roomManager;
    void Start()
    {
        roomManager = GameObject.Find("RoomManager").GetComponent<RoomManager>();
    }

    // Update is called once per frame
    void Update()
    {
        if (roomManager.placingRooms == false)
        {
        Destroy(gameObject);
        }
    }
}
