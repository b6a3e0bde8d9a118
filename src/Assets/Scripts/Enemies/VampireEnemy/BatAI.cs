/*
 * Flies a bat from its spawn point to where the player stood when it spawned, then back again,
 * destroying it on return. On the way back it is dimmed and its BatDamage hitbox is switched off,
 * so it can only hurt the player on the outbound leg.
 */
using UnityEngine;

public class BatAI : MonoBehaviour
{
    [SerializeField] private BatDamage batDamage;
    [SerializeField] private SpriteRenderer spriteRenderer;
    private GameObject player;

    public bool returning;
    public int moveSpeed;
    private Vector2 startPosition;
    private Vector2 targetPosition;

    private void Start()
    {
        player = GameObject.Find("Cyrus");

        startPosition = new Vector2(transform.position.x, transform.position.y);
        targetPosition = new Vector2(player.transform.position.x, player.transform.position.y);
    }

    private void Update()
    {
        if(!returning)
        {
            transform.position = Vector3.MoveTowards(transform.position, targetPosition, moveSpeed * Time.deltaTime);

            // The target is fixed in Start, so the bat does not follow a player who moves away.
            // Being within 0.1 units counts as arrival.
            if(Vector3.Distance(transform.position, targetPosition) < 0.1f)
            {
                returning = true;
            }
        }
        else
        {
            spriteRenderer.color = new Color32(188, 188, 188, 150);
            batDamage.hitbox.enabled = false;
            transform.position = Vector3.MoveTowards(transform.position, startPosition, moveSpeed * Time.deltaTime);

            if(Vector3.Distance(transform.position, startPosition) < 0.1f)
            {
                Destroy(gameObject);
            }
        }
    }
}
