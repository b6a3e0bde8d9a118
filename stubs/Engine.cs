// Stand-in for Unity's core objects (UnityEngine): not Unity's code. Written from how the
// game's scripts in src/ call it, so that they build and run without the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class Object
    {
        static int nextId;
        internal readonly int id = ++nextId;
        internal bool destroyed;
        string objectName;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        internal virtual bool IsDestroyed => destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.IsDestroyed;
            bool bNull = (object)b == null || b.IsDestroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => ReferenceEquals(this, other);

        public override int GetHashCode() => id;

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = Host.Copy(original);
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Host.Awaken(Host.Subtree(copy));
            return copy;
        }

        /// <summary>
        /// Only a GameObject is queued here, for removal at the end of the frame. A component
        /// passed in is ignored, unlike Unity, which removes that component.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject gameObject && gameObject != null)
            {
                Host.doomed.Add(gameObject);
            }
        }

        /// <summary>
        /// A component passed in throws InvalidCastException in this stub, unlike Unity, which
        /// keeps that component's GameObject.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            ((GameObject)target).kept = true;
        }
    }

    public sealed class GameObject : Object
    {
        /// <summary>
        /// Any string is accepted as a tag in this stub, whereas Unity throws when a tag not
        /// defined in the project is assigned.
        /// </summary>
        public string tag = "Untagged";
        internal bool activeSelf = true;
        internal bool kept;
        internal bool prefab;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            Host.objects.Add(this);
            AddComponent<Transform>();
        }

        public Transform transform => (Transform)components[0];

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        internal bool Kept => transform.Root.gameObject.kept;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>()
        {
            return Host.Subtree(this).Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            components.Add(component);
            if (!prefab && !Host.loading && activeInHierarchy)
            {
                Host.Awaken(component);
            }
            return component;
        }

        public bool CompareTag(string otherTag) => tag == otherTag;

        public void SetActive(bool value)
        {
            if (activeSelf == value)
            {
                return;
            }
            List<GameObject> wasActive = Host.Subtree(this).Where(g => g.activeInHierarchy).ToList();
            activeSelf = value;
            if (prefab || Host.loading || destroyed)
            {
                return;
            }
            if (!value)
            {
                Host.Disable(wasActive);
                return;
            }
            foreach (GameObject g in Host.Subtree(this).Where(g => g.activeInHierarchy).ToList())
            {
                foreach (Component c in g.components.ToArray())
                {
                    if (!c.awoken)
                    {
                        Host.Awaken(c);
                    }
                    else if (Host.Enabled(c))
                    {
                        Host.Send(c, "OnEnable");
                    }
                }
            }
        }

        /// <summary>
        /// Only an exact name is matched in this stub, whereas Unity also treats a name containing
        /// '/' as a path through the hierarchy.
        /// </summary>
        public static GameObject Find(string name)
        {
            return Host.objects.FirstOrDefault(g => g.name == name && !g.destroyed && g.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        internal bool awoken;
        internal bool started;

        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        internal override bool IsDestroyed => gameObject.destroyed;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();

        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get
            {
                return isEnabled;
            }
            set
            {
                if (isEnabled != value)
                {
                    isEnabled = value;
                    if (awoken && !Host.loading && gameObject.activeInHierarchy)
                    {
                        Host.Send(this, value ? "OnEnable" : "OnDisable");
                    }
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// This returns nothing in this stub, unlike Unity's StartCoroutine, which returns a
        /// Coroutine.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine);

        public void Invoke(string methodName, float time) => Host.StartCoroutine(this, Host.Delay(this, methodName, time));
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 local;
        float angle;
        Vector3 scale = new Vector3(1f, 1f, 1f);

        public Transform parent
        {
            get
            {
                return parentTransform;
            }
            set
            {
                Vector3 worldPosition = position;
                float worldAngle = Angle;
                Vector3 worldScale = lossyScale;
                bool wasKept = gameObject.Kept;
                Attach(value);
                gameObject.kept = value == null && wasKept;
                angle = worldAngle - (value == null ? 0f : value.Angle);
                scale = value == null ? worldScale : new Vector3(worldScale.x / value.lossyScale.x, worldScale.y / value.lossyScale.y, worldScale.z / value.lossyScale.z);
                position = worldPosition;
            }
        }

        public Vector3 position
        {
            get { return parentTransform == null ? local : parentTransform.TransformPoint(local); }
            set { local = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }

        public Vector3 localPosition
        {
            get { return local; }
            set { local = value; }
        }

        public Vector3 localScale
        {
            get { return scale; }
            set { scale = value; }
        }

        /// <summary>
        /// Only one angle is kept here, read back as a rotation about z, unlike Unity's full 3D
        /// rotation.
        /// </summary>
        public Quaternion rotation
        {
            get { return Quaternion.Euler(0f, 0f, Angle); }
            set { angle = value.angle - (parentTransform == null ? 0f : parentTransform.Angle); }
        }

        internal Transform Root => parentTransform == null ? this : parentTransform.Root;

        internal float Angle => angle + (parentTransform == null ? 0f : parentTransform.Angle);

        internal Vector3 lossyScale
        {
            get
            {
                Vector3 p = parentTransform == null ? new Vector3(1f, 1f, 1f) : parentTransform.lossyScale;
                return new Vector3(p.x * scale.x, p.y * scale.y, p.z * scale.z);
            }
        }

        internal void Attach(Transform newParent)
        {
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
        }

        internal void CopyLocal(Transform other)
        {
            local = other.local;
            angle = other.angle;
            scale = other.scale;
        }

        internal Vector3 TransformPoint(Vector3 point)
        {
            Vector3 p = local + Turn(new Vector3(point.x * scale.x, point.y * scale.y, point.z * scale.z), angle);
            return parentTransform == null ? p : parentTransform.TransformPoint(p);
        }

        internal Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 p = Turn((parentTransform == null ? point : parentTransform.InverseTransformPoint(point)) - local, -angle);
            return new Vector3(p.x / scale.x, p.y / scale.y, p.z / scale.z);
        }

        static Vector3 Turn(Vector3 v, float degrees)
        {
            float r = degrees * Mathf.Deg2Rad;
            float cos = (float)Math.Cos(r);
            float sin = (float)Math.Sin(r);
            return new Vector3(v.x * cos - v.y * sin, v.x * sin + v.y * cos, v.z);
        }

        public Transform Find(string path)
        {
            Transform found = this;
            foreach (string part in path.Split('/'))
            {
                found = found.children.FirstOrDefault(c => c.gameObject.name == part);
                if (found == null)
                {
                    return null;
                }
            }
            return found;
        }
    }
}
