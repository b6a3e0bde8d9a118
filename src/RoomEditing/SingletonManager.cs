/*
 * Keeps one persistent instance that drives the loading screen and dungeon transitions.
 * LoadNewDungeon fades the screen to opaque, then runs FadeIn and ResetVariables side by side.
 * ResetVariables bumps depth and possibly complexity, zeroes the room count, reloads the active
 * scene and reopens room placement after 0.5 s. Meanwhile FadeIn holds the player in place until
 * RoomManager raises loadPlayer, then fades the screen back out. Awake also starts FadeIn, so the
 * first dungeon goes through the same wait.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SingletonManager : MonoBehaviour
{
    [SerializeField] RoomManager roomManager;
    [SerializeField] MaterialHolder materialHolder;
    Image loadingScreen;
    GameObject player;
    GameObject compilingText;
    static SingletonManager instance;
    bool currentDepthReset = false;

    void Awake()
    {
        // The first instance survives scene loads; any later copy is destroyed.
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }

        player = GameObject.Find("Cyrus");
        GameObject gameCamera = GameObject.Find("GameCamera");
        loadingScreen = gameCamera.transform.Find("Canvas/LoadingScreen").GetComponent<Image>();
        compilingText = gameCamera.transform.Find("Canvas/Compiling").gameObject;
        StartCoroutine(FadeIn());
    }

    public void LoadNewDungeon()
    {
        StartCoroutine(FadeOut());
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

        compilingText.SetActive(true);

        // Both start only after the screen is fully opaque, so the scene reload happens out of
        // sight.
        StartCoroutine(FadeIn());
        StartCoroutine(ResetVariables());
    }

    IEnumerator FadeIn()
    {
        float duration = 1f;

        Color color = loadingScreen.color;
        color.a = 0f;

        yield return new WaitForSeconds(1f);
        // Cleared here because the previous dungeon left it true; otherwise the wait below would
        // end at once.
        roomManager.loadPlayer = false;
        while (!roomManager.loadPlayer)
        {
            // Pins the player to a fixed spot every frame while rooms and art are still being
            // built.
            player.transform.position = new Vector3(-3f, 0f, 0f);
            yield return null;
        }
        player.GetComponent<PlayerMovement>().staircaseInteraction = true;

        compilingText.SetActive(false);

        float elapsedTime = 0f;
        while (elapsedTime < duration)
        {
            elapsedTime += Time.deltaTime;
            color.a = Mathf.Lerp(1f, 0f, elapsedTime / duration);
            loadingScreen.color = color;
            yield return null;
        }
        color.a = 0f;
        loadingScreen.color = color;
    }

    IEnumerator ResetVariables()
    {
        ResetCurrentDepth();
        roomManager.currentRooms = 0;
        StartCoroutine(ResetRoomManagerPlacement());
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        yield return new WaitForSeconds(1f);
        // Reopens ResetCurrentDepth after 1 s, so repeated calls within that window raise the
        // depth only once.
        currentDepthReset = false;
    }

    public void ReturnToMainMenu()
    {
        SceneManager.LoadScene(0);
        new GameObject("Resetter").AddComponent<MainMenuReset>();
    }

    void ResetCurrentDepth()
    {
        if (currentDepthReset) { return; }
        currentDepthReset = true;
        // Below depth 15, complexity grows when depth % 3 == 2 (2, 5, 8, 11, 14). From 15 on, it
        // grows when depth % 4 == 2 (18, 22, 26 and so on).
        materialHolder.currentDepth += 1;
        if (materialHolder.currentDepth < 15)
        {
            if (materialHolder.currentDepth % 3 == 2)
            {
                roomManager.dungeonComplexity += 1;
            }
        }
        else
        {
            if (materialHolder.currentDepth % 4 == 2)
            {
                roomManager.dungeonComplexity += 1;
            }
        }
    }

    IEnumerator ResetRoomManagerPlacement()
    {
        yield return new WaitForSeconds(0.5f);
        // Clearing changePlacingRooms lets RoomManager switch to the art phase again once the new
        // spawn points run out.
        roomManager.placingRooms = true;
        roomManager.changePlacingRooms = false;
    }
}
