/*
 * A projectile aimed at the player's position at the moment it spawns, which then flies at
 * spitSpeed in a straight line. On contact with the player it subtracts damage from their health
 * and removes itself. If it hits nothing, it removes itself after five seconds.
 */
using System.Collections;
using UnityEngine;

public class SludgeSpitDamage : MonoBehaviour
{
    private GameObject player;
    private Rigidbody2D rb;

    public float damage;
    public float spitSpeed;

    [System.Obsolete]
    private void Start()
    {
        player = GameObject.Find("Cyrus");

        rb = GetComponent<Rigidbody2D>();
        Vector2 direction = (player.transform.position - transform.position).normalized;
        rb.velocity = direction * spitSpeed;

        StartCoroutine(SpitTimer());
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.CompareTag("Player"))
        {
            PlayerHealth playerHealth = other.GetComponent<PlayerHealth>();
            playerHealth.health -= damage;

            Destroy(gameObject);
        }
    }

    private IEnumerator SpitTimer()
    {
        yield return new WaitForSeconds(5);
        Destroy(gameObject);
    }
}
