// Stand-in for the Unity engine: Transform and RectTransform (hierarchy and local/world pose).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        [NonSerialized] internal Transform parentTransform;
        [NonSerialized] internal List<Transform> children = new List<Transform>();
        Vector3 localPos = Vector3.zero;
        Quaternion localRot = Quaternion.identity;
        Vector3 localScl = Vector3.one;

        public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
        public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
        public Vector3 localScale { get { return localScl; } set { localScl = value; } }

        public Vector3 position
        {
            get { return parentTransform == null ? localPos : parentTransform.TransformPoint(localPos); }
            set { localPos = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return parentTransform == null ? localRot : parentTransform.rotation * localRot; }
            set { localRot = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }
        public Vector3 lossyScale
        {
            get { return parentTransform == null ? localScl : Vector3.Scale(parentTransform.lossyScale, localScl); }
        }
        // Each angle in [0, 360), as Quaternion.eulerAngles gives them.
        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 up { get { return rotation * Vector3.up; } }

        public Vector3 TransformPoint(Vector3 p)
        {
            var q = localPos + localRot * Vector3.Scale(localScl, p);
            return parentTransform == null ? q : parentTransform.TransformPoint(q);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var q = parentTransform == null ? p : parentTransform.InverseTransformPoint(p);
            return Unscale(Quaternion.Inverse(localRot) * (q - localPos), localScl);
        }
        internal static Vector3 Unscale(Vector3 v, Vector3 s)
        {
            return new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
        }

        public void LookAt(Vector3 worldPosition)
        {
            var dir = worldPosition - position;
            if (dir.sqrMagnitude > 1e-12f) rotation = Quaternion.LookRotation(dir, Vector3.up);
        }

        public Transform parent { get { return parentTransform; } set { SetParent(value, true); } }
        public Transform root { get { var t = this; while (t.parentTransform != null) t = t.parentTransform; return t; } }
        public int childCount { get { return children.Count; } }
        /// <summary>
        /// An index out of range makes the List throw ArgumentOutOfRangeException here, where Unity
        /// throws its own out-of-bounds exception.
        /// </summary>
        public Transform GetChild(int index) { return children[index]; }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parentTransform) return;
            for (var t = p; t != null; t = t.parentTransform)
                if (t == this) { Debug.LogError("SetParent: a transform cannot be its own ancestor"); return; }
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            bool wasActive = go.activeInHierarchy;
            Attach(p, -1);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                localScl = p == null ? scale : Unscale(scale, p.lossyScale);
            }
            Host.ActivityChanged(go, wasActive);
        }

        internal void Attach(Transform p, int index)
        {
            if (p == null && parentTransform != null) go.sceneData = root.go.sceneData;
            if (parentTransform != null) parentTransform.children.Remove(this);
            parentTransform = p;
            if (p != null)
            {
                if (index < 0 || index > p.children.Count) p.children.Add(this); else p.children.Insert(index, this);
            }
        }

        internal RectTransform BecomeRect()
        {
            var rt = new RectTransform { go = go, parentTransform = parentTransform, children = children };
            rt.localPos = localPos; rt.localRot = localRot; rt.localScl = localScl;
            if (parentTransform != null) parentTransform.children[parentTransform.children.IndexOf(this)] = rt;
            foreach (var c in children) c.parentTransform = rt;
            go.components[go.components.IndexOf(this)] = rt;
            go.tf = rt;
            destroyed = true;
            return rt;
        }

        public bool IsChildOf(Transform p)
        {
            for (var t = this; t != null; t = t.parentTransform)
                if (t == p) return true;
            return false;
        }

        // A path of child names ("a/b") from this transform.
        public Transform FindChild(string n)
        {
            var t = this;
            foreach (var part in n.Split('/'))
            {
                Transform next = null;
                foreach (var c in t.children)
                    if (c.go.name == part) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        public void SetAsFirstSibling()
        {
            // A root transform keeps its place in this stub, while Unity moves it to the front of
            // its scene's root objects.
            if (parentTransform == null) return;
            parentTransform.children.Remove(this);
            parentTransform.children.Insert(0, this);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);
    }
}
