/*
 * Drives the persistent player: reads Input System actions, moves the Rigidbody2D each physics
 * step, runs a timed dodge and handles interact-based actions inside triggers. Interact opens a
 * 0.3-second flag that OnTriggerStay2D consumes to swap weapons, take the staircase or drink a
 * potion. Other actions toggle cursor locking and cycle the frame-rate cap. Only the first
 * instance survives scene loads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using TMPro;
using UnityEngine.UI;

public class PlayerMovement : MonoBehaviour
{
    private static PlayerMovement instance;
    InputSystem_Actions inputActions;
    public float moveSpeed = 5f;
    public Animator animator;
    private Rigidbody2D rb;
    public GameObject weaponHolder;
    private InputAction move;
    private InputAction interact;
    private InputAction mouseDisable;
    private InputAction dodge;

    public Vector2 moveInput;
    private bool isDodging;
    private bool isDodgePressed;
    private bool dodgeCooldown;
    private bool canInteract = true;
    private bool isInteractPressed;
    private bool potionDrinking;
    public bool staircaseInteraction = true;
    public bool mouseDisabled;
    private bool isHoldingWeapon;
    public GameObject activeWeapon;
    private InputAction fpsToggle;
    private enum FPSMode { Uncapped, FPS60, FPS30 }
    private FPSMode currentMode = FPSMode.Uncapped;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        { Destroy(gameObject); }
        inputActions = new InputSystem_Actions();
        rb = GetComponent<Rigidbody2D>();

    }

    private void OnEnable()
    {
        move = inputActions.Player.Move;
        move.Enable();
        interact = inputActions.Player.Interact;
        interact.Enable();
        interact.started += Interact;
        mouseDisable = inputActions.Player.DisableMouse;
        mouseDisable.Enable();
        mouseDisable.performed += DisableMouse;
        dodge = inputActions.Player.Dodge;
        dodge.Enable();
        // Dodge only sets a flag here; FixedUpdate acts on it so the impulse is applied in a
        // physics step.
        dodge.performed += ctx => isDodgePressed = true;
        fpsToggle = inputActions.Player.FPSToggle;
        fpsToggle.Enable();
        fpsToggle.performed += OnToggleFPS;
    }

    private void OnDisable()
    {
        move?.Disable();
        interact?.Disable();
        mouseDisable?.Disable();
        dodge?.Disable();
        fpsToggle?.Disable();
        if (fpsToggle != null)
        {
            fpsToggle.performed -= OnToggleFPS;
        }
    }

    void Update()
    {
        moveInput = move.ReadValue<Vector2>();
        if (mouseDisabled) {
            Cursor.visible = false;
            Cursor.lockState = CursorLockMode.Locked;
        }
        else {
            Cursor.visible = true;
            Cursor.lockState = CursorLockMode.None;
        }
    }

   void FixedUpdate()
    {
        if (!isDodging)
        {
            // Per-step displacement: with moveSpeed 5, fixedDeltaTime 0.02 and input (1,0), the
            // body moves 0.1 units.
            Vector2 displacement = moveSpeed * Time.fixedDeltaTime * moveInput;
            // A zero transition time switches walk and idle instantly; both this choice and the
            // movement are skipped during a dodge.
            animator.CrossFade(displacement.sqrMagnitude > 0 ? "CyrusWalkingV2" : "CyrusIdleV2", 0);
            rb.MovePosition(rb.position + displacement);
        }

        if (isDodgePressed && !dodgeCooldown)
        {
            PerformDodge();
        }
    }
    
   void PerformDodge()
    {
        isDodging = true;
        animator.CrossFade("CyrusDodge", 0);
        // Dodges along the normalised input, or with no input along the facing given by the sign
        // of localScale.x, which PlayerRotate sets.
        Vector2 dashDir = moveInput.sqrMagnitude > 0 ? moveInput.normalized : new Vector2(Mathf.Sign(transform.localScale.x), 0);
        // Clearing velocity first makes every dodge start from rest; at the default moveSpeed the
        // impulse is 12.5.
        rb.linearVelocity = Vector2.zero;
        rb.AddForce(dashDir * (moveSpeed * 2.5f), ForceMode2D.Impulse);
        StartCoroutine(DodgeCooldown());
    }
    
   /// <summary>
   /// Timeline from the dodge: normal movement returns at 0.3 s, the press flag clears at 0.9 s and
   /// a new dodge is allowed at 1.0 s. Presses before 0.9 s are therefore discarded, while a press
   /// between 0.9 and 1.0 s fires as soon as the cooldown ends.
   /// </summary>
   IEnumerator DodgeCooldown()
    {
        dodgeCooldown = true;
        yield return new WaitForSeconds(0.3f);
        isDodging = false;
        yield return new WaitForSeconds(0.6f);
        isDodgePressed = false;
        yield return new WaitForSeconds(0.1f);
        dodgeCooldown = false;
        isDodging = false;
    }
    private void DisableMouse(InputAction.CallbackContext context)
    {
        mouseDisabled = !mouseDisabled;
    }
    private void Interact(InputAction.CallbackContext context)
    {
        // A press counts only after the previous 0.3-second window has expired; ResetInteract ends
        // the window whether or not a trigger used it.
        if (canInteract && !isInteractPressed)
        {
            canInteract = false;
            isInteractPressed = true;
            StartCoroutine(ResetInteract());
        }
    }
    IEnumerator ResetInteract()
    {
        yield return new WaitForSeconds(0.3f);
        canInteract = true;
        isInteractPressed = false;
    }
    private void OnTriggerStay2D(Collider2D other)
    {
        if (other.CompareTag("Weapon") && isInteractPressed)
        {
            isInteractPressed = false;
            if (isHoldingWeapon)
            {
                // The held weapon is a child of this persistent object, so it is unparented first.
                // MoveGameObjectToScene accepts only root objects, and it returns the weapon to
                // the active scene so it stays behind.
                activeWeapon.transform.parent = null;
                SceneManager.MoveGameObjectToScene(activeWeapon, SceneManager.GetActiveScene());
                activeWeapon.transform.localScale = new Vector3(1, activeWeapon.transform.localScale.y, activeWeapon.transform.localScale.z);
                activeWeapon.transform.rotation = Quaternion.Euler(0, 0, 0);
                activeWeapon.GetComponent<BoxCollider2D>().enabled = true;
                activeWeapon.GetComponent<ConstructWeapon>().isHeld = false;
            }
            other.transform.position = weaponHolder.transform.position;
            other.transform.parent = transform;
            activeWeapon = other.gameObject;
            // The collider stays off while the weapon is held and is turned back on when it is
            // dropped, so only loose weapons raise triggers.
            activeWeapon.GetComponent<BoxCollider2D>().enabled = false;
            // With the player at scale x 1, the weapon's x scale becomes -1; otherwise its scale
            // is left as it was.
            if (transform.localScale.x == 1)
            {
                activeWeapon.transform.localScale = new Vector3(transform.localScale.x * -1, activeWeapon.transform.localScale.y, activeWeapon.transform.localScale.z);
            }
            activeWeapon.GetComponent<ConstructWeapon>().isHeld = true;
            isHoldingWeapon = true;
        }
        if (other.CompareTag("Staircase") && isInteractPressed && staircaseInteraction)
        {
            isInteractPressed = false;
            // Cleared so the dungeon load runs once; nothing in this class sets it true again.
            staircaseInteraction = false;
            GameObject.Find("RoomManager").GetComponent<SingletonManager>().LoadNewDungeon();
        }
        if (other.CompareTag("HealthPotion") && isInteractPressed && !potionDrinking)
        {
            potionDrinking = true;
            Destroy(other.gameObject);
            PlayerHealth playerHealth = gameObject.GetComponent<PlayerHealth>();
            // Heals 25, capped at 100: 90 becomes 115, then 100. potionDrinking blocks another
            // potion for one second.
            playerHealth.health += 25;
            if (playerHealth.health > 100)
            {
                playerHealth.health = 100;
            }
            StartCoroutine(ResetPotionDrink());
        }
    }
    IEnumerator ResetPotionDrink()
    {
        yield return new WaitForSeconds(1f);
        potionDrinking = false;
    }
    private void OnToggleFPS(InputAction.CallbackContext context)
    {
        // Cycles Uncapped, 60, 30, then Uncapped again; no setting is applied at startup, so the
        // first toggle gives 60.
        currentMode = (FPSMode)(((int)currentMode + 1) % 3);

        switch (currentMode)
        {
            case FPSMode.Uncapped:
                // vSync is turned off in each mode because Unity ignores targetFrameRate while
                // vSync is on; -1 uses the platform default rate.
                QualitySettings.vSyncCount = 0;
                Application.targetFrameRate = -1;
                break;
            case FPSMode.FPS60:
                QualitySettings.vSyncCount = 0;
                Application.targetFrameRate = 60;
                break;
            case FPSMode.FPS30:
                QualitySettings.vSyncCount = 0;
                Application.targetFrameRate = 30;
                break;
        }
    }
    
}
