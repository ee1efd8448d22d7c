// Stand-in for the Unity engine, not Unity: what the host does. It holds the scene, runs the
// player loop a frame at a time, makes prefabs, feeds input, registers scenes, shaders and
// cameras, and answers permission requests. Nothing here is part of Unity's own surface.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, double>> destroyQueue = new List<KeyValuePair<Object, double>>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static readonly HashSet<long> touching = new HashSet<long>();
        internal static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
        internal static readonly List<string> webCams = new List<string>();
        internal static readonly HashSet<UserAuthorization> granted = new HashSet<UserAuthorization>();
        internal static readonly HashSet<string> held = new HashSet<string>(), pressed = new HashSet<string>(), down = new HashSet<string>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static double time;
        internal static int frame;
        static string pendingScene;

        /// <summary>Called whenever a UI Text's content changes (the HUD a player reads).</summary>
        public static event Action<UI.Text> TextChanged;
        /// <summary>The textures drawn by GUI.DrawTexture in the last OnGUI pass.</summary>
        public static readonly List<Texture> Drawn = new List<Texture>();

        internal static void OnTextChanged(UI.Text text) { TextChanged?.Invoke(text); }

        /// <summary>Empties the scene and every host setting but the saved PlayerPrefs.</summary>
        public static void Clear()
        {
            ClearScene();
            scenes.Clear();
            shaders.Clear();
            webCams.Clear();
            granted.Clear();
            held.Clear(); pressed.Clear(); down.Clear(); axes.Clear();
            Drawn.Clear();
            time = 0; frame = 0; Time.deltaTime = 0;
            pendingScene = null;
            Application.loadedLevelName = "";
            Screen.SetResolution(1920, 1080, true);
            QualitySettings.level = 0;
        }

        /// <summary>Takes an object out of the scene: it is never updated nor found, only instantiated.</summary>
        public static GameObject MakePrefab(GameObject go)
        {
            if (go.transform.parentField != null) go.transform.SetParent(null, true);
            foreach (GameObject g in go.Hierarchy())
            {
                g.isPrefab = true;
                objects.Remove(g);
                coroutines.RemoveAll(r => r.owner.gameObject == g);
            }
            return go;
        }

        public static void SetKey(KeyCode key, bool isDown) { SetButton("key:" + key, isDown); }
        public static void SetButton(string name, bool isDown)
        {
            if (isDown && !held.Contains(name)) pressed.Add(name);
            if (isDown) held.Add(name); else held.Remove(name);
        }
        public static void SetAxis(string name, float value) { axes[name] = value; }

        public static void AddScene(string name, Action builder) { scenes[name] = builder; }
        public static void AddShader(string name) { shaders[name] = new Shader { name = name }; }
        public static void AddWebCam(string name) { webCams.Add(name); }
        public static void Grant(UserAuthorization mode) { granted.Add(mode); }

        /// <summary>Steps frames of dt seconds until that much game time has passed.</summary>
        public static void Run(float seconds, float dt = 1f / 60f)
        {
            int frames = (int)Math.Round(seconds / dt);
            for (int i = 0; i < frames; i++) Step(dt);
        }

        /// <summary>One frame of the player loop.</summary>
        public static void Step(float dt = 1f / 60f)
        {
            frame++;
            time += dt;
            Time.deltaTime = dt;
            down.Clear();
            down.UnionWith(pressed);
            pressed.Clear();

            MonoBehaviour[] live = Behaviours();
            foreach (MonoBehaviour b in live)
                if (Runs(b) && !b.started) { b.started = true; Call(b, "Start"); }
            foreach (MonoBehaviour b in live)
                if (Runs(b) && b.started) Call(b, "Update");

            foreach (GameObject go in objects.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToArray())
                {
                    if (c is AI.NavMeshAgent agent && agent.enabled) agent.Move(dt);
                    if (c is Rigidbody body) body.Integrate(dt);
                }
            }
            Triggers();
            RunCoroutines();
            Drawn.Clear();
            // OnGUI is called once per frame here, while Unity calls it once per GUI event, often
            // several times a frame.
            foreach (MonoBehaviour b in Behaviours())
                if (Runs(b) && b.started) Call(b, "OnGUI");

            foreach (var entry in destroyQueue.ToArray())
                if (entry.Value <= time + 1e-6)
                {
                    destroyQueue.Remove(entry);
                    Kill(entry.Key);
                }

            if (pendingScene != null)
            {
                string scene = pendingScene;
                pendingScene = null;
                ClearScene();
                Application.loadedLevelName = scene;
                scenes[scene]();
            }
        }

        static void ClearScene()
        {
            foreach (GameObject go in objects.ToArray()) Kill(go);
            coroutines.Clear();
            destroyQueue.Clear();
            touching.Clear();
        }

        internal static void LoadScene(string name)
        {
            if (!scenes.ContainsKey(name)) { Debug.Log("Scene '" + name + "' couldn't be loaded: it is not in the build."); return; }
            pendingScene = name;
        }

        static MonoBehaviour[] Behaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject go in objects)
                foreach (Component c in go.components)
                    if (c is MonoBehaviour b) list.Add(b);
            return list.ToArray();
        }

        static bool Runs(MonoBehaviour b) { return !b.destroyed && b.enabled && !b.gameObject.isPrefab && b.gameObject.activeInHierarchy; }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.FullName + "." + name;
            if (!methods.TryGetValue(key, out MethodInfo m))
            {
                for (Type t = type; t != null && m == null; t = t.BaseType)
                    m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[key] = m;
            }
            return m;
        }

        static void Call(MonoBehaviour b, string message, params object[] args)
        {
            MethodInfo m;
            if (args.Length == 0) m = FindMethod(b.GetType(), message);
            else m = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null) return;
            try { m.Invoke(b, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        internal static void Awake(MonoBehaviour b)
        {
            if (b.awoken) return;
            b.awoken = true;
            Call(b, "Awake");
        }

        internal static void AwakeAll(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour b) Awake(b);
        }

        // Coroutines -----------------------------------------------------------------------------

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.Log("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine };
            if (Advance(c)) coroutines.Add(c);
            return c;
        }

        static bool Advance(Coroutine c)
        {
            try
            {
                if (!c.routine.MoveNext()) return false;
            }
            catch (Exception e) { Debug.LogException(e); return false; }
            c.yieldedFrame = frame;
            // Any yielded value other than WaitForSeconds resumes on the next frame. A yielded
            // nested coroutine therefore does not wait for that coroutine to finish, as it would
            // in Unity.
            c.resumeAt = c.routine.Current is WaitForSeconds w ? time + w.seconds : time;
            return true;
        }

        static void RunCoroutines()
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (!coroutines.Contains(c)) continue;
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { coroutines.Remove(c); continue; }
                if (c.yieldedFrame >= frame || time + 1e-4 < c.resumeAt) continue;
                if (!Advance(c)) coroutines.Remove(c);
            }
        }

        // Destroy and Instantiate ----------------------------------------------------------------

        internal static void DestroyLater(Object obj, float t)
        {
            if (obj is null) return;
            destroyQueue.Add(new KeyValuePair<Object, double>(obj, time + t));
        }

        static void Kill(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (GameObject g in go.Hierarchy().ToArray())
                {
                    g.destroyed = true;
                    foreach (Component c in g.components) { if (c is MonoBehaviour b && b.awoken) Call(b, "OnDestroy"); c.destroyed = true; }
                    objects.Remove(g);
                    coroutines.RemoveAll(r => r.owner.gameObject == g);
                }
                if (go.transform.parentField != null) go.transform.parentField.children.Remove(go.transform);
            }
            else if (obj is Component c && !(c is Transform))
            {
                if (c is MonoBehaviour b && b.awoken) Call(b, "OnDestroy");
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                coroutines.RemoveAll(r => r.owner == c);
            }
            else obj.destroyed = true;
        }

        internal static Object Clone(Object original, Transform parent, bool placed, Vector3 position, Quaternion rotation)
        {
            GameObject source = original is Component oc ? oc.gameObject : original as GameObject;
            if (source == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(source, map);
            copy.name = source.name + "(Clone)";
            foreach (var pair in map.ToArray())
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
            if (parent != null) copy.transform.SetParent(parent, false);
            if (placed) { copy.transform.position = position; copy.transform.rotation = rotation; }
            foreach (GameObject g in copy.Hierarchy())
                if (g.activeInHierarchy) AwakeAll(g);
            return original is Component ? map[original] : copy;
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag, activeField = source.activeField };
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPositionField = source.transform.localPositionField;
            copy.transform.localRotationField = source.transform.localRotationField;
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(nc);
                map[c] = nc;
            }
            foreach (Transform child in source.transform.children)
                CopyTree(child.gameObject, map).transform.SetParent(copy.transform, false);
            return copy;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            // Every instance field is copied, including private and unserialized ones, and generic
            // collections get a new shallow copy. Unity's Instantiate copies only serialized
            // fields.
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
                if (t != typeof(MonoBehaviour))
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        f.SetValue(to, CopyValue(f.GetValue(from), map));
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            if (value is Array a)
            {
                Array n = (Array)a.Clone();
                for (int i = 0; i < n.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map), i);
                return n;
            }
            if (value is ICollection && value.GetType().IsGenericType) return Activator.CreateInstance(value.GetType(), value);
            return value;
        }

        // Trigger enters -------------------------------------------------------------------------

        static void Triggers()
        {
            // Only enabled BoxColliders are tested, and a pair fires even if neither object has a
            // Rigidbody; Unity needs one on at least one side. Only OnTriggerEnter is sent, never
            // OnTriggerStay or OnTriggerExit.
            var colliders = new List<BoxCollider>();
            foreach (GameObject go in objects)
                if (go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (c is BoxCollider b && b.enabled) colliders.Add(b);
            var now = new HashSet<long>();
            var enters = new List<BoxCollider[]>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    BoxCollider a = colliders[i], b = colliders[j];
                    if (a.gameObject == b.gameObject || !(a.isTrigger || b.isTrigger) || !a.Overlaps(b)) continue;
                    long key = PairKey(a, b);
                    now.Add(key);
                    if (!touching.Contains(key)) enters.Add(new[] { a, b });
                }
            touching.Clear();
            touching.UnionWith(now);
            foreach (BoxCollider[] pair in enters)
            {
                Enter(pair[0], pair[1]);
                Enter(pair[1], pair[0]);
            }
        }

        static long PairKey(Object a, Object b)
        {
            long x = System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(a), y = System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(b);
            return x < y ? (x << 32) | y : (y << 32) | x;
        }

        static void Enter(Collider self, Collider other)
        {
            foreach (Component c in self.gameObject.components.ToArray())
                if (c is MonoBehaviour b && Runs(b)) Call(b, "OnTriggerEnter", other);
        }
    }
}
