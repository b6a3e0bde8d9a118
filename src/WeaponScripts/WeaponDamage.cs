/*
 * Computes a weapon's attack damage, attack speed and player speed from its hilt type, its handle
 * and blade material names and the blade's BladeDamage values, once ConstructWeapon calls Run.
 * Each frame it fills the stats texts once they are found. While held, it pushes speed and attack
 * duration onto the player's movement and attack components. While not held, it colours each text
 * by comparing against the WeaponDamage in the player's hierarchy.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class WeaponDamage : MonoBehaviour
{
    SpriteRenderer bladeMaterial;
    SpriteRenderer handleMaterial;
    ConstructWeapon constructWeapon;
    PlayerAttack playerAttack;
    PlayerMovement playerMovement;
    BladeDamage bladeDamage;
    GameObject player;
    [Header("Weapon Stats")]
    public float attackDamage;
    public float attackSpeed;
    public float playerSpeed;
    float materialAttackDamageModifier;
    float materialPlayerSpeedModifier;
    TextMeshPro damageText;
    TextMeshPro playerSpeedText;
    TextMeshPro attackSpeedText;
    Color green = new Color32(0, 145, 34, 255);
    Color red = new Color32(198, 44, 63, 255);
    Color blue = new Color32(50, 76, 91, 255);
    /// <summary>
    /// Set once the stats texts have been filled, so the lookup stops.
    /// </summary>
    bool changedWeaponStats = false;

    public void Run()
    {
        // Assumes this blade sits under a ConstructWeapon whose handle is already set.
        constructWeapon = transform.parent.GetComponent<ConstructWeapon>();
        handleMaterial = constructWeapon.handle.GetComponentInChildren<SpriteRenderer>();
        bladeMaterial = gameObject.GetComponent<SpriteRenderer>();
        bladeDamage = gameObject.GetComponent<BladeDamage>();

        player = GameObject.Find("Cyrus");
        playerAttack = player.GetComponent<PlayerAttack>();
        playerMovement = player.GetComponent<PlayerMovement>();

        UpdateStats();
    }

    /// <summary>
    /// Stats are added to the inspector values rather than assigned, so each call adds again. A
    /// material name matching no case keeps the previous modifiers: zero for the handle, and the
    /// handle's values for the blade.
    /// </summary>
    void UpdateStats() // material weapon scale: rusty > pigIron > bone > bronze > steel > cobalt > peridot > mithril
    {
        // Accessing .material gives an instance whose name ends in " (Instance)", which is
        // stripped before matching.
        switch (handleMaterial.material.name.Replace(" (Instance)", ""))
        {
            case "Rusty":
                materialAttackDamageModifier = 0f;
                materialPlayerSpeedModifier = 0f;
                break;
            case "PigIron":
                materialAttackDamageModifier = 1f;
                materialPlayerSpeedModifier = 0f;
                break;
            case "Bone":
                materialAttackDamageModifier = 2f;
                materialPlayerSpeedModifier = 1f;
                break;
            case "Bronze":
                materialAttackDamageModifier = 3f;
                materialPlayerSpeedModifier = -1f;
                break;
            case "Steel":
                materialAttackDamageModifier = 5f;
                materialPlayerSpeedModifier = -1f;
                break;
            case "Cobalt":
                materialAttackDamageModifier = 8f;
                materialPlayerSpeedModifier = 1f;
                break;
            case "Peridot":
                materialAttackDamageModifier = 16f;
                materialPlayerSpeedModifier = 0.5f;
                break;
            case "Mithril":
                materialAttackDamageModifier = 40f;
                materialPlayerSpeedModifier = 3f;
                break;
        }

        // For example, a spear with a Bone handle gets 1 + 2 damage, 3 attack speed and 1 - 0.5 =
        // 0.5 player speed from this step; the halberd adds no attack speed.
        switch (constructWeapon.chosenHilt)
        {
            case 0: // Spear
                attackDamage += 1 + materialAttackDamageModifier;
                attackSpeed += 3;
                playerSpeed += materialPlayerSpeedModifier - 0.5f;
                break;

            case 1: // Broadsword
                attackDamage += materialAttackDamageModifier;
                attackSpeed += 7;
                playerSpeed += materialPlayerSpeedModifier;
                break;

            case 2: //Halberd
                attackDamage += 6 + materialAttackDamageModifier;
                playerSpeed += materialPlayerSpeedModifier - 2.5f;
                break;

            case 3: // Greatsword
                attackDamage += 3 + materialAttackDamageModifier;
                attackSpeed += 4;
                playerSpeed += materialPlayerSpeedModifier - 1.5f;
                break;
        }

        switch (bladeMaterial.material.name.Replace(" (Instance)",""))
        {
            case "Rusty":
                materialAttackDamageModifier = 0f;
                materialPlayerSpeedModifier = 0f;
                break;
            case "PigIron":
                materialAttackDamageModifier = 2f;
                materialPlayerSpeedModifier = 0f;
                break;
            case "Bone":
                materialAttackDamageModifier = 2f;
                materialPlayerSpeedModifier = 0.5f;
                break;
            case "Bronze":
                materialAttackDamageModifier = 4f;
                materialPlayerSpeedModifier = -1f;
                break;
            case "Steel":
                materialAttackDamageModifier = 7f;
                materialPlayerSpeedModifier = 0f;
                break;
            case "Cobalt":
                materialAttackDamageModifier = 14f;
                materialPlayerSpeedModifier = 1.5f;
                break;
            case "Peridot":
                materialAttackDamageModifier = 28f;
                materialPlayerSpeedModifier = 0.5f;
                break;
            case "Mithril":
                materialAttackDamageModifier = 62f;
                materialPlayerSpeedModifier = 2f;
                break;
        }

        // Continuing the example, a Cobalt blade adds 14 damage and 1.5 player speed. That gives
        // 17 damage and 2 player speed before the blade's own values are added.
        attackDamage += bladeDamage.attackDamage + materialAttackDamageModifier;
        attackSpeed += bladeDamage.attackSpeed;
        playerSpeed += materialPlayerSpeedModifier + bladeDamage.playerSpeed;
    }

    void Update()
    {

        // Retried each frame until the damage and player-speed texts are both found.
        if (!changedWeaponStats)
        {
            damageText = transform.parent.Find("StatsBackground/DamageText").GetComponent<TextMeshPro>();
            playerSpeedText = transform.parent.Find("StatsBackground/PlayerSpeedText").GetComponent<TextMeshPro>();
            attackSpeedText= transform.parent.Find("StatsBackground/AttackSpeedText").GetComponent<TextMeshPro>();

            if (damageText != null && playerSpeedText != null)
            {
                damageText.text = attackDamage.ToString();
                // Speeds are shown doubled and without sign.
                playerSpeedText.text = Mathf.Abs(playerSpeed * 2f).ToString();
                attackSpeedText.text = Mathf.Abs(attackSpeed * 2f).ToString();
                changedWeaponStats = true;
            }
        }
        if (constructWeapon.isHeld)
        {
            // Move speed is a base of 9 plus this weapon's bonus. Attack duration starts at 0.8,
            // drops 0.1 s per attack-speed point and never goes below 0.05; for example, 7 gives
            // 0.1 and 8 or more gives 0.05.
            playerMovement.moveSpeed = 9f + playerSpeed;
            playerAttack.totalDuration = Mathf.Max(0.05f, 0.8f - (attackSpeed / 10));
        }
        else
        {
            // The first WeaponDamage found in the player's hierarchy stands for the held weapon;
            // without one, the colours stay as they are.
            WeaponDamage heldObject = player.transform.GetComponentInChildren<WeaponDamage>();
            if (heldObject != null)
            {
                // Green means this weapon's value is higher than the held one's, red lower and
                // blue equal, for each of the three stats.
                if (heldObject.attackDamage < attackDamage) { damageText.color = green; }
                else if (heldObject.attackDamage > attackDamage) { damageText.color = red; }
                else { damageText.color = blue; }

                if (heldObject.playerSpeed < playerSpeed) { playerSpeedText.color = green; }
                else if (heldObject.playerSpeed > playerSpeed) { playerSpeedText.color = red; }
                else { playerSpeedText.color = blue; }

                if (heldObject.attackSpeed < attackSpeed) { attackSpeedText.color = green; }
                else if (heldObject.attackSpeed > attackSpeed) { attackSpeedText.color = red; }
                else { attackSpeedText.color = blue; }
            }
        }
    }
}
