/*
 * Runs the weapon swing when the Attack input fires. The coroutine runs one swing at a time and
 * only with an active weapon. It locks rotation, enables attackDamageEnabled and rotates the
 * weapon to attackDegrees over totalDuration. It then disables damage and swings back over 60% of
 * totalDuration. EnemyHealth reads the flag both to accept a hit and to end its immunity.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using System.Collections;

public class PlayerAttack : MonoBehaviour
{
    private InputSystem_Actions inputActions;
    [SerializeField] private PlayerMovement playerMovement;
    [SerializeField] private PlayerRotate playerRotate;
    private InputAction attack;

    public float maxSpeedDuration = 0.2f,
                totalDuration = 0.5f;
                
    public int attackDegrees;
    public float exponentialSpeed = 2;

    private bool isAttacking;
    public bool attackDamageEnabled;

    private void Awake()
    {
        inputActions = new InputSystem_Actions();
    }

    private void OnEnable()
    {
        attack = inputActions.Player.Attack;
        attack.Enable();

        // Each press starts a new coroutine, and the isAttacking check at its top drops presses
        // made during a swing.
        attack.performed += _ => StartCoroutine(Attack());
    }

    private void OnDisable()
    {
        attack.Disable();
    }

    private IEnumerator Attack()
    {
        if(playerMovement.activeWeapon == null || isAttacking)
        {
            yield break;
        }

        isAttacking = true;
        playerRotate.disableRotate = true;
        attackDamageEnabled = true;


        Transform weaponTransform = playerMovement.activeWeapon.transform;
        // The sign follows facing: with attackDegrees 90, localScale.x 1 aims at −90 and −1 aims
        // at +90.
        float targetRotation = attackDegrees * -transform.localScale.x;

        float elapsedTime = 0f;

        while(elapsedTime < totalDuration)
        {
            elapsedTime += Time.deltaTime;

            float t;

            if(elapsedTime < maxSpeedDuration)
            {
                // The swing eases in: with exponentialSpeed 2 and maxSpeedDuration 0.2, t is 0.25
                // at 0.1 s. It reaches the full angle at 0.2 s and holds it there.
                t = Mathf.Pow(elapsedTime / maxSpeedDuration, exponentialSpeed);
            }
            else
            {
                t = 1f;
            }

            float angle = Mathf.LerpAngle(0f, targetRotation, t);
            weaponTransform.rotation = Quaternion.Euler(0f, 0f, angle);

            yield return null;
        }

        weaponTransform.rotation = Quaternion.Euler(0f, 0f, targetRotation);
        attackDamageEnabled = false;
        elapsedTime = 0f;

        while(elapsedTime < totalDuration * 0.6f)
        {
            elapsedTime += Time.deltaTime;

            float t = elapsedTime / (totalDuration * 0.6f);

            float angle = Mathf.LerpAngle(targetRotation, 0f, t);
            weaponTransform.rotation = Quaternion.Euler(0f, 0f, angle);

            yield return null;
        }

        weaponTransform.rotation = Quaternion.Euler(0f, 0f, 0f);

        playerRotate.disableRotate = false;

        isAttacking = false;
    }
}
