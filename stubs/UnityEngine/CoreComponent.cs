// Stand-in for the Unity engine: Component, Behaviour and MonoBehaviour (messages, coroutines, Invoke).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        internal override string GetName() { return gameObject != null ? gameObject.name : base.GetName(); }
        internal override void SetName(string value) { if (gameObject != null) gameObject.name = value; else base.SetName(value); }
        public bool CompareTag(string tag) { return gameObject.tag == tag; }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
        public Component GetComponent(string type) { return gameObject.GetComponent(type); }
        public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
        public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { gameObject.SendMessage(methodName, value); }
        public void SendMessage(string methodName, SendMessageOptions options) { gameObject.SendMessage(methodName, options); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { gameObject.BroadcastMessage(methodName, options); }
        public void SendMessageUpwards(string methodName, SendMessageOptions options) { gameObject.SendMessageUpwards(methodName, options); }

        internal override void DestroyNow()
        {
            if (destroyed) return;
            if (this is Transform) { gameObject.DestroyNow(); return; }
            if (this is MonoBehaviour mb) mb.Destroyed(gameObject.activeInHierarchy);
            destroyed = true;
            gameObject.components.Remove(this);
        }
    }

    public class Behaviour : Component
    {
        internal bool enabledValue = true;
        public bool enabled
        {
            get { return enabledValue; }
            set
            {
                if (enabledValue == value) return;
                enabledValue = value;
                if (this is MonoBehaviour mb && mb.awake && gameObject.activeInHierarchy)
                    mb.Call(value ? "OnEnable" : "OnDisable", null);
            }
        }
    }

    public class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal int waitFrame, waitFixed, waitTick;
        internal float waitUntil;
        internal bool done;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awake, started;
        static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();

        public static void print(object message) { Debug.Log(message); }

        internal static MethodInfo[] Methods(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo[] found)) return found;
            var list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && !list.Any(l => l.GetBaseDefinition() == m.GetBaseDefinition() || SameSignature(l, m))) list.Add(m);
            return methods[(type, name)] = list.ToArray();
        }
        static bool SameSignature(MethodInfo a, MethodInfo b)
        {
            return a.GetParameters().Select(p => p.ParameterType).SequenceEqual(b.GetParameters().Select(p => p.ParameterType));
        }

        static MethodInfo Pick(MethodInfo[] candidates, object value)
        {
            MethodInfo best = null;
            foreach (MethodInfo m in candidates)
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 0 && value == null) return m;
                if (ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value))) best = best ?? m;
                if (ps.Length == 0) best = best ?? m;
            }
            return best;
        }

        // Calls a message by name; a message that returns IEnumerator runs as a coroutine, as Unity does.
        internal bool Call(string name, object value)
        {
            MethodInfo m = Pick(Methods(GetType(), name), value);
            if (m == null) return false;
            try
            {
                object result = m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
                if (result is IEnumerator e) StartCoroutine(e);
            }
            catch (TargetInvocationException ex)
            {
                Debug.LogException(ex.InnerException);
            }
            return true;
        }

        internal void Activated()
        {
            if (!awake)
            {
                awake = true;
                PlayerLoop.behaviours.Add(this);
                Call("Awake", null);
                if (destroyed || !gameObject.activeInHierarchy) return;
            }
            if (enabledValue) Call("OnEnable", null);
        }

        internal void Deactivated()
        {
            if (!awake) return;
            if (enabledValue) Call("OnDisable", null);
            StopAllCoroutines();
        }

        internal void Destroyed(bool active)
        {
            if (destroyed) return;
            if (active && awake && enabledValue) Call("OnDisable", null);
            StopAllCoroutines();
            CancelInvoke();
            if (awake) Call("OnDestroy", null);
            PlayerLoop.behaviours.Remove(this);
        }

        public Coroutine StartCoroutine(IEnumerator routine) { return StartCoroutine(routine, null); }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = Methods(GetType(), methodName).FirstOrDefault(x => typeof(IEnumerator).IsAssignableFrom(x.ReturnType) && x.GetParameters().Length == (value == null ? 0 : 1))
                ?? Methods(GetType(), methodName).FirstOrDefault(x => typeof(IEnumerator).IsAssignableFrom(x.ReturnType));
            if (m == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            object[] args = m.GetParameters().Length == 0 ? null : new[] { value };
            return StartCoroutine((IEnumerator)m.Invoke(this, args), methodName);
        }

        Coroutine StartCoroutine(IEnumerator routine, string methodName)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = this, methodName = methodName };
            co.stack.Push(routine);
            PlayerLoop.coroutines.Add(co);
            PlayerLoop.Advance(co);
            return co;
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine co in PlayerLoop.coroutines.Where(c => c.owner == this && c.methodName == methodName)) co.done = true;
        }
        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine co in PlayerLoop.coroutines.Where(c => c.owner == this && c.stack.Contains(routine))) co.done = true;
        }
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }
        public void StopAllCoroutines()
        {
            foreach (Coroutine co in PlayerLoop.coroutines.Where(c => c.owner == this)) co.done = true;
        }

        public void Invoke(string methodName, float time) { PlayerLoop.invokes.Add(new PlayerLoop.Invocation { owner = this, method = methodName, due = Time.time + time, rate = -1 }); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { PlayerLoop.invokes.Add(new PlayerLoop.Invocation { owner = this, method = methodName, due = Time.time + time, rate = repeatRate }); }
        /// <summary>
        /// CancelInvoke is internal in this stub, so game scripts cannot call it, and each call
        /// drops every pending Invoke and InvokeRepeating of this behaviour. In Unity, CancelInvoke
        /// is public and also has an overload that cancels one method by name.
        /// </summary>
        internal void CancelInvoke() { PlayerLoop.invokes.RemoveAll(i => i.owner == this); }
    }
}
