// Stand-in for Unity's components (UnityEngine: 2D physics, renderers, animator, camera): not
// Unity's code. Written from how the game's scripts in src/ call them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public Vector2 offset;
        public Vector2 size = new Vector2(1f, 1f);

        internal Vector2[] Corners()
        {
            Vector2 h = size / 2f;
            return new[] { -1f, 1f, 1f, -1f }.Select((sx, i) => (Vector2)transform.TransformPoint(offset + new Vector2(sx * h.x, (i < 2 ? -1f : 1f) * h.y))).ToArray();
        }
    }

    public class BoxCollider2D : Collider2D
    {
    }

    public enum ForceMode2D
    {
        Force,
        Impulse
    }

    public class Rigidbody2D : Component
    {
        public Vector2 linearVelocity;
        public float linearDamping;
        Vector2? target;

        public Vector2 velocity
        {
            get { return linearVelocity; }
            set { linearVelocity = value; }
        }

        public Vector2 position
        {
            get { return transform.position; }
            set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
        }

        public void MovePosition(Vector2 position) => target = position;

        /// <summary>
        /// Mass is ignored here, as if every body weighed 1; Unity divides both a force and an
        /// impulse by the body's mass.
        /// </summary>
        public void AddForce(Vector2 force, ForceMode2D mode) => linearVelocity += mode == ForceMode2D.Impulse ? force : force * Time.fixedDeltaTime;

        /// <summary>
        /// Moves the body with no gravity and no push-back from other colliders, unlike Unity,
        /// whose dynamic bodies fall by their gravity scale and are pushed out of non-trigger
        /// colliders.
        /// </summary>
        internal void Step(float dt)
        {
            position = target ?? position + linearVelocity * dt;
            target = null;
            linearVelocity *= 1f / (1f + dt * linearDamping);
        }
    }

    public static class Physics2D
    {
        internal static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius)
        {
            return Host.All<Collider2D>().Where(c => c.enabled && Touches(c.Corners(), point, radius)).ToArray();
        }

        internal static void Step(float dt)
        {
            foreach (Rigidbody2D body in Host.All<Rigidbody2D>())
            {
                body.Step(dt);
            }
            Collider2D[] colliders = Host.All<Collider2D>().Where(c => c.enabled).ToArray();
            Vector2[][] shapes = colliders.Select(c => c.Corners()).ToArray();
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Length; i++)
            {
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    // Any two enabled colliders on different objects that overlap get trigger
                    // messages here, while Unity sends trigger messages only when one of the pair
                    // is a trigger and one has a Rigidbody2D, and sends collision messages
                    // otherwise.
                    if (colliders[i].gameObject != colliders[j].gameObject && !Apart(shapes[i], shapes[j]) && !Apart(shapes[j], shapes[i]))
                    {
                        now.Add(colliders[i].id < colliders[j].id ? (colliders[i], colliders[j]) : (colliders[j], colliders[i]));
                    }
                }
            }
            HashSet<(Collider2D, Collider2D)> before = contacts;
            contacts = now;
            foreach ((Collider2D a, Collider2D b) in now)
            {
                Tell(a, b, before.Contains((a, b)) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
            }
            foreach ((Collider2D a, Collider2D b) in before.Where(p => !now.Contains(p)))
            {
                Tell(a, b, "OnTriggerExit2D");
            }
        }

        static void Tell(Collider2D a, Collider2D b, string message)
        {
            Host.SendAll(a.gameObject, message, b);
            Host.SendAll(b.gameObject, message, a);
        }

        static bool Apart(Vector2[] a, Vector2[] b)
        {
            for (int i = 0; i < a.Length; i++)
            {
                Vector2 edge = a[(i + 1) % a.Length] - a[i];
                Vector2 axis = new Vector2(-edge.y, edge.x);
                float aMin = a.Min(p => p.x * axis.x + p.y * axis.y), aMax = a.Max(p => p.x * axis.x + p.y * axis.y);
                float bMin = b.Min(p => p.x * axis.x + p.y * axis.y), bMax = b.Max(p => p.x * axis.x + p.y * axis.y);
                if (aMax < bMin - 1e-4f || bMax < aMin - 1e-4f)
                {
                    return true;
                }
            }
            return false;
        }

        static bool Touches(Vector2[] shape, Vector2 point, float radius)
        {
            int sides = 0;
            for (int i = 0; i < shape.Length; i++)
            {
                Vector2 a = shape[i], edge = shape[(i + 1) % shape.Length] - a, d = point - a;
                float t = Mathf.Clamp01((d.x * edge.x + d.y * edge.y) / edge.sqrMagnitude);
                if ((d - edge * t).sqrMagnitude <= radius * radius)
                {
                    return true;
                }
                sides += edge.x * d.y - edge.y * d.x > 0f ? 1 : -1;
            }
            return Math.Abs(sides) == shape.Length;
        }
    }

    public class Material : Object
    {
        public Material(string name)
        {
            this.name = name;
        }
    }

    public class SpriteRenderer : Behaviour
    {
        public Color color = new Color(1f, 1f, 1f);
        public Material material;
    }

    public struct AnimatorStateInfo
    {
        internal string state;
        public float normalizedTime;

        public bool IsName(string name) => name == state;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, (float length, string function, float time)> states = new Dictionary<string, (float, string, float)>();
        string state;
        float time;
        bool eventSent;

        public void AddState(string name, float length, string function = null, float eventTime = 0f) => states[name] = (length, function, eventTime);

        /// <summary>
        /// The switch is instant and the transition duration is ignored; Unity blends into the new
        /// state over that time.
        /// </summary>
        public void CrossFade(string stateName, float normalizedTransitionDuration)
        {
            state = stateName;
            time = 0f;
            eventSent = false;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { state = state, normalizedTime = time / (state != null && states.ContainsKey(state) ? states[state].length : 1f) };
        }

        void Update()
        {
            time += Time.deltaTime;
            if (state != null && states.TryGetValue(state, out var s) && s.function != null && !eventSent && time >= s.time)
            {
                eventSent = true;
                Host.SendAll(gameObject, s.function, null);
            }
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public Rect rect = new Rect(0f, 0f, 1f, 1f);

        public static Camera main => Host.All<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera"));

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float w = rect.width * Screen.width, h = rect.height * Screen.height;
            Vector3 c = transform.position;
            float x = (position.x - rect.x * Screen.width) / w - 0.5f, y = (position.y - rect.y * Screen.height) / h - 0.5f;
            return new Vector3(c.x + x * 2f * orthographicSize * w / h, c.y + y * 2f * orthographicSize, c.z + position.z);
        }
    }
}
