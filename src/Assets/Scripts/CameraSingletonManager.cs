/*
 * Keeps a single camera object across scene loads: the first instance persists, and later
 * duplicates destroy themselves.
 */
using UnityEngine;

public class CameraSingletonManager : MonoBehaviour
{
    private static CameraSingletonManager instance;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else { Destroy(gameObject); }
    }
}
