// Stand-in for the Unity player loop: not Unity's code. It holds the scene's objects and runs
// the frames (life cycle, fixed step and physics, coroutines, deferred destruction, scene
// loads) for the scripts in src/, and takes the host's scenes, prefabs and input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> doomed = new List<GameObject>();
        internal static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        internal static bool loading;
        internal static int activeScene = -1;
        internal static int pendingScene = -1;
        public static bool quit;
        public static readonly List<string> errors = new List<string>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
        static float fixedTime;
        static int frame;

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int frame;
            public float until;
            public bool dead;
        }

        public static void AddScene(string name, Action build) => scenes.Add((name, build));

        public static GameObject Prefab(GameObject root)
        {
            foreach (GameObject g in Subtree(root))
            {
                g.prefab = true;
            }
            objects.RemoveAll(g => g.prefab);
            return root;
        }

        public static IEnumerable<T> All<T>()
        {
            return objects.Where(g => !g.destroyed && g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToList();
        }

        public static void Press(string action) => InputAction.Press(action);

        public static void Hold(string action, Vector2 value) => InputAction.values[action] = value;

        public static void Start()
        {
            SceneManager.LoadScene(0);
            EndFrame();
        }

        public static void Reset()
        {
            foreach (GameObject g in objects.ToArray())
            {
                g.destroyed = true;
            }
            objects.Clear();
            doomed.Clear();
            routines.Clear();
            scenes.Clear();
            errors.Clear();
            InputAction.values.Clear();
            InputAction.enabledActions.Clear();
            Application.targetFrameRate = -1;
            Screen.SetResolution(1920, 1080, true);
            Physics2D.contacts.Clear();
            activeScene = pendingScene = -1;
            quit = false;
            fixedTime = Time.time = 0f;
            Time.timeScale = 1f;
        }

        public static void Wait(float seconds)
        {
            for (float t = 0f; t < seconds - 0.0001f && !quit; t += Time.unscaledDeltaTime)
            {
                Frame();
            }
        }

        public static void Frame()
        {
            frame++;
            // Each frame advances a fixed step of 1/60 s unless a positive frame rate is set,
            // rather than real elapsed time as in Unity. As a result, Wait(0.1) runs six frames.
            Time.unscaledDeltaTime = Application.targetFrameRate > 0 ? 1f / Application.targetFrameRate : 1f / 60f;
            Time.deltaTime = Time.unscaledDeltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            fixedTime += Time.deltaTime;
            float frameDelta = Time.deltaTime;
            while (fixedTime >= Time.fixedDeltaTime)
            {
                fixedTime -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Dispatch("FixedUpdate", true);
                Physics2D.Step(Time.fixedDeltaTime);
            }
            Time.deltaTime = frameDelta;
            while (Dispatch("Start", false))
            {
            }
            Dispatch("Update", true);
            foreach (Routine r in routines.ToArray())
            {
                if (r.owner == null || !r.owner.gameObject.activeInHierarchy)
                {
                    r.dead = true;
                }
                else if (!r.dead && (r.until < 0f ? frame > r.frame : Time.time >= r.until))
                {
                    r.dead = !Advance(r);
                }
            }
            routines.RemoveAll(r => r.dead);
            EndFrame();
        }

        static bool Dispatch(string message, bool started)
        {
            bool any = false;
            foreach (Component c in All<Component>())
            {
                if (c.awoken && c.started == started && Enabled(c) && !c.gameObject.destroyed && c.gameObject.activeInHierarchy)
                {
                    c.started = any = true;
                    Send(c, message);
                }
            }
            return any;
        }

        static void EndFrame()
        {
            if (pendingScene >= 0)
            {
                Load(pendingScene);
            }
            while (doomed.Count > 0)
            {
                GameObject[] batch = doomed.ToArray();
                doomed.Clear();
                foreach (GameObject g in batch)
                {
                    Kill(g);
                }
                objects.RemoveAll(g => g.destroyed);
            }
        }

        static void Load(int index)
        {
            pendingScene = -1;
            foreach (GameObject g in objects.ToArray())
            {
                if (g.transform.parent == null && !g.kept)
                {
                    Kill(g);
                }
            }
            objects.RemoveAll(g => g.destroyed);
            activeScene = index;
            int first = objects.Count;
            loading = true;
            Call(scenes[index].build);
            loading = false;
            Awaken(objects.Skip(first).ToList());
        }

        static void Kill(GameObject root)
        {
            if (root.destroyed)
            {
                return;
            }
            List<GameObject> all = Subtree(root);
            Disable(all.Where(g => g.activeInHierarchy).ToList());
            all.ForEach(g => g.destroyed = true);
            root.transform.Attach(null);
        }

        internal static void Disable(List<GameObject> wasActive)
        {
            foreach (GameObject g in wasActive)
            {
                foreach (Component c in g.components.Where(c => c.awoken).ToArray())
                {
                    if (Enabled(c))
                    {
                        Send(c, "OnDisable");
                    }
                    StopCoroutines(c);
                }
            }
        }

        internal static List<GameObject> Subtree(GameObject root)
        {
            List<GameObject> all = new List<GameObject> { root };
            for (int i = 0; i < all.Count; i++)
            {
                all.AddRange(all[i].transform.children.Select(t => t.gameObject));
            }
            return all;
        }

        internal static bool Enabled(Component c) => !(c is Behaviour b) || b.enabled;

        internal static void Awaken(List<GameObject> made)
        {
            foreach (GameObject g in made.Where(g => g.activeInHierarchy).ToList())
            {
                g.components.ToList().ForEach(Awaken);
            }
        }

        internal static void Awaken(Component c)
        {
            if (c.awoken)
            {
                return;
            }
            c.awoken = true;
            Send(c, "Awake");
            if (Enabled(c) && !c.gameObject.destroyed)
            {
                Send(c, "OnEnable");
            }
        }

        internal static void Send(Component c, string message, object argument = null)
        {
            Type type = c.GetType();
            if (!methods.TryGetValue((type, message), out MethodInfo method))
            {
                for (Type t = type; t != null && method == null; t = t.BaseType)
                {
                    method = t.GetMethod(message, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                }
                methods[(type, message)] = method;
            }
            if (method != null)
            {
                Call(() => method.Invoke(c, method.GetParameters().Length == 0 ? null : new[] { argument }));
            }
        }

        internal static void SendAll(GameObject g, string message, object argument)
        {
            foreach (MonoBehaviour c in g.components.OfType<MonoBehaviour>().ToArray())
            {
                if (c.awoken && !g.destroyed && g.activeInHierarchy)
                {
                    Send(c, message, argument);
                }
            }
        }

        internal static bool Call(Action action)
        {
            try
            {
                action();
                return true;
            }
            catch (Exception e)
            {
                Exception inner = e is TargetInvocationException ? e.InnerException : e;
                errors.Add(inner.ToString());
                Console.Error.WriteLine(inner.GetType().Name + ": " + inner.Message);
                return false;
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine r = new Routine { owner = owner, body = body };
            if (Advance(r))
            {
                routines.Add(r);
            }
        }

        internal static void StopCoroutines(Component owner)
        {
            routines.ForEach(r => r.dead |= r.owner == owner);
        }

        static bool Advance(Routine r)
        {
            bool more = false;
            if (!Call(() => more = r.body.MoveNext()) || !more)
            {
                return false;
            }
            r.frame = frame;
            // Only WaitForSeconds is honoured. Any other yielded value, a nested IEnumerator
            // included, resumes the routine on the next frame, whereas Unity runs a yielded
            // IEnumerator to its end first.
            r.until = r.body.Current is WaitForSeconds wait ? Time.time + wait.seconds : -1f;
            return true;
        }

        internal static IEnumerator Delay(MonoBehaviour owner, string method, float time)
        {
            yield return new WaitForSeconds(time);
            Send(owner, method);
        }

        internal static GameObject Copy(GameObject original)
        {
            bool wasLoading = loading;
            loading = true;
            Dictionary<object, object> map = new Dictionary<object, object>();
            List<Component> sources = new List<Component>();
            GameObject copy = Clone(original, null, map, sources);
            foreach (Component source in sources)
            {
                for (Type t = source.GetType(); t != typeof(Component); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    {
                        // Every field declared below Component is copied to the clone, private and
                        // non-serialized ones included. Unity's Instantiate copies only serialized
                        // fields.
                        f.SetValue(map[source], Remap(f.GetValue(source), map));
                    }
                }
            }
            loading = wasLoading;
            return copy;
        }

        static GameObject Clone(GameObject original, Transform parent, Dictionary<object, object> map, List<Component> sources)
        {
            GameObject copy = new GameObject(original.name) { tag = original.tag, activeSelf = original.activeSelf };
            copy.transform.Attach(parent);
            copy.transform.CopyLocal(original.transform);
            map[original] = copy;
            map[original.transform] = copy.transform;
            foreach (Component c in original.components.Skip(1))
            {
                map[c] = copy.AddComponent(c.GetType());
                sources.Add(c);
            }
            foreach (Transform child in original.transform.children)
            {
                Clone(child.gameObject, copy.transform, map, sources);
            }
            return copy;
        }

        static object Remap(object value, Dictionary<object, object> map)
        {
            if (value == null || value is string || value is Object)
            {
                return value != null && map.TryGetValue(value, out object mapped) ? mapped : value;
            }
            Type type = value.GetType();
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(Remap(array.GetValue(i), map), i);
                }
                return copy;
            }
            if (value is IList list && type.IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in list)
                {
                    copy.Add(Remap(item, map));
                }
                return copy;
            }
            // Only arrays, generic lists and [Serializable] classes from Host's own assembly are
            // deep-copied. Any other object, such as a Dictionary, is shared by reference between
            // the original and the clone.
            if (type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly == typeof(Host).Assembly)
            {
                object copy = memberwiseClone.Invoke(value, null);
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    f.SetValue(copy, Remap(f.GetValue(value), map));
                }
                return copy;
            }
            return value;
        }
    }
}
