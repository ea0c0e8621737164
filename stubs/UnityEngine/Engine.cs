// Stand-in engine core: the list of live game objects, the frame loop (Awake, OnEnable, Start,
// FixedUpdate, Update, coroutines and Invoke, LateUpdate, OnBecameInvisible, OnGUI, destroys, level loads) and
// messages sent by name. Part of the plain engine stand-in in stubs/UnityEngine; the host
// program builds the scenes and drives Frame().
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Hosting
{
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;

        internal static readonly List<GameObject> Objects = new List<GameObject>();
        static readonly List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();
        static int loading;
        static object pendingLevel;

        /// <summary>The scene names in build order ("Menus" first); LoadLevel(int) indexes it.</summary>
        public static List<string> SceneNames = new List<string>();
        /// <summary>Builds the named scene's objects; set by the host.</summary>
        public static Action<string> SceneBuilder;
        public static bool QuitRequested;

        /// <summary>Objects built between BeginLoad and EndLoad wake together, as a loaded scene does.</summary>
        public static void BeginLoad() => loading++;

        public static void EndLoad()
        {
            if (--loading > 0) return;
            // Each root wakes its children once.
            foreach (GameObject go in Objects.ToList())
                if (go.activeInHierarchy && go.transform.parent == null) Activate(go);
        }

        public static void LoadScene(string name)
        {
            foreach (GameObject go in Objects.Where(g => g.transform.parent == null && !g.transform.root.gameObject.keepOnLoad).ToList())
                DestroyNow(go);
            Application.loadedLevelName = name;
            Application.loadedLevel = SceneNames.IndexOf(name);
            BeginLoad();
            try { SceneBuilder?.Invoke(name); }
            finally { EndLoad(); }
        }

        internal static void RequestLoad(object level)
        {
            pendingLevel = level;
            Application.isLoadingLevel = true;
        }

        /// <summary>A prefab object (or a child of one) for the host's templates: out of the scene, copied by Instantiate.</summary>
        public static GameObject NewPrefab(string name, GameObject parent = null)
        {
            var go = new GameObject(name, register: false) { isAsset = parent == null };
            if (parent != null)
            {
                go.transform.parentTransform = parent.transform;
                parent.transform.children.Add(go.transform);
            }
            return go;
        }

        public static IEnumerable<GameObject> ActiveObjects => Objects.Where(g => g.activeInHierarchy);

        internal static void Register(GameObject go) => Objects.Add(go);

        internal static void Activate(GameObject go)
        {
            if (loading > 0 || !go.activeInHierarchy) return;
            foreach (Transform t in go.transform.SelfAndDescendants().ToList())
            {
                if (!t.gameObject.activeInHierarchy) continue;
                foreach (MonoBehaviour mb in t.gameObject.components.OfType<MonoBehaviour>().ToList())
                {
                    if (mb.destroyed) continue;
                    if (!mb.awoken) Awaken(mb);
                    else if (mb.enabled) Call(mb, "OnEnable");
                }
            }
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (Transform t in go.transform.SelfAndDescendants().ToList())
                foreach (MonoBehaviour mb in t.gameObject.components.OfType<MonoBehaviour>().ToList())
                    if (mb.awoken && mb.enabled && !mb.destroyed) Call(mb, "OnDisable");
        }

        internal static void Awaken(MonoBehaviour mb)
        {
            if (loading > 0) return;
            mb.awoken = true;
            Call(mb, "Awake");
            if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable");
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            pendingDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) Deactivate(go);
                // No OnDestroy is sent to the scripts of the object or its descendants, unlike
                // Unity, which calls it on each script that was awoken.
                foreach (Transform t in go.transform.SelfAndDescendants().ToList())
                {
                    t.gameObject.destroyed = true;
                    foreach (Component c in t.gameObject.components) c.destroyed = true;
                    Objects.Remove(t.gameObject);
                }
                go.transform.parentTransform?.children.Remove(go.transform);
            }
            else if (obj is Component c)
            {
                // Destroying a Transform is silently ignored here, whereas Unity also leaves it in
                // place but logs an error.
                if (c is Transform) return;
                if (c is MonoBehaviour mb && mb.awoken && mb.enabled && c.gameObject.activeInHierarchy) Call(mb, "OnDisable");
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static MethodInfo FindMethod(Type type, string name)
        {
            if (methodCache.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && x.GetParameters().Length <= 1)
                    .OrderByDescending(x => x.GetParameters().Length).FirstOrDefault();
                if (m != null) break;
            }
            return methodCache[(type, name)] = m;
        }

        internal static bool HasMethod(MonoBehaviour mb, string name) => FindMethod(mb.GetType(), name) != null;

        /// <summary>Calls a message method with no argument; reports whether it exists.</summary>
        public static bool Call(MonoBehaviour mb, string name) => Invoke(mb, FindMethod(mb.GetType(), name), null, false);

        static bool Invoke(MonoBehaviour mb, MethodInfo m, object value, bool hasValue)
        {
            if (m == null) return false;
            object[] args = Array.Empty<object>();
            ParameterInfo[] ps = m.GetParameters();
            if (ps.Length == 1)
            {
                if (!hasValue) return false;
                args = new[] { Convert(value, ps[0].ParameterType) };
            }
            try
            {
                object result = m.Invoke(mb, args);
                if (result is IEnumerator routine) mb.StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
            return true;
        }

        static object Convert(object value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value)) return value;
            if (value is IConvertible && (type.IsPrimitive || type.IsEnum))
                return type.IsEnum ? Enum.ToObject(type, value) : System.Convert.ChangeType(value, type);
            return value;
        }

        /// <summary>Sends a message to every script on the object, as SendMessage does.</summary>
        internal static bool Send(GameObject go, string name, object value)
        {
            bool received = false;
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (mb.destroyed) continue;
                received |= Invoke(mb, FindMethod(mb.GetType(), name), value, value != null);
            }
            return received;
        }

        static List<MonoBehaviour> LiveBehaviours() =>
            Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(mb => mb.awoken && !mb.destroyed).ToList();

        static void CallEnabled(string message)
        {
            foreach (MonoBehaviour mb in LiveBehaviours())
                if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy && (mb.started || message == "Start")) Call(mb, message);
        }

        /// <summary>Runs one frame of the fixed 1/60 s step.</summary>
        public static void Frame()
        {
            // Each frame advances exactly 1/60 s and runs FixedUpdate at most once, unlike Unity,
            // whose frame time varies and whose fixed step, 0.02 s by default, can run several
            // times or not at all in one frame.
            Time.Advance(FrameTime);
            foreach (MonoBehaviour mb in LiveBehaviours())
            {
                if (mb.started || !mb.enabled) continue;
                mb.started = true;
                Call(mb, "Start");
            }
            if (Time.timeScale > 0)
            {
                CallEnabled("FixedUpdate");
                Physics.Step();
            }
            CallEnabled("Update");
            RunInvokesAndCoroutines();
            CallEnabled("LateUpdate");
            SendVisibility();
            GUI.RunPasses(LiveBehaviours().Where(mb => mb.enabled && HasMethod(mb, "OnGUI")).ToList());
            Input.EndFrame();
            // A destroy that falls due this frame takes effect only here, after LateUpdate and the
            // GUI passes, so the object still gets this frame's OnGUI; Unity carries out such
            // destroys before rendering.
            foreach (var pair in pendingDestroys.ToList())
            {
                if (pair.Value > Time.time) continue;
                pendingDestroys.Remove(pair);
                DestroyNow(pair.Key);
            }
            if (pendingLevel != null)
            {
                object level = pendingLevel;
                pendingLevel = null;
                LoadScene(level is int i ? SceneNames[i] : (string)level);
                Application.isLoadingLevel = false;
            }
        }

        // A renderer whose centre no enabled camera sees any more tells its object OnBecameInvisible.
        static void SendVisibility()
        {
            List<Camera> cameras = ActiveObjects.Select(g => g.GetComponent<Camera>()).Where(c => c != null && c.enabled).ToList();
            foreach (Renderer r in ActiveObjects.SelectMany(g => g.components.OfType<Renderer>()).Where(r => !r.destroyed).ToList())
            {
                bool seen = cameras.Any(c => c.WorldToViewportPoint(r.bounds.center) is Vector3 v && v.z > 0 && v.x >= 0 && v.x <= 1 && v.y >= 0 && v.y <= 1);
                // Only the end of visibility is reported: OnBecameVisible is never sent, unlike
                // Unity, which sends it when a renderer comes into view.
                if (r.visible && !seen) Send(r.gameObject, "OnBecameInvisible", null);
                r.visible = seen;
            }
        }

        static void RunInvokesAndCoroutines()
        {
            foreach (MonoBehaviour mb in LiveBehaviours())
            {
                foreach (var call in mb.invokes.Where(c => c.Value <= Time.time).ToList())
                {
                    mb.invokes.Remove(call);
                    if (!mb.destroyed) Call(mb, call.Key);
                }
                foreach (Coroutine co in mb.coroutines.ToList())
                {
                    if (mb.destroyed || !mb.gameObject.activeInHierarchy) break;
                    if (co.frame == Time.frameCount || co.resumeAt > Time.time) continue;
                    if (co.waitingOn is WWW www) www.Wait();
                    if (co.waitingOn is Coroutine inner && !inner.done) continue;
                    StepCoroutine(mb, co);
                }
                mb.coroutines.RemoveAll(c => c.done);
            }
        }

        internal static void StepCoroutine(MonoBehaviour mb, Coroutine co)
        {
            co.waitingOn = null;
            co.frame = Time.frameCount;
            while (co.stack.Count > 0)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogError(e);
                    co.stack.Clear();
                    break;
                }
                if (!more)
                {
                    co.stack.Pop();
                    continue;
                }
                switch (top.Current)
                {
                    case WaitForSeconds wait:
                        co.resumeAt = Time.time + wait.seconds;
                        return;
                    case IEnumerator nested:
                        co.stack.Push(nested);
                        continue;
                    case object other when other is WWW || other is Coroutine:
                        co.waitingOn = other;
                        return;
                    default:
                        return;
                }
            }
            co.done = true;
        }
    }
}
