/*
 * Start-button handler: shows the loading image and fades it from transparent to opaque over one
 * second. It then loads the scene after the current one in build order; Quit exits the
 * application.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class StartScreen : MonoBehaviour
{
    [SerializeField] Image loadingScreen;

    public void StartGame()
    {
        loadingScreen.enabled = true;
        StartCoroutine(FadeOut());
    }

    public void Quit()
    {
        Application.Quit();
    }

    IEnumerator FadeOut()
    {
        float duration = 1f;
        float elapsedTime = 0f;

        Color color = loadingScreen.color;
        color.a = 0f;
        loadingScreen.color = color;

        while (elapsedTime < duration)
        {
            elapsedTime += Time.deltaTime;
            color.a = Mathf.Lerp(0f, 1f, elapsedTime / duration);
            loadingScreen.color = color;
            yield return null;
        }

        color.a = 1f;
        loadingScreen.color = color;

        // Needs a scene at buildIndex + 1 in the build settings.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex+1);
    }
}
