/*
 * Controls an enemy that, once Run is called, wanders between random points around roomCenter and
 * turns into a bat every 6–9 seconds. SpawnBat hides the sprite and collider, spawns the bat and
 * waits until it is destroyed before showing the enemy again. While the bat is out, both movement
 * and the countdown are paused. Each immunity period adds 0.75 s to the countdown once.
 */
using System.Collections;
using UnityEngine;

public class VampireAI : MonoBehaviour
{
    [SerializeField] private GameObject bat;
    [SerializeField] private SpriteRenderer spriteRenderer;
    [SerializeField] private BoxCollider2D boxCollider2D;
    [SerializeField] private EnemyHealth enemyHealth;

    private bool active;
    private bool batActive;
    private bool movingToPosition;
    public Vector2 roomCenter;
    private Vector3 targetPosition;
    private float moveSpeed = 5f;

    public float batTimer;
    private bool addingTime;

    public void Run()
    {
        active = true;

        ResetBatTimer();
    }

    private void FixedUpdate()
    {
        if(!active)
        {
            return;
        }

        if(!movingToPosition && !batActive)
        {
            movingToPosition = true;
            // The target lies within 10 units left or right of roomCenter and between 4 below and
            // 5 above it, keeping the enemy's own z.
            targetPosition = new Vector3(Random.Range(roomCenter.x - 10f, roomCenter.x + 10f), Random.Range(roomCenter.y - 4f, roomCenter.y + 5f), transform.position.z);
        }

        if(movingToPosition && !batActive && !enemyHealth.takingKnockback)
        {
            // Inside FixedUpdate, Time.deltaTime returns the fixed step, so this moves moveSpeed
            // units per second.
            transform.position = Vector3.MoveTowards(transform.position, targetPosition, moveSpeed * Time.deltaTime);

            if(Vector3.Distance(transform.position, targetPosition) < .1f)
            {
                movingToPosition = false;
            }
        }
    }

    private void Update()
    {
        if(!active || batActive)
        {
            return;
        }

        if(enemyHealth.isImmune && !addingTime)
        {
            Debug.Log(batTimer);
            AddTime(0.75f);
        }
        else if(!enemyHealth.isImmune)
        {
            addingTime = false;
        }

        batTimer -= Time.deltaTime;

        if(batTimer <= 0)
        {
            StartCoroutine(SpawnBat());
            ResetBatTimer();
        }
    }

    private IEnumerator SpawnBat()
    {
        batActive = true;
        spriteRenderer.enabled = false;
        boxCollider2D.enabled = false;

        GameObject spawnedBat = Instantiate(bat, transform.position, Quaternion.identity);

        // Unity's overloaded null check becomes true once the bat object has been destroyed.
        while(spawnedBat != null)
        {
            yield return null;
        }

        batActive = false;
        spriteRenderer.enabled = true;
        boxCollider2D.enabled = true;
    }

    public void AddTime(float time)
    {
        addingTime = true;
        batTimer += time;
    }

    private void ResetBatTimer()
    {
        batTimer = Random.Range(6f, 9f);
    }
}
