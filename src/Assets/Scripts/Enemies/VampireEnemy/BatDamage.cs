/*
 * Subtracts damage from the player once per bat, because the hitbox is disabled after the first
 * hit so it cannot hit again.
 */
using UnityEngine;

public class BatDamage : MonoBehaviour
{
    public float damage;
    public BoxCollider2D hitbox;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.CompareTag("Player") && hitbox.enabled)
        {
            PlayerHealth playerHealth = other.GetComponent<PlayerHealth>();
            playerHealth.health -= damage;

            hitbox.enabled = false;
        }
    }
}
