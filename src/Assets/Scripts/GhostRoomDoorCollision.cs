/*
 * Probes one direction of a ghost room at startup. It overlaps a 0.1-radius circle at its own
 * position and records a Door-tagged hit as a neighbour door and a RoomBoundaries hit as an
 * occupied neighbour, in the slot given by direction. It then marks that slot checked and asks the
 * ghost room to try filtering.
 */
using UnityEngine;

public class GhostRoomDoorCollision : MonoBehaviour
{
    [SerializeField] private int direction;
    [SerializeField] private GhostRoom ghostRoom;

    void Start()
    {

        Collider2D[] colliders = Physics2D.OverlapCircleAll(transform.position, 0.1f);

        bool isDoor = false;
        bool isRoomBoundary = false;

        foreach (Collider2D collider in colliders)
        {
            if (collider.CompareTag("Door"))
            {
                isDoor = true;
            }
            else if (collider.CompareTag("RoomBoundaries"))
            {
                isRoomBoundary = true;
            }
            if (isDoor && isRoomBoundary)
            {
                break;
            }

        }

        if (isDoor)
        {
            ghostRoom.neighborsWithDoors[direction] = true;
        }
        if (isRoomBoundary)
        {
            ghostRoom.neighborsOccupied[direction] = true;
        }
        ghostRoom.collisionsChecked[direction] = true;
        ghostRoom.CheckCollisions();

    }
}
