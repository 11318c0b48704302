// Stand-in for the Unity player loop: the host side that Unity's runtime would be. It loads the
// scenes a host registered, sends the script messages by name (Awake, OnEnable, Start, Update,
// OnDisable, OnTriggerEnter), runs coroutines and animators, and turns typed keys into key presses.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        private sealed class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float resumeAt;
            public int frame;
            public bool dead;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        private static readonly List<Component> pendingStart = new List<Component>();
        private static readonly List<Routine> routines = new List<Routine>();
        private static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        private static bool loading;
        private static int frameCount;

        /// <summary>The scene builders, by scene name; SceneManager.LoadScene runs one.</summary>
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        public static string PendingScene { get; internal set; }
        public const float FrameTime = 1f / 32f;

        /// <summary>Builds objects as a scene file would hold them: their scripts wake once all is built.</summary>
        public static void Load(Action build)
        {
            int first = objects.Count;
            loading = true;
            try { build(); }
            finally { loading = false; }
            Wake(objects.Skip(first).SelectMany(o => o.components).ToList());
        }

        /// <summary>A key pressed now is down during the next frame only.</summary>
        public static void PressKey(KeyCode key) => keysDown.Add(key);

        /// <summary>Every object, active or not, in creation order.</summary>
        public static GameObject Find(string name) => objects.FirstOrDefault(o => o.name == name);

        /// <summary>Destroys the whole world and forgets unsaved prefs, as a killed app does, and starts the clock again.</summary>
        public static void Reset()
        {
            foreach (GameObject o in objects.Where(o => o.transform.parent == null).ToList()) Destroy(o);
            pendingStart.Clear();
            routines.Clear();
            contacts.Clear();
            keysDown.Clear();
            Scenes.Clear();
            PendingScene = null;
            PlayerPrefs.prefs = null;
            Time.time = 0f;
            frameCount = 0;
        }

        public static void Frame()
        {
            frameCount++;
            // Every frame lasts exactly 1/32 s here, while Unity's deltaTime follows real elapsed
            // time.
            Time.deltaTime = FrameTime;
            Time.time += FrameTime;

            if (PendingScene != null)
            {
                string scene = PendingScene;
                PendingScene = null;
                foreach (GameObject o in objects.Where(o => o.transform.parent == null && !o.kept).ToList()) Destroy(o);
                Load(Scenes[scene]);
            }

            List<Component> starting = pendingStart.ToList();
            pendingStart.Clear();
            foreach (Component c in starting.Where(c => !c.started && Live(c)))
            {
                c.started = true;
                Send(c, "Start");
            }

            Triggers();

            foreach (Component c in objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList())
            {
                if (c.started && Live(c)) Send(c, "Update");
            }

            foreach (Routine r in routines.ToList())
            {
                if (!r.dead && r.frame < frameCount && Time.time >= r.resumeAt) Step(r);
            }
            routines.RemoveAll(r => r.dead);

            foreach (Animator a in objects.SelectMany(o => o.components).OfType<Animator>().ToList())
            {
                if (Live(a)) a.Advance(FrameTime);
            }

            keysDown.Clear();
        }

        /// <summary>A trigger gets OnTriggerEnter when another enabled collider first comes within reach.</summary>
        private static void Triggers()
        {
            List<Collider> colliders = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<Collider>().Where(c => c.enabled).ToList();
            var now = new HashSet<(Collider, Collider)>();
            foreach (Collider trigger in colliders.Where(c => c.isTrigger))
            {
                foreach (Collider other in colliders.Where(c => c.gameObject != trigger.gameObject))
                {
                    float reach = Radius(trigger) + Radius(other);
                    if (Vector3.Distance(trigger.transform.position, other.transform.position) > reach) continue;
                    now.Add((trigger, other));
                    // Unlike Unity, only the trigger's object gets OnTriggerEnter, no Rigidbody is
                    // needed, colliders other than spheres count as points, and neither
                    // OnTriggerStay nor OnTriggerExit is ever sent.
                    if (!contacts.Contains((trigger, other))) trigger.gameObject.SendMessage("OnTriggerEnter", other);
                }
            }
            contacts = now;
        }

        private static float Radius(Collider c) => c is SphereCollider s ? s.radius : 0f;

        internal static bool Live(Component c) => !c.destroyed && c.gameObject.activeInHierarchy && (!(c is Behaviour b) || b.enabled);

        internal static IEnumerable<GameObject> Hierarchy(GameObject root) =>
            new[] { root }.Concat(root.transform.children.SelectMany(t => Hierarchy(t.gameObject)));

        /// <summary>Awake for scripts on active objects, then OnEnable; Start waits for the next frame.</summary>
        internal static void Wake(List<Component> components)
        {
            if (loading) return;
            List<MonoBehaviour> scripts = components.OfType<MonoBehaviour>().Where(c => c.gameObject.activeInHierarchy).ToList();
            // All scripts get Awake before any gets OnEnable, whereas Unity calls each script's
            // OnEnable right after its own Awake.
            foreach (MonoBehaviour m in scripts.Where(m => !m.awoken))
            {
                m.awoken = true;
                Send(m, "Awake");
            }
            foreach (MonoBehaviour m in scripts.Where(Live))
            {
                Send(m, "OnEnable");
                if (!m.started && !pendingStart.Contains(m)) pendingStart.Add(m);
            }
        }

        /// <summary>An object going inactive disables its scripts and stops their coroutines.</summary>
        internal static void Sleep(GameObject go)
        {
            foreach (MonoBehaviour m in Hierarchy(go).Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<MonoBehaviour>().ToList())
            {
                StopRoutines(m);
                if (m.awoken && m.enabled) Send(m, "OnDisable");
            }
        }

        internal static void Destroy(Object obj)
        {
            // Destroying a component does nothing here, unlike Unity. A GameObject goes at once
            // rather than at the end of the frame, and OnDestroy is never sent.
            if (!(obj is GameObject go) || go.destroyed) return;
            if (go.activeInHierarchy) Sleep(go);
            foreach (GameObject o in Hierarchy(go).ToList())
            {
                o.destroyed = true;
                o.components.ForEach(c => c.destroyed = true);
                objects.Remove(o);
            }
            go.transform.SetParent(null);
        }

        /// <summary>A copy of the object, its children and its components' fields; references inside the copied tree point into the copy.</summary>
        internal static GameObject Clone(GameObject original)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = Copy(original, null, map);
            copy.name = original.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
            {
                for (Type t = pair.Key.GetType(); t != typeof(Component); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    {
                        object value = f.GetValue(pair.Key);
                        // Every instance field is copied, private and unserialized ones included,
                        // where Unity's Instantiate copies only serialized state.
                        f.SetValue(pair.Value, value is Object o && map.TryGetValue(o, out Object mapped) ? mapped : value);
                    }
                }
            }
            Wake(Hierarchy(copy).SelectMany(o => o.components).ToList());
            return copy;
        }

        private static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes)
            {
                tag = source.tag, layer = source.layer, activeSelf = source.activeSelf
            };
            go.transform.SetParent(parent);
            go.transform.position = source.transform.position;
            go.transform.rotation = source.transform.rotation;
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component c in source.components.Where(c => !(c is Transform)))
            {
                map[c] = go.Attach((Component)Activator.CreateInstance(c.GetType()));
            }
            foreach (Transform child in source.transform.children.ToList()) Copy(child.gameObject, go.transform, map);
            return go;
        }

        /// <summary>Calls a script's method by name, public or private, as Unity's messages do; an exception is printed and the frame goes on.</summary>
        internal static void Send(Component target, string method, object arg = null)
        {
            Type type = target.GetType();
            if (!methods.TryGetValue((type, method), out MethodInfo m))
            {
                for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    m = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).FirstOrDefault(x => x.Name == method);
                }
                methods[(type, method)] = m;
            }
            try
            {
                m?.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine("Exception in " + type.Name + "." + method + ": " + e.InnerException);
            }
        }

        internal static void StartRoutine(MonoBehaviour owner, IEnumerator body)
        {
            var r = new Routine { owner = owner, body = body };
            routines.Add(r);
            Step(r);
        }

        internal static void StopRoutines(MonoBehaviour owner) => routines.Where(r => r.owner == owner).ToList().ForEach(r => r.dead = true);

        /// <summary>Runs a coroutine to its next yield: WaitForSeconds resumes it once that time has passed, anything else at the next frame.</summary>
        private static void Step(Routine r)
        {
            r.frame = frameCount;
            if (r.owner.destroyed || !r.body.MoveNext())
            {
                r.dead = true;
                return;
            }
            // A yielded nested coroutine or any other wait resumes after one frame, whereas Unity
            // waits until that coroutine finishes or that condition holds.
            r.resumeAt = r.body.Current is WaitForSeconds w ? Time.time + w.seconds : 0f;
        }
    }
}
