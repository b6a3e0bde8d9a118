/*
 * Each frame, writes RoomManager's static kill count into this object's text label.
 */
using TMPro;
using UnityEngine;

public class EnemiesKilled : MonoBehaviour
{
    [SerializeField] TextMeshProUGUI text;

    void Update()
    {
        text.text = string.Format("Enemies Killed: {0}", RoomManager.enemiesKilled);
    }
}
