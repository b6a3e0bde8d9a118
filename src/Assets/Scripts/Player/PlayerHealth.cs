/*
 * Watches the player's health, and the first time it falls to zero or below, sets the static
 * isDead flag and freezes game time. It then zooms the camera onto the death spot and shows the
 * death screen. The zoom uses unscaled time because timeScale is zero. It shrinks orthographicSize
 * by zoomSpeed per second until the size has dropped by zoomAmount, moving the camera in step.
 */
using System.Collections;
using UnityEngine;

public class PlayerHealth : MonoBehaviour
{
    public float health;
    public static bool isDead;

    private Camera mainCamera;
    [SerializeField] private GameObject DeathScreen;
    [SerializeField] private GameObject mainMenuButton;
    public float zoomAmount;
    public float zoomSpeed;
    private Vector3 deathPosition;

    private void Awake()
    {
        // isDead is static, so it is reset here when the player loads. PlayerMenuManager reads it
        // to block pausing.
        isDead = false;
        mainCamera = GameObject.Find("GameCamera").GetComponent<Camera>();
    }

    private void Update()
    {
        if(health <= 0 && !isDead)
        {
            isDead = true;
            Time.timeScale = 0f;

            deathPosition = transform.position;
            StartCoroutine(ZoomIn());
        }
    }

    private IEnumerator ZoomIn()
    {
        float initialSize = mainCamera.orthographicSize;
        Vector3 initialPosition = mainCamera.transform.position;
        Vector3 targetPosition = deathPosition;
        targetPosition.z = initialPosition.z;

        while(mainCamera.orthographicSize > initialSize - zoomAmount)
        {
            mainCamera.orthographicSize -= zoomSpeed * Time.unscaledDeltaTime;
            // The camera position follows the zoom fraction: with size 10 and zoomAmount 4, at
            // size 8 it is halfway to the death point.
            mainCamera.transform.position = Vector3.Lerp(initialPosition, targetPosition, (initialSize - mainCamera.orthographicSize) / zoomAmount);
            yield return null;
        }

        mainCamera.orthographicSize = initialSize - zoomAmount;
        mainCamera.transform.position = targetPosition;

        DeathScreen.SetActive(true);
        StartCoroutine(SelectButton());
    }

    private IEnumerator SelectButton()
    {
        // Selection is made one frame after the death screen becomes active, clearing it first and
        // then selecting the menu button.
        yield return null;

        UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);
        UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(mainMenuButton);
    }
}
