/*
 * Faces the player left or right by setting the sign of its x scale, toward the mouse or, with the
 * mouse disabled, toward horizontal movement. It also moves a flip-screen camera when the player
 * leaves the current screen. Nothing runs while the player is dead or time is paused, and
 * disableRotate stops only the facing.
 */
using UnityEngine;
using UnityEngine.InputSystem;
public class PlayerRotate : MonoBehaviour
{
    [SerializeField] private PlayerMovement playerMovement;
    [SerializeField] private Camera mainCamera;
    public bool disableRotate;
    void Update()
    {
        Vector3 scale = transform.localScale;

        if (PlayerHealth.isDead || Time.timeScale == 0f)
        { return; }

        if (!disableRotate)
        {
            if (playerMovement.mouseDisabled)
            {
                // Zero horizontal input keeps the last facing.
                if (playerMovement.moveInput.x > 0f)
                {
                    scale.x = 1f;
                }
                else if (playerMovement.moveInput.x < 0f)
                {
                    scale.x = -1f;
                }
                transform.localScale = scale;
            }
            else
            {
                // The cursor is converted to world space and compared only on x; an equal x keeps
                // the current facing.
                Vector3 mousePosition = Camera.main.ScreenToWorldPoint(Mouse.current.position.ReadValue());
                if (mousePosition.x > transform.position.x)
                {
                    scale.x = 1;
                }
                else if (mousePosition.x < transform.position.x)
                {
                    scale.x = -1;
                }
                transform.localScale = scale;
            }
        }
        UpdateCamera();


    }
    void UpdateCamera()
    {
        // The camera jumps by a whole screen, 23 units horizontally or 13 vertically, once the
        // player is more than 11.95 or 7.3 units from its center. For example, with the camera at
        // x 0 and the player at x 12, the camera moves to x 23, leaving the player 11 units away.
        Vector3 diff = new Vector3(Mathf.Abs(mainCamera.transform.position.x - transform.position.x), Mathf.Abs(mainCamera.transform.position.y - transform.position.y));
        if (diff.x > 11.95f)
        {
            if (transform.position.x > mainCamera.transform.position.x)
            {
                mainCamera.transform.position = new Vector3(mainCamera.transform.position.x + 23f, mainCamera.transform.position.y, mainCamera.transform.position.z);
            }
            else
            {
                mainCamera.transform.position = new Vector3(mainCamera.transform.position.x - 23f, mainCamera.transform.position.y, mainCamera.transform.position.z);
            }
        }
        if (diff.y > 7.3f)
        {
            if (transform.position.y > mainCamera.transform.position.y)
            {
                mainCamera.transform.position = new Vector3(mainCamera.transform.position.x, mainCamera.transform.position.y + 13f, mainCamera.transform.position.z);
            }
            else
            {
                mainCamera.transform.position = new Vector3(mainCamera.transform.position.x, mainCamera.transform.position.y - 13f, mainCamera.transform.position.z);
            }
        }
    }
}
