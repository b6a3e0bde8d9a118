// Stand-in for Unity's UI, TextMesh Pro, event system, scene manager and Input System: not
// their code. Written from how the game's scripts in src/ call them.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Color color = new Color(1f, 1f, 1f);
    }

    public class Slider : Behaviour
    {
        public float value;
    }
}

namespace TMPro
{
    public class TMP_Text : Behaviour
    {
        public string text = "";
        public Color color = new Color(1f, 1f, 1f);
        public float fontSize = 36f;
    }

    public class TextMeshPro : TMP_Text
    {
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        public static EventSystem current { get; private set; }

        public GameObject currentSelectedGameObject { get; private set; }

        public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;

        void OnEnable() => current = this;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public int buildIndex;
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { name = Host.scenes[Host.activeScene].name, buildIndex = Host.activeScene };

        public static void LoadScene(int sceneBuildIndex) => Host.pendingScene = sceneBuildIndex;

        /// <summary>
        /// An unknown name makes FindIndex give -1, which this stub passes on as the pending index,
        /// unlike Unity, which logs an error and loads nothing.
        /// </summary>
        public static void LoadScene(string sceneName) => LoadScene(Host.scenes.FindIndex(s => s.name == sceneName));

        /// <summary>
        /// The scene argument is ignored in this stub, which only clears the object's kept flag,
        /// unlike Unity, which moves the object into the given scene.
        /// </summary>
        public static void MoveGameObjectToScene(GameObject go, Scene scene) => go.kept = false;
    }
}

namespace UnityEngine.InputSystem
{
    public class InputAction
    {
        internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        internal static readonly List<InputAction> enabledActions = new List<InputAction>();
        readonly string name;

        public InputAction(string name)
        {
            this.name = name;
        }

        public event Action<CallbackContext> started;
        public event Action<CallbackContext> performed;

        public void Enable()
        {
            if (!enabledActions.Contains(this))
            {
                enabledActions.Add(this);
            }
        }

        public void Disable() => enabledActions.Remove(this);

        public T ReadValue<T>() where T : struct
        {
            return enabledActions.Contains(this) && values.TryGetValue(name, out object value) ? (T)value : default;
        }

        internal static void Press(string name)
        {
            foreach (InputAction action in enabledActions.Where(a => a.name == name).ToList())
            {
                Host.Call(() => action.started?.Invoke(new CallbackContext()));
                Host.Call(() => action.performed?.Invoke(new CallbackContext()));
            }
        }

        public struct CallbackContext
        {
        }
    }

    public class Mouse
    {
        public static Mouse current { get; } = new Mouse();

        public Vector2Control position { get; } = new Vector2Control();
    }

    public class Vector2Control
    {
        public Vector2 value;

        public Vector2 ReadValue() => value;
    }
}
