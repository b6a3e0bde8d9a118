/*
 * Copies the player's health into a UI slider every frame, and the slider's own range decides how
 * full it looks.
 */
using UnityEngine;
using UnityEngine.UI;

public class HealthBar : MonoBehaviour
{
    public Slider slider;
    private PlayerHealth playerHealth;

    private void Start()
    {
        playerHealth = GameObject.Find("Cyrus").GetComponent<PlayerHealth>();
    }

    private void Update()
    {
        slider.value = playerHealth.health;
    }
}
