// Stand-in for the game engine's object model: Object, GameObject, Component, Behaviour,
// MonoBehaviour (with coroutines) and Transform. Engine.cs drives their messages frame by frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum Space { World, Self }

    public class Object
    {
        public string name;
        internal bool destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }

        /// <summary>Copies a GameObject, or a component's GameObject, with all its children as a new root.</summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            Component c = original as Component;
            GameObject copy = Engine.Clone(c != null ? c.gameObject : (GameObject)(Object)original);
            return c != null ? (T)(Object)copy.GetComponent(c.GetType()) : (T)(Object)copy;
        }

        public static void Destroy(Object obj) { Engine.MarkForDestroy(obj); }
        public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }
        /// <summary>
        /// This does nothing here. In Unity it keeps the target from being destroyed when a new
        /// scene is loaded.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        internal bool activeSelfFlag = true;
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }

        public GameObject(string name)
        {
            this.name = name;
            transform = (Transform)Attach(new Transform());
            Engine.objects.Add(this);
        }

        public bool activeSelf { get { return activeSelfFlag; } }
        public bool activeInHierarchy
        {
            get { return activeSelfFlag && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (value == activeSelfFlag) return;
            List<GameObject> wereActive = value ? null : Subtree().Where(o => o.activeInHierarchy).ToList();
            activeSelfFlag = value;
            if (value)
                Engine.WakeSubtree(this);
            else
                foreach (GameObject o in wereActive)
                    foreach (MonoBehaviour b in o.components.OfType<MonoBehaviour>().ToList())
                    {
                        b.routines.Clear();
                        if (b.awoken && b.enabledFlag) Engine.Send(b, "OnDisable");
                    }
        }

        internal IEnumerable<GameObject> Subtree()
        {
            yield return this;
            foreach (Transform child in transform.children.ToList())
                foreach (GameObject o in child.gameObject.Subtree())
                    yield return o;
        }

        internal Component Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            Component c = Attach((Component)Activator.CreateInstance(type, true));
            if (c is MonoBehaviour) Engine.behaviours.Add((MonoBehaviour)c);
            if (Engine.running && activeInHierarchy) Engine.Wake(c);
            return c;
        }

        public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed); }
        public T GetComponent<T>() { return GetComponents<T>().FirstOrDefault(); }
        public T[] GetComponents<T>() { return components.Where(c => !c.destroyed).OfType<T>().ToArray(); }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            foreach (GameObject o in Subtree())
                if (includeInactive || o.activeInHierarchy)
                {
                    T found = o.GetComponent<T>();
                    if (found != null) return found;
                }
            return default(T);
        }

        /// <summary>Calls the method on every MonoBehaviour here that has it, optional parameters at their defaults.</summary>
        public void SendMessage(string methodName)
        {
            // Unity's SendMessage by default logs an error when no component has the method. Here
            // a message that nothing receives is dropped silently.
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
            {
                MethodInfo m = Engine.FindMethod(b.GetType(), methodName);
                if (m != null) Engine.Invoke(b, m, m.GetParameters().Select(p => p.HasDefaultValue ? p.DefaultValue : null).ToArray());
            }
        }

        public static GameObject Find(string name) { return Engine.Live().FirstOrDefault(o => o.name == name); }
        /// <summary>
        /// Unity throws when a tag is not defined in its tag list. Here an unknown tag simply
        /// matches nothing, so these give null or an empty array.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) { return Engine.Live().FirstOrDefault(o => o.tag == tag); }
        public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.Live().Where(o => o.tag == tag).ToArray(); }
    }

    public class Component : Object
    {
        internal bool awoken, started;
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentInChildren<T>(includeInactive); }

        internal Component CloneOnto(GameObject target)
        {
            Component copy = (Component)MemberwiseClone();
            copy.awoken = copy.started = false;
            if (copy is MonoBehaviour) ((MonoBehaviour)copy).routines = new List<MonoBehaviour.Routine>();
            return target.Attach(copy);
        }
    }

    public class Behaviour : Component
    {
        internal bool enabledFlag = true;
        public bool enabled
        {
            get { return enabledFlag; }
            // Only turning a behaviour off sends a message. Setting enabled to true sends no
            // OnEnable here, unlike Unity, which calls OnEnable on an awoken behaviour whose
            // object is active.
            set
            {
                if (value == enabledFlag) return;
                enabledFlag = value;
                if (!value && awoken && this is MonoBehaviour && gameObject.activeInHierarchy)
                    Engine.Send((MonoBehaviour)this, "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal class Routine
        {
            public IEnumerator body;
            public string methodName;
            public float until;
            public bool realtime;
            public int frame;
        }

        internal List<Routine> routines = new List<Routine>();

        /// <summary>
        /// This returns nothing here. Unity's StartCoroutine returns a Coroutine that can be
        /// yielded to wait for it to finish or passed to StopCoroutine.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) { Begin(routine, null); }

        public void StartCoroutine(string methodName)
        {
            MethodInfo m = Engine.FindMethod(GetType(), methodName);
            Begin((IEnumerator)m.Invoke(this, null), methodName);
        }

        public void StopCoroutine(string methodName) { routines.RemoveAll(r => r.methodName == methodName); }
        public void StopAllCoroutines() { routines.Clear(); }

        void Begin(IEnumerator body, string methodName)
        {
            Routine r = new Routine { body = body, methodName = methodName, frame = Engine.frame };
            routines.Add(r);
            if (!Step(r)) routines.Remove(r);
        }

        /// <summary>Runs the routine to its next yield; false when it has ended.</summary>
        internal bool Step(Routine r)
        {
            if (!r.body.MoveNext()) return false;
            object wait = r.body.Current;
            r.realtime = wait is WaitForSecondsRealtime;
            if (wait is WaitForSeconds) r.until = Time.time + ((WaitForSeconds)wait).seconds;
            else if (r.realtime) r.until = Time.unscaledTime + ((WaitForSecondsRealtime)wait).seconds;
            else r.until = float.NegativeInfinity;
            return true;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForSecondsRealtime
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float seconds) { this.seconds = seconds; }
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent { get { return parentTransform; } }

        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        Vector3 ToParent(Vector3 p) { return localPosition + localRotation * Vector3.Scale(localScale, p); }

        Vector3 FromParent(Vector3 p)
        {
            Vector3 v = Quaternion.Inverse(localRotation) * (p - localPosition);
            return new Vector3(Divide(v.x, localScale.x), Divide(v.y, localScale.y), Divide(v.z, localScale.z));
        }

        static float Divide(float a, float b) { return b == 0f ? 0f : a / b; }

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.TransformPoint(localPosition); }
            set { localPosition = parent == null ? value : parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parent == null ? localRotation : parent.rotation * localRotation; }
            set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
        }

        public Vector3 lossyScale { get { return parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale); } }

        public Vector3 TransformPoint(Vector3 p) { Vector3 q = ToParent(p); return parent == null ? q : parent.TransformPoint(q); }
        public Vector3 InverseTransformPoint(Vector3 p) { return FromParent(parent == null ? p : parent.InverseTransformPoint(p)); }
        public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }

        public void Rotate(float xAngle, float yAngle, float zAngle) { Rotate(new Vector3(xAngle, yAngle, zAngle)); }
        public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers.x, eulers.y, eulers.z); }

        public void Rotate(Vector3 axis, float angle, Space relativeTo)
        {
            if (relativeTo == Space.Self) localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
            else rotation = Quaternion.AngleAxis(angle, axis) * rotation;
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 p = position, s = lossyScale;
            Quaternion r = rotation;
            if (parentTransform != null) parentTransform.children.Remove(this);
            parentTransform = newParent;
            if (newParent != null) newParent.children.Add(this);
            if (!worldPositionStays) return;
            position = p;
            rotation = r;
            Vector3 ps = newParent == null ? Vector3.one : newParent.lossyScale;
            localScale = new Vector3(Divide(s.x, ps.x), Divide(s.y, ps.y), Divide(s.z, ps.z));
        }
    }
}
