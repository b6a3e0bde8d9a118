/*
 * Handles hits on an enemy from the player's held blade. Each accepted trigger contact rolls a
 * one-in-ten critical, spawns a coloured damage popup and knocks the enemy away from the player.
 * It then subtracts the damage and destroys the enemy at zero health. After a hit the enemy stays
 * immune until the player's attackDamageEnabled flag drops, so one swing lands once. HealthScale
 * raises the starting health with depth and then adjusts it for difficulty.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class EnemyHealth : MonoBehaviour
{
    private PlayerAttack playerAttack;
    private Color orangeColor = new Color32(219, 171, 14, 255);
    private Color redColor = new Color32(229, 55, 53, 255);

    [Header("Knockback")]
    private Rigidbody2D rb;
    public bool takingKnockback;
    public float knockbackCooldown;
    public float knockbackForce;

    [Header("Health Timings")]
    private float baseHealth;
    public float health;
    public bool isImmune;

    [Header("Damage Text")]
    [SerializeField] private GameObject damagePopup;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.CompareTag("Blade") && !isImmune)
        {
            ConstructWeapon weapon = other.transform.parent.gameObject.GetComponent<ConstructWeapon>();
            WeaponDamage weaponDamage = weapon.GetComponentInChildren<WeaponDamage>();
            // The attack component is kept in a field because ImmunityTime keeps polling it after
            // this method returns.
            playerAttack = GameObject.Find("Cyrus").GetComponent<PlayerAttack>();

            if(weapon.isHeld && playerAttack.attackDamageEnabled)
            {
                float damageDealt = weaponDamage.attackDamage;

                GameObject damagePopupObject = Instantiate(damagePopup, transform.position, Quaternion.identity);
                var popupText = damagePopupObject.GetComponent<TextMeshPro>();
                var popup = damagePopupObject.GetComponent<DamagePopup>();

                // Random.Range with int arguments excludes the upper bound, so 0 comes up one time
                // in ten.
                if(Random.Range(0, 10) == 0) //Critical Hit
                {
                    popupText.color = redColor;
                    // A critical adds a fifth of the damage, but at least 1: 10 damage becomes 12,
                    // and 3 damage becomes 4.
                    damageDealt += Mathf.Max(1f, damageDealt / 5f);
                    popup.StartPopup(14);

                    // Critical knockback is a third stronger, so a force of 6 becomes 8.
                    Knockback(knockbackForce + knockbackForce / 3);
                }
                else //Hit
                {
                    popupText.color = orangeColor;
                    popup.StartPopup(10);

                    Knockback(knockbackForce);
                }
                
                health -= damageDealt;
                popupText.text = damageDealt.ToString();

                if(health <= 0)
                {
                    RoomManager.enemiesKilled++;
                    Destroy(gameObject);
                }

                StartCoroutine(ImmunityTime());
            }
        }
    }

    private System.Collections.IEnumerator ImmunityTime()
    {
        isImmune = true;

        // Immunity ends on the first frame after the swing's damage phase is over.
        while(playerAttack.attackDamageEnabled)
        {
            yield return null;
        }

        isImmune = false;
    }

    public void HealthScale(int difficulty, int depth)
    {
        if(depth == 1) //For first level, only adjust for difficulty
        {
            HealthDifficultyAdjust(difficulty, depth);
            return;
        }

        // Only exact starting values of 10 and 7 are scaled by depth, and any other health goes
        // straight to the difficulty step. For example, depth 2 with health 10 gives 10 × 1.165² ≈
        // 13.57.
        baseHealth = health;

        if(baseHealth == 10) //Scale only 'basic' enemies
        {
            health = baseHealth * Mathf.Pow(1.165f, depth);
        }
        else if(baseHealth == 7) //Scale certain type of enemies less
        {
            health = baseHealth * Mathf.Pow(1.14f, depth);
        }

        HealthDifficultyAdjust(difficulty, depth); //Adjust for Difficulty
    }

    private void HealthDifficultyAdjust(int difficulty, int depth)
    {
        // Difficulty codes 2 and 6 change health by a quarter: health 12 becomes 15 on code 2 and
        // 9 on code 6. Code 4 and any other value leave it unchanged.
        if(difficulty == 2) //Hard => Display as Normal to the player
        {
            health += health / 4;
        }
        else if(difficulty == 4) //Normal => Nothing
        {
            return;
        }
        else if(difficulty == 6) //Easy => Display as Hard to the player
        {
            health -= health / 4;
        }
    }

    private void Knockback(float knockbackForce)
    {
        // SludgeAI and VampireAI stop steering while this flag is set. Velocity is zeroed first so
        // that the impulse does not add to the existing motion.
        takingKnockback = true;
        rb = gameObject.GetComponent<Rigidbody2D>();
        rb.linearVelocity = Vector2.zero;

        GameObject player = GameObject.Find("Cyrus");

        Vector2 knockbackDirection = (transform.position - player.transform.position).normalized;
        rb.AddForce(knockbackDirection * knockbackForce, ForceMode2D.Impulse);
        // After knockbackCooldown seconds the flag clears and the body is stopped, so movement
        // resumes from rest.
        Invoke("KnockbackCooldown", knockbackCooldown);
    }

    private void KnockbackCooldown()
    {
        takingKnockback = false;
        rb.linearVelocity = Vector2.zero;
    }
}
