/*
 * Four door flags, index-matched with GhostRoom's neighbour arrays during filtering.
 */
using UnityEngine;

public class RoomData : MonoBehaviour
{
    public bool[] openings = new bool[4];
}
