// Stand-in for the UnityEngine object model: Object, GameObject, Component, Behaviour,
// MonoBehaviour and Transform, with messages sent by name, coroutines and Invoke. Part of the
// plain engine stand-in in stubs/UnityEngine; the frame loop that calls the messages is
// UnityEngine.Hosting.Engine (Engine.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Hosting;

namespace UnityEngine
{
    /// <summary>
    /// Stands in for Unity's object model. It covers Object with its destroyed-means-null
    /// comparison, GameObject with its Transform hierarchy, components looked up by type and
    /// messages sent by name through Engine. Instantiate copies a GameObject tree, maps each source
    /// object to its copy, then points the copies' fields at the copied objects. MonoBehaviour
    /// keeps its own coroutine and Invoke lists, and activation, destruction and message delivery
    /// are left to Engine.
    /// </summary>
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }

    public class Object
    {
        internal bool destroyed;
        private string objectName = string.Empty;

        public virtual string name { get => objectName; set => objectName = value; }

        static bool IsNull(Object o) => o is null || o.destroyed;

        public static implicit operator bool(Object o) => !IsNull(o);

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object o) => o is Object other ? this == other : o is null && IsNull(this);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t) { if (!IsNull(obj)) Engine.ScheduleDestroy(obj, t); }
        public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) Engine.DestroyNow(obj); }
        public static void DestroyObject(Object obj) => Destroy(obj, 0f);
        public static void DestroyObject(Object obj, float t) => Destroy(obj, t);

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go) go.transform.root.gameObject.keepOnLoad = true;
        }

        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in Engine.Objects.ToList())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) return go;
                foreach (Component c in go.components)
                    if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            }
            return null;
        }

        public static Object Instantiate(Object original) => Instantiate(original, null, null);

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Instantiate(original, (Vector3?)position, rotation);

        static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source is null) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<Object, Object>();
            GameObject clone = CloneTree(source, null, map);
            clone.name = source.name + "(Clone)";
            if (position.HasValue) clone.transform.position = position.Value;
            if (rotation.HasValue) clone.transform.rotation = rotation.Value;
            foreach (var pair in map)
                if (pair.Value is Component c) Rebind(c, map);
            clone.activeSelf = source.activeSelf;
            Engine.Activate(clone);
            return original is Component ? map[original] : clone;
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name, register: false) { tag = source.tag, layer = source.layer };
            go.activeSelf = source.activeSelf;
            map[source] = go;
            Transform t = go.transform;
            map[source.transform] = t;
            t.parentTransform = parent;
            parent?.children.Add(t);
            t.localPosition = source.transform.localPosition;
            t.localRotation = source.transform.localRotation;
            t.localScale = source.transform.localScale;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                var copy = (Component)c.CloneComponent();
                copy.gameObject = go;
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform.children.ToList())
                CloneTree(child.gameObject, t, map);
            Engine.Register(go);
            return go;
        }

        static void Rebind(Component c, Dictionary<Object, Object> map)
        {
            for (Type type = c.GetType(); type != null && type != typeof(Component); type = type.BaseType)
            {
                foreach (var f in type.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
                {
                    if (f.GetValue(c) is Object o && map.TryGetValue(o, out Object mapped)) f.SetValue(c, mapped);
                }
            }
        }

        /// <summary>
        /// Every field is copied shallowly, so a list or array field is the same instance in the
        /// original and the copy, and non-serialized private fields carry over too; Unity's
        /// Instantiate instead copies only serialized fields and gives the copy its own lists and
        /// arrays.
        /// </summary>
        internal virtual object CloneComponent() => MemberwiseClone();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public AudioSource audio => GetComponent<AudioSource>();
        public Camera camera => GetComponent<Camera>();
        public Renderer renderer => GetComponent<Renderer>();
        public Light light => GetComponent<Light>();
        public Rigidbody rigidbody => GetComponent<Rigidbody>();
        public ParticleSystem particleSystem => GetComponent<ParticleSystem>();

        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        public Component GetComponent(string type) => gameObject.GetComponent(type);
        public T GetComponentInChildren<T>() where T : class => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() where T : class => gameObject.GetComponentsInChildren<T>();

        public void SendMessage(string methodName) => gameObject.SendMessage(methodName);
        public void SendMessage(string methodName, object value) => gameObject.SendMessage(methodName, value);
        public void SendMessage(string methodName, object value, SendMessageOptions options) => gameObject.SendMessage(methodName, value, options);
    }

    public class Behaviour : Component
    {
        private bool isEnabled = true;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (gameObject != null && gameObject.activeInHierarchy && this is MonoBehaviour mb && mb.awoken)
                    Engine.Call(mb, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class Coroutine
    {
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitingOn;
        internal float resumeAt;
        internal int frame;
        internal bool done;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;
        internal List<Coroutine> coroutines = new List<Coroutine>();
        internal List<KeyValuePair<string, float>> invokes = new List<KeyValuePair<string, float>>();

        internal override object CloneComponent()
        {
            var copy = (MonoBehaviour)base.CloneComponent();
            copy.coroutines = new List<Coroutine>();
            copy.invokes = new List<KeyValuePair<string, float>>();
            copy.awoken = false;
            copy.started = false;
            return copy;
        }

        public void Invoke(string methodName, float time) => invokes.Add(new KeyValuePair<string, float>(methodName, Time.time + time));

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine();
            co.stack.Push(routine);
            coroutines.Add(co);
            Engine.StepCoroutine(this, co);
            return co;
        }

        public static void print(object message) => Debug.Log(message);
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keepOnLoad;
        /// <summary>A prefab: kept out of the scene, never woken, only copied by Instantiate.</summary>
        internal bool isAsset;
        private bool selfActive = true;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, register: true) { }

        internal GameObject(string name, bool register)
        {
            this.name = name;
            var t = new Transform { gameObject = this };
            components.Add(t);
            if (register) Engine.Register(this);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        /// <summary>
        /// Any string is accepted as a tag and any int as a layer here, unlike Unity, which throws
        /// for a tag not defined in its tag settings and rejects layers outside 0 to 31.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }

        public bool activeSelf { get => selfActive; internal set => selfActive = value; }

        public bool activeInHierarchy => !destroyed && !isAsset && selfActive && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (selfActive == value) return;
            bool wasActive = activeInHierarchy;
            selfActive = value;
            if (value && !wasActive) Engine.Activate(this);
            else if (!value && wasActive) Engine.Deactivate(this);
        }

        public AudioSource audio => GetComponent<AudioSource>();
        public Camera camera => GetComponent<Camera>();
        public Renderer renderer => GetComponent<Renderer>();
        public Light light => GetComponent<Light>();
        public Rigidbody rigidbody => GetComponent<Rigidbody>();
        public Collider collider => GetComponent<Collider>();

        /// <summary>
        /// Only the strings are compared, so a tag that is not defined simply gives false, while
        /// Unity logs an error for it.
        /// </summary>
        public bool CompareTag(string value) => tag == value;

        public T GetComponent<T>() where T : class => components.FirstOrDefault(c => c is T && !c.destroyed) as T;

        public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);

        public Component GetComponent(string type) => components.FirstOrDefault(c => !c.destroyed && c.GetType().Name == type);

        public T GetComponentInChildren<T>() where T : class => GetComponentsInChildren<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>() where T : class
        {
            var found = new List<T>();
            foreach (Transform t in transform.SelfAndDescendants())
                if (t.gameObject.activeInHierarchy)
                    found.AddRange(t.gameObject.components.Where(c => !c.destroyed).OfType<T>());
            return found.ToArray();
        }

        public T AddComponent<T>() where T : Component
        {
            var c = (T)Activator.CreateInstance(typeof(T), nonPublic: true);
            c.gameObject = this;
            components.Add(c);
            if (activeInHierarchy && c is MonoBehaviour mb) Engine.Awaken(mb);
            return c;
        }

        public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!Engine.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public void SendMessageUpwards(string methodName, SendMessageOptions options) => SendMessageUpwards(methodName, null, options);

        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            for (Transform t = transform; t != null; t = t.parent)
                received |= Engine.Send(t.gameObject, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public void BroadcastMessage(string methodName, SendMessageOptions options) => BroadcastMessage(methodName, null, options);

        public void BroadcastMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (Transform t in transform.SelfAndDescendants().ToList())
                if (t.gameObject.activeInHierarchy) received |= Engine.Send(t.gameObject, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }

        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            if (name.Contains('/'))
            {
                string[] parts = name.Trim('/').Split('/', 2);
                GameObject top = Engine.Objects.FirstOrDefault(g => g.activeInHierarchy && g.transform.parent == null && g.name == parts[0]);
                return top ? top.transform.Find(parts[1])?.gameObject : null;
            }
            return Engine.Objects.FirstOrDefault(g => g.activeInHierarchy && g.name == name);
        }

        /// <summary>
        /// A tag that is not defined gives null here, and an empty array from
        /// FindGameObjectsWithTag, unlike Unity, which throws for it.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Engine.Objects.FirstOrDefault(g => g.activeInHierarchy && g.tag == tag);

        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Objects.Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);

        public Transform parent
        {
            get => parentTransform;
            set
            {
                // World position and rotation are kept across the reparent but localScale is left
                // unchanged, unlike Unity, which also adjusts the local scale so the world scale
                // stays the same.
                Vector3 p = position;
                Quaternion r = rotation;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = p;
                rotation = r;
            }
        }

        public Transform root => parentTransform == null ? this : parentTransform.root;
        public int childCount => children.Count;

        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * Vector3.Scale(parentTransform.lossyScale, localPosition);
            set
            {
                if (parentTransform == null) { localPosition = value; return; }
                Vector3 local = Inverse(parentTransform.rotation) * (value - parentTransform.position);
                Vector3 s = parentTransform.lossyScale;
                localPosition = new Vector3(s.x == 0 ? 0 : local.x / s.x, s.y == 0 ? 0 : local.y / s.y, s.z == 0 ? 0 : local.z / s.z);
            }
        }

        public Quaternion rotation
        {
            get => parentTransform == null ? localRotation : parentTransform.rotation * localRotation;
            set => localRotation = parentTransform == null ? value : Inverse(parentTransform.rotation) * value;
        }

        static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

        internal Vector3 lossyScale => parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale);

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }

        public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;

        public Transform Find(string name)
        {
            Transform current = this;
            foreach (string part in name.Split('/'))
            {
                current = current.children.FirstOrDefault(c => c.gameObject.name == part);
                if (current == null) return null;
            }
            return current;
        }

        public void DetachChildren()
        {
            foreach (Transform child in children.ToList()) child.parent = null;
        }

        public void LookAt(Transform target) => LookAt(target.position);

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 dir = worldPosition - position;
            if (dir.sqrMagnitude > 0) rotation = Quaternion.LookRotation(dir);
        }

        public void Rotate(Vector3 eulerAngles) => localRotation = localRotation * Quaternion.Euler(eulerAngles);
        public void Rotate(float xAngle, float yAngle, float zAngle) => Rotate(new Vector3(xAngle, yAngle, zAngle));
        public void Rotate(Vector3 axis, float angle) => localRotation = localRotation * Quaternion.AngleAxis(angle, axis);

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        public void Translate(Vector3 translation) => position = position + TransformDirection(translation);
        public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));
        public void Translate(float x, float y, float z, Transform relativeTo) =>
            position = position + (relativeTo == null ? new Vector3(x, y, z) : relativeTo.TransformDirection(new Vector3(x, y, z)));

        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        internal IEnumerable<Transform> SelfAndDescendants()
        {
            yield return this;
            foreach (Transform child in children.ToList())
                foreach (Transform t in child.SelfAndDescendants()) yield return t;
        }
    }
}
