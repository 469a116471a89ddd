// Stand-in for the engine's GameObject: components, activation with Awake/OnEnable/OnDisable, tags,
// layers, Find and SendMessage. A GameObject registered with Resources.Register is an asset (a
// prefab): it is never in the scene, never active in the hierarchy and runs no messages.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed partial class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;
        internal bool keepOnLoad;
        internal bool isAsset;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }
        public GameObject(string name, params Type[] components) : this(name, false) { foreach (Type t in components) AddComponent(t); }

        internal GameObject(string name, bool unused)
        {
            this.name = name;
            var t = new Transform();
            t.owner = this;
            components.Add(t);
            all.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        /// <summary>
        /// Any string is accepted as a tag in this stub; Unity throws a UnityException when the tag
        /// is not defined in the project's Tags and Layers settings.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// Any int is stored here; Unity accepts only layers 0 to 31 and logs an error for any
        /// other value.
        /// </summary>
        public int layer { get; set; }
        /// <summary>
        /// Always the active scene in this stub, even for an asset registered as a prefab; Unity
        /// returns the scene the object actually belongs to, and an invalid scene for a prefab
        /// asset.
        /// </summary>
        public Scene scene => SceneManager.GetActiveScene();
        public bool activeSelf => activeSelfValue;
        public bool activeInHierarchy => !destroyed && !transform.root.gameObject.isAsset && activeSelfValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public bool CompareTag(string tag) => this.tag == tag;

        public void SetActive(bool value)
        {
            if (value == activeSelfValue) return;
            bool was = activeInHierarchy;
            activeSelfValue = value;
            if (was && !activeInHierarchy) RunDeactivation();
            else if (!was && activeInHierarchy) RunActivation();
        }

        internal void RunActivation()
        {
            if (!activeInHierarchy) return;
            foreach (Component c in components.ToList())
            {
                if (c.destroyed || !activeInHierarchy) continue;
                if (!c.awoken) { c.awoken = true; Messages.Call(c, "Awake"); }
                if (c is Behaviour b && b.enabled && !b.enableSent && activeInHierarchy) { b.enableSent = true; Messages.Call(c, "OnEnable"); }
            }
            foreach (Transform child in transform.children.ToList()) child.gameObject.RunActivation();
        }

        internal void RunDeactivation()
        {
            foreach (Component c in components.ToList())
            {
                if (c is MonoBehaviour mb) mb.StopAllCoroutines();
                if (c is Behaviour b && b.enableSent) { b.enableSent = false; Messages.Call(c, "OnDisable"); }
            }
            foreach (Transform child in transform.children.ToList()) if (child.gameObject.activeSelf) child.gameObject.RunDeactivation();
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>
        /// Attributes such as RequireComponent and DisallowMultipleComponent are ignored in this
        /// stub; Unity adds the required components first and refuses a disallowed duplicate.
        /// </summary>
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.owner = this;
            components.Add(c);
            if (activeInHierarchy)
            {
                c.awoken = true;
                Messages.Call(c, "Awake");
                if (c is Behaviour b && b.enabled && !c.destroyed && activeInHierarchy) { b.enableSent = true; Messages.Call(c, "OnEnable"); }
            }
            return c;
        }

        IEnumerable<Component> Live => components.Where(c => !c.destroyed);
        public T GetComponent<T>() => Live.OfType<T>().FirstOrDefault();
        public Component GetComponent(Type type) => Live.FirstOrDefault(type.IsInstanceOfType);
        public T[] GetComponents<T>() => Live.OfType<T>().ToArray();

        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public Component GetComponentInChildren(Type type, bool includeInactive = false) => Tree(includeInactive).SelectMany(g => g.Live).FirstOrDefault(type.IsInstanceOfType);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => Tree(includeInactive).SelectMany(g => g.Live.OfType<T>()).ToArray();

        IEnumerable<GameObject> Tree(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            yield return this;
            foreach (Transform child in transform.children.ToList())
                foreach (GameObject g in child.gameObject.Tree(includeInactive)) yield return g;
        }

        public T GetComponentInParent<T>(bool includeInactive = false) => GetComponentsInParent<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            for (Transform t = transform; t != null; t = t.parent)
                if (includeInactive || t.gameObject.activeInHierarchy) found.AddRange(t.gameObject.Live.OfType<T>());
            return found.ToArray();
        }

        public static GameObject Find(string name)
        {
            string[] path = name.Trim('/').Split('/');
            foreach (GameObject go in all.ToList())
            {
                if (go.destroyed || !go.activeInHierarchy || go.name != path[0]) continue;
                if (name.StartsWith("/") && go.transform.parent != null) continue;
                if (path.Length == 1) return go;
                Transform found = go.transform.Find(string.Join("/", path.Skip(1)));
                if (found != null && found.gameObject.activeInHierarchy) return found.gameObject;
            }
            return null;
        }

        public static GameObject FindWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        /// <summary>
        /// A tag that is not defined simply matches nothing here; Unity throws a UnityException for
        /// a tag not defined in the project.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => all.Where(g => !g.destroyed && g.activeInHierarchy && g.tag == tag).ToArray();

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            if (!Messages.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            for (Transform t = transform; t != null; t = t.parent) received |= Messages.Send(t.gameObject, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }

    /// <summary>Finds and calls the engine's messages (Awake, Update, SendMessage targets...) by name.</summary>
    internal static class Messages
    {
        static readonly Dictionary<(Type, string), MethodInfo[]> cache = new Dictionary<(Type, string), MethodInfo[]>();

        internal static MethodInfo Find(Type type, string name, int argCount = -1)
        {
            if (!cache.TryGetValue((type, name), out MethodInfo[] methods))
            {
                var list = new List<MethodInfo>();
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                    list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(m => m.Name == name));
                cache[(type, name)] = methods = list.ToArray();
            }
            return methods.FirstOrDefault(m => argCount < 0 || m.GetParameters().Length == argCount) ?? methods.FirstOrDefault(m => m.GetParameters().Length == 0);
        }

        internal static object Call(Component c, string name, params object[] args)
        {
            MethodInfo m = Find(c.GetType(), name, 0);
            if (m == null) return null;
            try { return m.Invoke(c, null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
        }

        internal static bool Send(GameObject go, string name, object value)
        {
            bool received = false;
            foreach (Component c in go.components.ToList())
            {
                if (c.destroyed || c is not MonoBehaviour) continue;
                MethodInfo m = Find(c.GetType(), name, value == null ? -1 : 1);
                if (m == null || m.GetParameters().Length > 1) continue;
                received = true;
                object[] args = m.GetParameters().Length == 1 ? new[] { value } : null;
                try
                {
                    object result = m.Invoke(c, args);
                    if (result is System.Collections.IEnumerator routine) ((MonoBehaviour)c).StartCoroutine(routine);
                }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            }
            return received;
        }
    }
}
