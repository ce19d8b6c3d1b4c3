// Stand-in for the Unity engine's object model and player loop: scene objects, components, the
// transform hierarchy, Unity's message order (Awake, OnEnable, Start, FixedUpdate, Update,
// coroutines, LateUpdate, OnDisable, OnApplicationQuit) and the EngineHost that a host program or a
// test uses to build a scene, register prefabs, press keys and run frames. It is no engine: nothing
// is rendered and no physics runs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool m_destroyed;
        string m_name;

        public virtual string name { get { return m_name; } set { m_name = value; } }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.m_destroyed;
            bool bNull = (object)b == null || b.m_destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return o != null; }
        public override bool Equals(object o) { return o is Object other ? this == other : o == null && m_destroyed; }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static Object Instantiate(Object original) { return EngineHost.Clone(original); }
        public static T Instantiate<T>(T original) where T : Object { return (T)EngineHost.Clone(original); }
        /// <summary>
        /// The delay t is ignored and the object goes at once, with no OnDestroy call; Unity
        /// destroys after t seconds, at the end of the current frame at the earliest, and calls
        /// OnDestroy.
        /// </summary>
        public static void Destroy(Object obj, float t = 0) { EngineHost.Destroy(obj); }
        public static void DestroyImmediate(Object obj) { EngineHost.Destroy(obj); }
        public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }
        public static T FindAnyObjectByType<T>() where T : Object { return FindObjectOfType<T>(); }
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return EngineHost.s_objects.Where(g => g.activeInHierarchy).SelectMany(g => g.m_components).OfType<T>().ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal bool m_activeSelf = true;
        internal bool m_asset;
        Transform m_transform;

        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            m_transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            m_transform.m_gameObject = this;
            m_components.Add(m_transform);
            EngineHost.s_objects.Add(this);
            foreach (Type t in components.Where(t => t != typeof(RectTransform)))
                AddComponent(t);
        }

        public Transform transform => m_transform;
        public GameObject gameObject => this;
        public bool activeSelf => m_activeSelf;
        public bool activeInHierarchy => !m_destroyed && !m_asset && m_activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (m_activeSelf == value) return;
            m_activeSelf = value;
            EngineHost.Refresh(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_gameObject = this;
            m_components.Add(c);
            EngineHost.Refresh(this);
            return c;
        }

        public T GetComponent<T>() { return m_components.OfType<T>().FirstOrDefault(); }
        public T[] GetComponents<T>() { return m_components.OfType<T>().ToArray(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return EngineHost.Subtree(this).Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.m_components).OfType<T>().ToArray();
        }

        /// <summary>
        /// A method name that no script on the object defines is skipped silently in this stub;
        /// Unity's SendMessage logs an error for a missing receiver by default.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (var c in m_components.OfType<MonoBehaviour>().ToArray())
                EngineHost.Call(c, methodName, value);
        }

        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                string[] parts = name.Split(new[] { '/' }, 2);
                GameObject root = Find(parts[0]);
                Transform t = root == null ? null : root.transform.Find(parts[1]);
                return t == null || !t.gameObject.activeInHierarchy ? null : t.gameObject;
            }
            return EngineHost.s_objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        /// <summary>
        /// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return EngineHost.s_objects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
        }
    }

    public class Component : Object
    {
        internal GameObject m_gameObject;

        public GameObject gameObject => m_gameObject;
        public Transform transform => m_gameObject.transform;
        public override string name { get { return m_gameObject.name; } set { m_gameObject.name = value; } }
        public string tag { get { return m_gameObject.tag; } set { m_gameObject.tag = value; } }

        public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return m_gameObject.GetComponentsInChildren<T>(includeInactive); }
    }

    public class Behaviour : Component
    {
        bool m_enabled = true;
        internal bool m_awoken, m_live, m_started;

        public bool enabled
        {
            get { return m_enabled; }
            set { m_enabled = value; if (gameObject != null) EngineHost.Refresh(gameObject); }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return EngineHost.StartCoroutine(this, routine); }
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.m_done = true; }
        public void StopAllCoroutines() { foreach (var c in EngineHost.s_coroutines.Where(c => c.m_owner == this)) c.m_done = true; }
        public void Invoke(string methodName, float time)
        {
            StartCoroutine(EngineHost.Delayed(this, methodName, time));
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_seconds;
        public WaitForSeconds(float seconds) { m_seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_owner;
        internal IEnumerator m_routine;
        internal float m_resumeAt;
        internal int m_lastFrame;
        internal bool m_done;
    }

    public class Transform : Component
    {
        Vector3 m_localPosition;
        Quaternion m_localRotation = Quaternion.identity;
        Vector3 m_localScale = Vector3.one;
        Transform m_parent;
        internal readonly List<Transform> m_children = new List<Transform>();

        public Vector3 localPosition { get { return m_localPosition; } set { m_localPosition = value; } }
        public Quaternion localRotation { get { return m_localRotation; } set { m_localRotation = value; } }
        public Vector3 localScale { get { return m_localScale; } set { m_localScale = value; } }
        public Vector3 localEulerAngles { get { return m_localRotation.eulerAngles; } set { m_localRotation = Quaternion.Euler(value); } }

        public Vector3 position
        {
            get { return m_parent == null ? m_localPosition : m_parent.TransformPoint(m_localPosition); }
            set { m_localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return m_parent == null ? m_localRotation : m_parent.rotation * m_localRotation; }
            set { m_localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 lossyScale => m_parent == null ? m_localScale : Vector3.Scale(m_parent.lossyScale, m_localScale);

        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;

        public Matrix4x4 localToWorldMatrix => Matrix4x4.TRS(position, rotation, lossyScale);
        public Matrix4x4 worldToLocalMatrix => Matrix4x4.InverseTRS(position, rotation, lossyScale);

        public Transform parent { get { return m_parent; } set { SetParent(value, true); } }
        public int childCount => m_children.Count;
        public Transform GetChild(int index) { return m_children[index]; }

        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            if (m_parent != null) m_parent.m_children.Remove(this);
            m_parent = p;
            if (p != null) p.m_children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
            }
            EngineHost.Refresh(gameObject);
        }

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.m_children.FirstOrDefault(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 v = Quaternion.Inverse(rotation) * (p - position);
            Vector3 s = lossyScale;
            return new Vector3(v.x / s.x, v.y / s.y, v.z / s.z);
        }
        public Vector3 TransformDirection(Vector3 d) { return rotation * d; }

        public void LookAt(Transform target) { LookAt(target.position, Vector3.up); }
        public void LookAt(Transform target, Vector3 worldUp) { LookAt(target.position, worldUp); }
        public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }
        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 dir = worldPosition - position;
            if (dir != Vector3.zero) rotation = Quaternion.LookRotation(dir, worldUp);
        }

        public void Rotate(float x, float y, float z) { m_localRotation = m_localRotation * Quaternion.Euler(x, y, z); }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }
    }

    public static class Application
    {
        public static int targetFrameRate = -1;
        /// <summary>
        /// Points at the host program's base directory; in a Unity player dataPath is the game's
        /// data folder.
        /// </summary>
        public static string dataPath => AppDomain.CurrentDomain.BaseDirectory;
        public static string streamingAssetsPath => Path.Combine(dataPath, "StreamingAssets");
        public static void Quit() { EngineHost.s_quitRequested = true; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
        public static void LogException(Exception e) { Console.Error.WriteLine(e); }
        /// <summary>
        /// Draws nothing; Unity draws the ray as a line in the editor's Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public enum KeyCode
    {
        None, Return, Escape, Space, KeypadEnter, KeypadMinus, KeypadPlus,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> s_down = new HashSet<KeyCode>();
        public static bool GetKeyDown(KeyCode key) { return s_down.Contains(key); }
        /// <summary>
        /// Returns 0 for any name; Unity returns the axis' current value and throws for an axis
        /// that is not set up in the input settings.
        /// </summary>
        public static float GetAxis(string axisName) { return 0; }
    }

    public static class Resources
    {
        public static string Root => Path.Combine(Application.dataPath, "Resources");

        public static Object Load(string path)
        {
            if (EngineHost.s_prefabs.TryGetValue(path, out GameObject prefab)) return prefab;
            string dir = Path.GetDirectoryName(Path.Combine(Root, path));
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            return file == null ? null : new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
        }

        public static T Load<T>(string path) where T : Object
        {
            // Any path gives a new Sprite here, even where no asset exists; Unity returns null
            // when nothing at the path loads as a Sprite.
            if (typeof(T) == typeof(Sprite)) return (T)(Object)new Sprite { name = path };
            return Load(path) as T;
        }
    }

    public sealed class TextAsset : Object
    {
        public TextAsset(byte[] bytes) { this.bytes = bytes; }
        public byte[] bytes { get; }
        public string text => System.Text.Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF');
        public override string ToString() { return text; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    /// <summary>
    /// The host's side of the stand-in: what Unity's player does around the scripts.
    /// </summary>
    public static class EngineHost
    {
        internal static readonly List<GameObject> s_objects = new List<GameObject>();
        internal static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        internal static readonly Dictionary<string, GameObject> s_prefabs = new Dictionary<string, GameObject>();
        internal static bool s_quitRequested;
        static float s_fixedTime;
        static readonly Dictionary<(Type, string), MethodInfo> s_methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Exceptions thrown by scripts: logged and kept, as Unity's console would show them.</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();
        public static bool HasQuit { get; private set; }

        /// <summary>Ends the running scene, as closing the player does, and clears everything for the next one.</summary>
        public static void Reset()
        {
            if (!HasQuit) Broadcast("OnApplicationQuit");
            foreach (var g in s_objects.ToArray())
            {
                g.m_destroyed = true;
                foreach (var c in g.m_components) c.m_destroyed = true;
            }
            s_objects.Clear();
            s_coroutines.Clear();
            s_prefabs.Clear();
            Exceptions.Clear();
            Input.s_down.Clear();
            s_quitRequested = HasQuit = false;
            Time.time = s_fixedTime = 0;
            Time.timeScale = 1;
            Time.frameCount = 0;
        }

        /// <summary>A prefab asset: never awakened, found by Resources.Load(path), copied by Instantiate.</summary>
        public static GameObject NewPrefab(string path, params Type[] components)
        {
            var go = new GameObject(Path.GetFileName(path), components.Where(t => t == typeof(RectTransform)).ToArray());
            go.m_asset = true;
            foreach (Type t in components.Where(t => t != typeof(RectTransform))) go.AddComponent(t);
            s_prefabs[path] = go;
            return go;
        }

        /// <summary>Activates scene roots together, as a scene load does: every object is active before any Awake runs.</summary>
        public static void Activate(params GameObject[] roots)
        {
            foreach (var g in roots) g.m_activeSelf = true;
            foreach (var g in roots) Refresh(g);
        }

        public static void PressKey(KeyCode key) { Input.s_down.Add(key); }

        public static void Frame(float dt)
        {
            Time.frameCount++;
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (var b in Live().Where(b => !b.m_started).ToArray())
            {
                b.m_started = true;
                // A Start that returns IEnumerator is invoked but its enumerator is dropped, so
                // none of its body runs; Unity runs such a Start as a coroutine.
                Call(b, "Start");
            }
            float frameDelta = Time.deltaTime;
            while (s_fixedTime + Time.fixedDeltaTime <= Time.time)
            {
                s_fixedTime += Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Broadcast("FixedUpdate");
            }
            Time.deltaTime = frameDelta;
            Broadcast("Update");
            foreach (var c in s_coroutines.ToArray())
            {
                // A coroutine whose object is inactive is only paused here and resumes when the
                // object is active again; Unity stops coroutines when their GameObject is
                // deactivated.
                if (!c.m_done && c.m_owner.gameObject.activeInHierarchy && c.m_lastFrame != Time.frameCount && Time.time >= c.m_resumeAt)
                    Step(c);
            }
            s_coroutines.RemoveAll(c => c.m_done || c.m_owner.m_destroyed);
            Broadcast("LateUpdate");
            Input.s_down.Clear();
            if (s_quitRequested && !HasQuit)
            {
                Broadcast("OnApplicationQuit");
                HasQuit = true;
            }
        }

        /// <summary>Runs frames of dt seconds until the given time has passed or the application quits.</summary>
        public static void Run(float seconds, float dt = 0.02f)
        {
            for (float t = 0; t < seconds - 1e-4f && !HasQuit; t += dt) Frame(dt);
        }

        static IEnumerable<MonoBehaviour> Live()
        {
            return s_objects.ToArray().SelectMany(g => g.m_components.ToArray()).OfType<MonoBehaviour>().Where(b => b.m_live);
        }

        static void Broadcast(string method)
        {
            foreach (var b in Live().Where(b => b.m_started).ToArray())
            {
                if (b.m_live) Call(b, method);
            }
        }

        internal static IEnumerable<GameObject> Subtree(GameObject g)
        {
            yield return g;
            foreach (Transform c in g.transform.m_children.ToArray())
                foreach (var d in Subtree(c.gameObject)) yield return d;
        }

        internal static void Refresh(GameObject root)
        {
            foreach (var g in Subtree(root).ToArray())
            {
                bool active = g.activeInHierarchy;
                foreach (var b in g.m_components.OfType<Behaviour>().ToArray())
                {
                    if (active && !b.m_awoken)
                    {
                        b.m_awoken = true;
                        Call(b, "Awake");
                    }
                    bool live = active && b.enabled && !b.m_destroyed;
                    if (live == b.m_live) continue;
                    b.m_live = live;
                    Call(b, live ? "OnEnable" : "OnDisable");
                }
            }
        }

        internal static void Call(Component c, string method, object arg = null)
        {
            var key = (c.GetType(), method);
            if (!s_methods.TryGetValue(key, out MethodInfo m))
            {
                for (Type t = c.GetType(); t != null && m == null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == method && x.GetParameters().Length <= 1);
                s_methods[key] = m;
            }
            if (m == null) return;
            try
            {
                m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Exceptions.Add(e.InnerException);
                Debug.LogException(e.InnerException);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { m_owner = owner, m_routine = routine };
            s_coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            c.m_lastFrame = Time.frameCount;
            try
            {
                if (!c.m_routine.MoveNext())
                {
                    c.m_done = true;
                    return;
                }
            }
            catch (Exception e)
            {
                c.m_done = true;
                Exceptions.Add(e);
                Debug.LogException(e);
                return;
            }
            // Only WaitForSeconds delays; any other yielded value, a nested Coroutine included,
            // resumes on the next frame, whereas Unity waits for a yielded Coroutine to finish.
            c.m_resumeAt = c.m_routine.Current is WaitForSeconds w ? Time.time + w.m_seconds : 0;
        }

        internal static IEnumerator Delayed(MonoBehaviour owner, string method, float time)
        {
            yield return new WaitForSeconds(time);
            Call(owner, method);
        }

        internal static void Destroy(Object obj)
        {
            if (obj is GameObject go)
            {
                if (go.m_destroyed) return;
                foreach (var g in Subtree(go).Reverse().ToArray())
                {
                    foreach (var b in g.m_components.OfType<Behaviour>().Where(b => b.m_live))
                    {
                        b.m_live = false;
                        Call(b, "OnDisable");
                    }
                    foreach (var c in g.m_components) c.m_destroyed = true;
                    g.m_destroyed = true;
                    s_objects.Remove(g);
                }
                go.transform.parent?.m_children.Remove(go.transform);
            }
            else if (obj is Component c && !(c is Transform))
            {
                if (c is Behaviour b && b.m_live)
                {
                    b.m_live = false;
                    Call(b, "OnDisable");
                }
                c.m_destroyed = true;
                c.gameObject.m_components.Remove(c);
            }
        }

        internal static Object Clone(Object original)
        {
            var component = original as Component;
            var source = component != null ? component.gameObject : (GameObject)original;
            var map = new Dictionary<Object, Object>();
            var copy = CloneTree(source, map);
            copy.name = source.name + "(Clone)";
            foreach (var c in map.Values.OfType<Component>())
            {
                for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                {
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.GetValue(c) is Object o && map.TryGetValue(o, out Object mapped)) f.SetValue(c, mapped);
                    }
                }
            }
            Refresh(copy);
            return component != null ? map[component] : copy;
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, src.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            go.m_activeSelf = false;
            go.tag = src.tag;
            go.layer = src.layer;
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            go.transform.localScale = src.transform.localScale;
            foreach (var c in src.m_components.Where(c => !(c is Transform)))
            {
                // MemberwiseClone copies every field, private and non-serialized ones too, and
                // leaves lists and arrays shared with the original; Unity's Instantiate copies
                // serialized fields and gives the copy its own lists and arrays.
                var cc = (Component)c.GetType().GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(c, null);
                cc.m_gameObject = go;
                if (cc is Behaviour b) b.m_awoken = b.m_live = b.m_started = false;
                go.m_components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in src.transform.m_children.ToArray())
                CloneTree(child.gameObject, map).transform.SetParent(go.transform, false);
            go.m_activeSelf = src.m_activeSelf;
            return go;
        }
    }
}
