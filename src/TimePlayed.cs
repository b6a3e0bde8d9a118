/*
 * Shows RoomManager's play time each frame in whole minutes and seconds; for example, 125.6 rounds
 * to 126, shown as 2m 6s.
 */
using TMPro;
using UnityEngine;

public class TimePlayed : MonoBehaviour
{
    [SerializeField] TextMeshProUGUI text;

    void Update()
    {
        int roundedTime = Mathf.RoundToInt(RoomManager.timePlayed);
        int minutes = roundedTime / 60;
        int seconds = roundedTime % 60;
        text.text = string.Format("Time Played: {0}m {1}s", minutes, seconds);
    }
}
