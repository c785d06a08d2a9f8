// Stand-in for the Unity engine: Object, with Unity's null rules, Destroy and Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Only two of Unity's HideFlags members exist in this stub, and DontSave keeps Unity's
    /// combined value.
    /// </summary>
    public enum HideFlags { None = 0, DontSave = 52 }
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public class Object
    {
        static int nextId;
        int instanceId = ++nextId;
        internal bool destroyed;
        string objName;

        public string name { get { return GetName(); } set { SetName(value); } }
        internal virtual string GetName() { return objName ?? ""; }
        internal virtual void SetName(string value) { objName = value; }
        public HideFlags hideFlags { get; set; }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static bool operator ==(Object x, Object y)
        {
            bool xn = IsNull(x), yn = IsNull(y);
            if (xn || yn) return xn && yn;
            return ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) { return !(x == y); }
        public static implicit operator bool(Object exists) { return !IsNull(exists); }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }
        public override int GetHashCode() { return instanceId; }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            PlayerLoop.ScheduleDestroy(obj, t);
        }
        public static void DestroyImmediate(Object obj)
        {
            if (IsNull(obj)) return;
            obj.DestroyNow();
        }
        internal virtual void DestroyNow() { destroyed = true; }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // A child object or its component makes its root survive here, whereas Unity only logs
            // a warning and keeps nothing when the target is not on a root object.
            if (go != null) go.transform.root.gameObject.kept = true;
        }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
        public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (GameObject go in PlayerLoop.objects.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) found.Add(go);
                foreach (Component c in go.components)
                    if (type.IsInstanceOfType(c) && !c.destroyed) found.Add(c);
            }
            return found.ToArray();
        }

        public static Object Instantiate(Object original) { return Clone(original, null, null, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, position, rotation, null); }
        public static Object Instantiate(Object original, Transform parent) { return Clone(original, null, null, parent); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null, null, null); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Clone(original, position, rotation, null); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Clone(original, null, null, parent); }

        static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                Object copy = (Object)original.MemberwiseClone();
                copy.instanceId = ++nextId;
                copy.objName = original.name + "(Clone)";
                CopyCollections(copy, null);
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            GameObject root = CloneTree(srcGo, map);
            root.name = srcGo.name + "(Clone)";
            foreach (var pair in map.ToArray())
                if (pair.Value is Component c && !(c is Transform)) CopyFields((Component)pair.Key, c, map);
            if (parent != null) root.transform.SetParent(parent, false);
            if (position.HasValue) root.transform.position = position.Value;
            if (rotation.HasValue) root.transform.rotation = rotation.Value;
            root.AttachToScene();
            root.ActivateTree();
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, true);
            go.tag = src.tag;
            go.layer = src.layer;
            go.activeSelfValue = src.activeSelf;
            map[src] = go;
            map[src.transform] = go.transform;
            Transform t = src.transform;
            go.transform.localPosition = t.localPosition;
            go.transform.localRotation = t.localRotation;
            go.transform.localScale = t.localScale;
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.gameObject = go;
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in t.children)
                CloneTree(child.gameObject, map).transform.SetParent(go.transform, false);
            return go;
        }

        // Copies what Unity would serialize: every field of the engine's own classes, and the public
        // fields of scripts; references into the cloned tree are pointed at the clone.
        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            if (src is Behaviour b) ((Behaviour)dst).enabledValue = b.enabledValue;
            for (Type type = src.GetType(); type != typeof(Component) && type != typeof(Behaviour) && type != typeof(MonoBehaviour); type = type.BaseType)
            {
                bool engine = type.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Public fields marked NonSerialized are still copied, and private fields
                    // marked SerializeField are not, unlike the Unity serialization that
                    // Instantiate follows.
                    if (!engine && !f.IsPublic) continue;
                    f.SetValue(dst, CopyValue(f.GetValue(src), map));
                }
            }
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value == null) return null;
            if (value is Object o) return map != null && map.TryGetValue(o, out Object mapped) ? mapped : o;
            Type t = value.GetType();
            if (value is Array arr)
            {
                var copy = (Array)arr.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(CopyValue(arr.GetValue(i), map), i);
                return copy;
            }
            // Dictionaries are copied here too, although the Unity serialization that Instantiate
            // uses does not include them.
            if (t.IsGenericType && (value is IList || value is IDictionary))
            {
                object copy = Activator.CreateInstance(t);
                if (value is IList list) foreach (object item in list) ((IList)copy).Add(CopyValue(item, map));
                else foreach (DictionaryEntry e in (IDictionary)value) ((IDictionary)copy)[e.Key] = CopyValue(e.Value, map);
                return copy;
            }
            if (t.IsClass && t != typeof(string) && t.IsSerializable && !(value is Delegate))
            {
                object copy = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(value, null);
                CopyCollections(copy, map);
                return copy;
            }
            return value;
        }

        static void CopyCollections(object obj, Dictionary<Object, Object> map)
        {
            for (Type type = obj.GetType(); type != null && type != typeof(Object) && type != typeof(object); type = type.BaseType)
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!(f.GetValue(obj) is Object)) f.SetValue(obj, CopyValue(f.GetValue(obj), map));
        }
    }
}
