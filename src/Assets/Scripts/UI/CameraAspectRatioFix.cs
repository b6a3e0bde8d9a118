/*
 * Letterboxes or pillarboxes the camera to a 16:9 viewport centred in the window. Adjust is
 * public, so it can be rerun.
 */
using UnityEngine;

public class CameraAspectRatioFix : MonoBehaviour
{
    void Start()
    {
        Adjust();
    }

    public void Adjust()
    {
        Camera mainCamera = GetComponent<Camera>();

        float targetRatio = 16f / 9f;
        // windowRatio compares the window with 16:9. For example, 1920×1200 gives 1.6 / 1.778 =
        // 0.9, so the viewport gets height 0.9 with bars of 0.05 at the top and bottom.
        float windowRatio = (float)Screen.width / Screen.height / targetRatio;

        if (windowRatio < 1.0f)
        {
            Rect rect = mainCamera.rect;
            rect.width = 1.0f;
            rect.height = windowRatio;
            rect.x = 0;
            rect.y = (1.0f - windowRatio) / 2.0f;
            mainCamera.rect = rect;
        }
        else
        {
            float widthRatio = 1.0f / windowRatio;
            Rect rect = mainCamera.rect;
            rect.width = widthRatio;
            rect.height = 1.0f;
            rect.x = (1.0f - widthRatio) / 2.0f;
            rect.y = 0;
            mainCamera.rect = rect;
        }
    }
}
