/*
 * On waking, sets time back to normal speed, destroys the RoomManager, Cyrus and GameCamera
 * objects, then destroys itself.
 */
using UnityEngine;

public class MainMenuReset : MonoBehaviour
{
    void Awake()
    {
        Time.timeScale = 1.0f;
        Destroy(GameObject.Find("RoomManager"));
        Destroy(GameObject.Find("Cyrus"));
        Destroy(GameObject.Find("GameCamera"));
        Destroy(gameObject);
    }
}
