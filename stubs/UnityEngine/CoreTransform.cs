// Stand-in for the Unity engine: Transform, the parent/child tree with local and world placement.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTrans;
        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent { get { return parentTrans; } set { SetParent(value, true); } }
        public Transform root { get { return parentTrans == null ? this : parentTrans.root; } }
        /// <summary>
        /// An index out of range throws ArgumentOutOfRangeException from the list here, whereas
        /// Unity throws a UnityException saying the transform child is out of bounds.
        /// </summary>
        public Transform GetChild(int index) { return children[index]; }
        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            if (parentTrans != null) parentTrans.children.Remove(this);
            parentTrans = p;
            if (p != null)
            {
                p.children.Add(this);
                if (gameObject.inScene != p.gameObject.inScene) { if (p.gameObject.inScene) gameObject.AttachToScene(); }
            }
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
        }
        static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

        public Vector3 position
        {
            get { return parentTrans == null ? localPosition : parentTrans.TransformPoint(localPosition); }
            set { localPosition = parentTrans == null ? value : parentTrans.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return parentTrans == null ? localRotation : parentTrans.rotation * localRotation; }
            set { localRotation = parentTrans == null ? value : Quaternion.Inverse(parentTrans.rotation) * value; }
        }
        public Vector3 lossyScale
        {
            get { return parentTrans == null ? localScale : Vector3.Scale(parentTrans.lossyScale, localScale); }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 up { get { return rotation * Vector3.up; } }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 q = localPosition + localRotation * Vector3.Scale(localScale, p);
            return parentTrans == null ? q : parentTrans.TransformPoint(q);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 q = parentTrans == null ? p : parentTrans.InverseTransformPoint(p);
            Vector3 r = Quaternion.Inverse(localRotation) * (q - localPosition);
            return new Vector3(Div(r.x, localScale.x), Div(r.y, localScale.y), Div(r.z, localScale.z));
        }
        public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers); }
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }
        public void LookAt(Transform target) { LookAt(target.position); }
        public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }
        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 dir = worldPosition - position;
            if (dir != Vector3.zero) rotation = Quaternion.LookRotation(dir, worldUp);
        }

        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }
        public Transform FindChild(string n) { return Find(n); }
        public bool IsChildOf(Transform p)
        {
            for (Transform t = this; t != null; t = t.parentTrans) if (t == p) return true;
            return false;
        }
    }
}
