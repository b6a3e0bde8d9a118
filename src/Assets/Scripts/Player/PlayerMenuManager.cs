/*
 * Toggles the pause menu on the Escape input. Each press flips isPaused, shows or hides the menu
 * and sets timeScale to 0 or 1. When the menu opens, the main menu button is selected one frame
 * later. Presses are ignored until RoomManager reports loadPlayer, and also while the player is
 * dead.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;

public class PlayerMenuManager : MonoBehaviour
{
    private InputSystem_Actions inputActions;
    private InputAction escape;
    private RoomManager roomManager;
    private bool isPaused;

    [SerializeField] private GameObject pauseMenu;
    [SerializeField] private GameObject mainMenuButton;

    private void Awake()
    {
        inputActions = new InputSystem_Actions();
        roomManager = GameObject.Find("RoomManager").GetComponent<RoomManager>();
    }

    private void OnEnable()
    {
        escape = inputActions.Player.Escape;
        escape.Enable();

        escape.performed += Pause;
    }

    private void OnDisable()
    {
        escape?.Disable();
        escape.performed -= Pause;
    }

    private void Pause(InputAction.CallbackContext context)
    {
        if(roomManager.loadPlayer && !PlayerHealth.isDead)
        {
            isPaused = !isPaused;
            pauseMenu.SetActive(isPaused);

            if(isPaused)
            {
                StartCoroutine(SelectButton());
            }

            // Unpausing always sets timeScale back to 1.
            Time.timeScale = isPaused ? 0f : 1f;
        }
    }

    private IEnumerator SelectButton()
    {
        yield return null;

        EventSystem.current.SetSelectedGameObject(null);
        EventSystem.current.SetSelectedGameObject(mainMenuButton);
    }
}
