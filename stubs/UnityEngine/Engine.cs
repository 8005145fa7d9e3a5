// Stand-in for the game engine's player loop, which the host (example/) drives one frame at a time:
// Awake, Start, fixed steps with FixedUpdate and 2D trigger physics, Update, coroutines, tweens,
// LateUpdate, then the objects that Destroy marked. Messages are found by reflection, private too.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Each frame adds exactly this, 1/60 s, to the clocks, unlike Unity, where a frame lasts
        /// as long as the real clock says.
        /// </summary>
        public const float FrameTime = 1f / 60f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Object> toDestroy = new List<Object>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static bool running;
        internal static int frame;

        /// <summary>Set by Application.Quit: the host stops.</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>Every GameObject that is not destroyed, active or not, in the order they were made.</summary>
        public static IEnumerable<GameObject> Objects { get { return objects.Where(o => !o.destroyed); } }

        /// <summary>Forgets the scene, the clocks, the keys, the loaded prefs and the ad service, as a new start does.</summary>
        public static void Reset()
        {
            objects.Clear();
            behaviours.Clear();
            toDestroy.Clear();
            touching.Clear();
            running = QuitRequested = false;
            frame = 0;
            Time.Reset();
            Input.Release();
            PlayerPrefs.Reset();
            Random.Reset();
            Physics2D.ignored.Clear();
            Advertisements.Advertisement.Reset();
            DG.Tweening.DOTween.tweens.Clear();
        }

        internal static IEnumerable<GameObject> Live() { return objects.Where(o => !o.destroyed && o.activeInHierarchy); }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            MethodInfo m;
            if (methods.TryGetValue((type, name), out m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name);
            return methods[(type, name)] = m;
        }

        internal static void Invoke(MonoBehaviour b, MethodInfo m, object[] args)
        {
            try { m.Invoke(b, args); }
            catch (TargetInvocationException e) { Console.WriteLine("Error in {0}.{1}: {2}", b.GetType().Name, m.Name, e.InnerException); }
        }

        internal static void Send(MonoBehaviour b, string message, params object[] args)
        {
            MethodInfo m = FindMethod(b.GetType(), message);
            if (m != null) Invoke(b, m, m.GetParameters().Length == 0 ? null : args);
        }

        static bool Live(MonoBehaviour b) { return !b.destroyed && b.enabledFlag && b.gameObject.activeInHierarchy; }

        internal static void Wake(Component c)
        {
            if (c.awoken) return;
            c.awoken = true;
            if (c is MonoBehaviour) Send((MonoBehaviour)c, "Awake");
            AudioSource source = c as AudioSource;
            if (source != null && source.enabled && source.playOnAwake && source.clip != null) source.Play();
        }

        internal static void WakeSubtree(GameObject root)
        {
            if (!running) return;
            foreach (GameObject o in root.Subtree().ToList())
                if (o.activeInHierarchy)
                    foreach (Component c in o.components.ToList()) Wake(c);
        }

        /// <summary>Sends a message to every live behaviour, in the order they were added.</summary>
        public static void Broadcast(string message)
        {
            foreach (MonoBehaviour b in behaviours.ToList())
                if (b.started && Live(b)) Send(b, message);
        }

        /// <summary>One frame of unscaled FrameTime seconds.</summary>
        public static void Frame()
        {
            if (!running)
            {
                running = true;
                foreach (GameObject o in objects.ToList()) WakeSubtree(o);
            }
            frame++;
            foreach (MonoBehaviour b in behaviours.ToList())
                if (!b.started && b.awoken && Live(b))
                {
                    b.started = true;
                    Send(b, "Start");
                }
            Time.Advance(FrameTime);
            while (Time.NextFixedStep())
            {
                Broadcast("FixedUpdate");
                PhysicsStep();
            }
            Time.inFixedStep = false;
            Broadcast("Update");
            foreach (MonoBehaviour b in behaviours.ToList())
                foreach (MonoBehaviour.Routine r in b.routines.ToList())
                    if (r.frame != frame && b.routines.Contains(r) && !b.destroyed
                        && (r.realtime ? Time.unscaledTime : Time.time) >= r.until && !b.Step(r))
                        b.routines.Remove(r);
            DG.Tweening.DOTween.Update(Time.deltaTime);
            Broadcast("LateUpdate");
            foreach (Object o in toDestroy.ToList()) DestroyNow(o);
            toDestroy.Clear();
        }

        /// <summary>
        /// Any two enabled, overlapping circle colliders under different roots raise
        /// OnTriggerEnter2D on both sides, once, on the step they start to touch. Unlike Unity, no
        /// Rigidbody2D or isTrigger flag is needed, only x and y count, and no stay or exit message
        /// is ever sent.
        /// </summary>
        static void PhysicsStep()
        {
            List<CircleCollider2D> colliders = Live().SelectMany(o => o.components.OfType<CircleCollider2D>())
                .Where(c => c.enabled && !c.destroyed).ToList();
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            List<(Collider2D, Collider2D)> entered = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    CircleCollider2D a = colliders[i], b = colliders[j];
                    if (Root(a.transform) == Root(b.transform) || Physics2D.Ignored(a.gameObject.layer, b.gameObject.layer)) continue;
                    Vector3 d = a.transform.position - b.transform.position;
                    float reach = a.WorldRadius + b.WorldRadius;
                    if (d.x * d.x + d.y * d.y >= reach * reach) continue;
                    now.Add((a, b));
                    if (!touching.Contains((a, b))) entered.Add((a, b));
                }
            touching = now;
            foreach ((Collider2D a, Collider2D b) in entered)
            {
                SendTrigger(a.gameObject, b);
                SendTrigger(b.gameObject, a);
            }
        }

        static void SendTrigger(GameObject target, Collider2D other)
        {
            foreach (MonoBehaviour b in target.components.OfType<MonoBehaviour>().ToList())
                if (Live(b)) Send(b, "OnTriggerEnter2D", other);
        }

        static Transform Root(Transform t) { return t.parent == null ? t : Root(t.parent); }

        internal static GameObject Clone(GameObject original)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(original, null, map);
            foreach (Component c in map.Values.OfType<Component>())
                for (Type t = c.GetType(); t != typeof(Component) && t != typeof(object); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        Object value = f.GetValue(c) as Object;
                        if (value is object && map.ContainsKey(value)) f.SetValue(c, map[value]);
                    }
            WakeSubtree(copy);
            return copy;
        }

        static GameObject CloneTree(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(original.name) { tag = original.tag, layer = original.layer, activeSelfFlag = original.activeSelfFlag };
            map[original] = copy;
            map[original.transform] = copy.transform;
            Transform t = copy.transform;
            t.localPosition = original.transform.localPosition;
            t.localRotation = original.transform.localRotation;
            t.localScale = original.transform.localScale;
            if (parent != null) t.SetParent(parent, false);
            foreach (Component c in original.components.Where(c => !(c is Transform) && !c.destroyed).ToList())
            {
                Component cc = c.CloneOnto(copy);
                map[c] = cc;
                if (cc is MonoBehaviour) behaviours.Add((MonoBehaviour)cc);
            }
            foreach (Transform child in original.transform.children.ToList())
                CloneTree(child.gameObject, t, map);
            return copy;
        }

        internal static void MarkForDestroy(Object obj)
        {
            if (obj is object && !toDestroy.Contains(obj)) toDestroy.Add(obj);
        }

        /// <summary>
        /// No OnDisable or OnDestroy message is sent here, unlike Unity, which sends OnDestroy to
        /// destroyed behaviours.
        /// </summary>
        internal static void DestroyNow(Object obj)
        {
            GameObject go = obj as GameObject;
            if (go == null)
            {
                if (obj is object) obj.destroyed = true;
                return;
            }
            foreach (GameObject o in go.Subtree().ToList())
            {
                o.destroyed = true;
                foreach (Component c in o.components) c.destroyed = true;
                objects.Remove(o);
            }
            behaviours.RemoveAll(b => b.destroyed);
            if (go.transform.parent is object) go.transform.parent.children.Remove(go.transform);
        }
    }
}
