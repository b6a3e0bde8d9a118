/*
 * Drives an enemy that walks straight at the player and spits at intervals. FixedUpdate faces and
 * moves it toward the player unless EnemyHealth reports knockback. Update counts down a random 3–6
 * second timer, and each immunity period adds 0.3 s to it once. When the timer runs out, Update
 * starts the spit coroutine. That coroutine waits for spawnSpit to be set through SpitBoolean
 * before it creates the projectile, then waits for the spit animation to end.
 */
using System.Collections;
using UnityEngine;

public class SludgeAI : MonoBehaviour
{
    [SerializeField] private EnemyHealth enemyHealth;
    [SerializeField] private GameObject spit;
    private GameObject player;
    private Rigidbody2D rb;

    public bool spawnSpit;
    public Animator animator;

    public float moveSpeed;
    public float spitTimer;
    private bool addingTime;

    private void Start()
    {
        player = GameObject.Find("Cyrus");
        rb = gameObject.GetComponent<Rigidbody2D>();

        ResetSpitTimer();
    }

    private void FixedUpdate()
    {
        if(player.transform.position.x < gameObject.transform.position.x)
        {
            transform.localScale = new Vector3(1f, transform.localScale.y, transform.localScale.x);
        }
        else
        {
            transform.localScale = new Vector3(-1f, transform.localScale.y, transform.localScale.x);
        }

        Vector2 direction = ((Vector2)player.transform.position - rb.position).normalized;

        if(!enemyHealth.takingKnockback)
        {
            rb.MovePosition(rb.position + moveSpeed * Time.fixedDeltaTime * direction);
        }
    }

    private void SpitBoolean()
    {
        spawnSpit = true;
    }

    private void Update()
    {
        // addingTime limits the 0.3 s bonus to one per immunity period and is cleared once
        // immunity ends. As a result, each separate hit delays the next spit.
        if(enemyHealth.isImmune && !addingTime)
        {
            Debug.Log(spitTimer);
            AddTime(0.3f);
        }
        else if(!enemyHealth.isImmune)
        {
            addingTime = false;
        }

        spitTimer -= Time.deltaTime;

        if(spitTimer <= 0)
        {
            StartCoroutine(SpitAttack());
            // The timer is reset at once, so the next countdown runs while this spit is still
            // playing.
            ResetSpitTimer();
        }
    }

    private IEnumerator SpitAttack()
    {
        animator.CrossFade("SlimeSpit", 0);

        while(!spawnSpit)
        {
            yield return null;
        }

        spawnSpit = false;
        Instantiate(spit, rb.position, Quaternion.identity);

        // Returns to walking only after the spit clip has played once through, or after another
        // state has taken over.
        while(animator.GetCurrentAnimatorStateInfo(0).IsName("SlimeSpit") && animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1)
        {
            yield return null;
        }

        animator.CrossFade("SlimeWalking", 0);
    }

    public void AddTime(float time)
    {
        addingTime = true;
        spitTimer += time;
    }

    private void ResetSpitTimer()
    {
        spitTimer = Random.Range(3f, 6f);
    }
}
