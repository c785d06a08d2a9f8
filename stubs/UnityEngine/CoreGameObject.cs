// Stand-in for the Unity engine: GameObject, with its components, tags, activation and messages.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;
        internal bool kept, isAsset, inScene;
        Transform trans;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }
        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (Type t in components) AddComponent(t);
        }
        internal GameObject(string name, bool detached)
        {
            this.name = name;
            trans = new Transform();
            trans.gameObject = this;
            components.Add(trans);
            if (!detached) AttachToScene();
        }

        internal void AttachToScene()
        {
            foreach (GameObject go in Tree()) if (!go.inScene) { go.inScene = true; PlayerLoop.objects.Add(go); }
        }

        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return trans; } }
        /// <summary>
        /// Any string can be set as a tag in this stub, whereas Unity throws a UnityException when
        /// the tag is not defined in the tag manager.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf { get { return activeSelfValue; } }
        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || isAsset || !activeSelfValue) return false;
                Transform p = trans.parent;
                return p == null ? inScene : p.gameObject.activeInHierarchy;
            }
        }
        public bool CompareTag(string tag) { return this.tag == tag; }

        internal IEnumerable<GameObject> Tree()
        {
            yield return this;
            foreach (Transform child in trans.children.ToArray())
                foreach (GameObject go in child.gameObject.Tree()) yield return go;
        }

        public void SetActive(bool value)
        {
            if (activeSelfValue == value) return;
            if (value)
            {
                activeSelfValue = true;
                ActivateTree();
            }
            else
            {
                var wasActive = Tree().Where(g => g.activeInHierarchy).ToList();
                activeSelfValue = false;
                foreach (GameObject go in wasActive) go.Deactivated();
            }
        }

        // Awake and OnEnable for every object of the tree that is now active, as a scene load or SetActive does.
        internal void ActivateTree()
        {
            foreach (GameObject go in Tree().ToList())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components.ToArray())
                        if (c is MonoBehaviour mb) mb.Activated();
        }

        internal void Deactivated()
        {
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour mb) mb.Deactivated();
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type componentType)
        {
            // Adding a Transform gives back the existing one here, whereas Unity logs an error and
            // returns null because an object already holds its one Transform.
            if (componentType == typeof(Transform)) return trans;	// an object has one Transform
            foreach (RequireComponent a in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(a.requiredComponent) == null) AddComponent(a.requiredComponent);
            var c = (Component)Activator.CreateInstance(componentType, true);
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour mb && activeInHierarchy) mb.Activated();
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type) { return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c)); }
        public Component GetComponent(string type) { return components.FirstOrDefault(c => !c.destroyed && c.GetType().Name == type); }
        public T[] GetComponents<T>() { return components.Where(c => !c.destroyed && c is T).Cast<T>().ToArray(); }
        public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>(false).FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return Tree().Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.GetComponents<T>()).ToArray();
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!Deliver(methodName, value) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            bool any = false;
            foreach (GameObject go in Tree().ToList()) if (go.activeInHierarchy) any |= go.Deliver(methodName, parameter);
            if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }
        public void SendMessageUpwards(string methodName, SendMessageOptions options)
        {
            bool any = false;
            for (Transform t = trans; t != null; t = t.parent) any |= t.gameObject.Deliver(methodName, null);
            if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessageUpwards " + methodName + " has no receiver!");
        }

        // Calls the named method on every script of this object; true when one has it.
        internal bool Deliver(string methodName, object value)
        {
            bool any = false;
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed) any |= mb.Call(methodName, value);
            return any;
        }

        public static GameObject Find(string name)
        {
            // A leading slash is trimmed away, so "/Name" also matches objects below the root,
            // whereas in Unity a leading slash limits the search to root objects.
            string[] path = name.TrimStart('/').Split('/');
            foreach (GameObject go in PlayerLoop.objects.ToArray())
            {
                if (!go.activeInHierarchy || go.name != path[path.Length - 1]) continue;
                Transform t = go.transform;
                bool ok = true;
                for (int i = path.Length - 2; i >= 0 && ok; i--) { t = t.parent; ok = t != null && t.name == path[i]; }
                if (ok) return go;
            }
            return null;
        }
        public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
        /// <summary>
        /// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws
        /// a UnityException.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return PlayerLoop.objects.Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
        }

        internal override void DestroyNow()
        {
            if (destroyed) return;
            foreach (GameObject go in Tree().Reverse().ToList())
            {
                bool active = go.activeInHierarchy;
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour mb) mb.Destroyed(active);
                foreach (Component c in go.components) c.destroyed = true;
                go.destroyed = true;
                PlayerLoop.objects.Remove(go);
            }
            if (trans.parent != null) trans.parent.children.Remove(trans);
        }
    }
}
