// Stand-in for the Unity engine, not Unity: objects, components, behaviours and transforms,
// written from how the game's scripts call them.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName;
        public HideFlags hideFlags;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !(o is null) && !o.destroyed; }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name; }

        public static void Destroy(Object obj) { EngineHost.DestroyLater(obj, 0f); }
        public static void Destroy(Object obj, float t) { EngineHost.DestroyLater(obj, t); }

        public static Object Instantiate(Object original) { return EngineHost.Clone(original, null, false, Vector3.zero, Quaternion.identity); }
        public static Object Instantiate(Object original, Transform parent) { return EngineHost.Clone(original, parent, false, Vector3.zero, Quaternion.identity); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return EngineHost.Clone(original, null, true, position, rotation); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate((Object)original, position, rotation); }

        /// <summary>
        /// Only components are searched, so asking for GameObject itself always gives null here,
        /// whereas Unity can find a GameObject.
        /// </summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in EngineHost.objects)
                if (go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (c is T t && !c.destroyed) return t;
            return null;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeField = true;
        internal bool isPrefab;
        string tagField = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            EngineHost.objects.Add(this);
            Attach(new Transform());
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any string is accepted as a tag here, unlike Unity, which throws when the tag is not
        /// defined in its tag manager.
        /// </summary>
        public string tag { get { return tagField; } set { tagField = value; } }
        public bool activeSelf { get { return activeField; } }
        public bool activeInHierarchy
        {
            get { Transform p = transform.parentField; return activeField && (p == null || p.gameObject.activeInHierarchy); }
        }
        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            activeField = value;
            if (was == activeInHierarchy || isPrefab) return;
            foreach (GameObject go in Hierarchy())
            {
                if (value && go.activeInHierarchy) EngineHost.AwakeAll(go);
                if (!value) EngineHost.coroutines.RemoveAll(r => r.owner.gameObject == go);
            }
        }

        internal IEnumerable<GameObject> Hierarchy()
        {
            yield return this;
            foreach (Transform child in transform.children.ToArray())
                foreach (GameObject go in child.gameObject.Hierarchy()) yield return go;
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T t && !c.destroyed) return t;
            return default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>();
            foreach (GameObject go in Hierarchy())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (c is T t && !c.destroyed) found.Add(t);
            return found.ToArray();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            Attach(c);
            if (c is MonoBehaviour mb && activeInHierarchy && !isPrefab) EngineHost.Awake(mb);
            return c;
        }

        /// <summary>
        /// The name is matched exactly against the whole object name, so a path such as
        /// "Parent/Child" finds nothing here, unlike Unity, which follows such paths through the
        /// hierarchy.
        /// </summary>
        public static GameObject Find(string name)
        {
            return EngineHost.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }
        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            return EngineHost.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
        }
        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return EngineHost.objects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// This is a plain field that triggers no enable or disable callbacks, unlike Unity's
        /// property.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return EngineHost.StartCoroutine(this, routine);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo m = EngineHost.FindMethod(GetType(), methodName);
            if (m == null)
            {
                Debug.Log("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return StartCoroutine((IEnumerator)m.Invoke(this, null));
        }

        public static void print(object message) { Debug.Log(message); }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal double resumeAt;
        internal int yieldedFrame;
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation : YieldInstruction { }

    public class Transform : Component, IEnumerable
    {
        internal Vector3 localPositionField;
        internal Quaternion localRotationField = Quaternion.identity;
        internal Transform parentField;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get { return localPositionField; } set { localPositionField = value; } }

        public Vector3 position
        {
            get { return parentField == null ? localPositionField : parentField.position + parentField.rotation * localPositionField; }
            set { localPositionField = parentField == null ? value : Quaternion.Inverse(parentField.rotation) * (value - parentField.position); }
        }

        public Quaternion rotation
        {
            get { return parentField == null ? localRotationField : parentField.rotation * localRotationField; }
            set { localRotationField = parentField == null ? value : Quaternion.Inverse(parentField.rotation) * value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 localEulerAngles { get { return localRotationField.eulerAngles; } set { localRotationField = Quaternion.Euler(value); } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }

        public Transform parent { get { return parentField; } set { SetParent(value, true); } }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 p = position;
            Quaternion r = rotation;
            if (parentField != null) parentField.children.Remove(this);
            parentField = newParent;
            if (newParent != null) newParent.children.Add(this);
            if (worldPositionStays) { position = p; rotation = r; }
        }

        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            localRotationField = localRotationField * Quaternion.Euler(xAngle, yAngle, zAngle);
        }

        public void LookAt(Transform target) { LookAt(target.position); }
        public void LookAt(Vector3 worldPosition)
        {
            Vector3 dir = worldPosition - position;
            if (dir.sqrMagnitude > 1e-12f) rotation = Quaternion.LookRotation(dir, Vector3.up);
        }

        public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }
    }
}
