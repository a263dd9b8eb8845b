// Stand-in for the Unity engine: GameObject (components, activity, layer, tag, scene).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform tf;
        internal SceneData sceneData;
        internal readonly bool isAsset;
        bool active = true;

        /// <summary>
        /// Any int is stored here; Unity accepts only layers 0 to 31 and logs an error for other
        /// values.
        /// </summary>
        public int layer { get; set; }

        public GameObject(string name) : this(name, Type.EmptyTypes) { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            isAsset = Host.assetDepth > 0;
            tf = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            tf.go = this;
            this.components.Add(tf);
            sceneData = isAsset ? null : Host.TargetScene();
            Host.Created(this);
            foreach (var t in components)
                if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }

        public Transform transform { get { return tf; } }
        public GameObject gameObject { get { return this; } }
        public Scene scene { get { return new Scene(tf.root.gameObject.sceneData); } }

        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get
            {
                for (var t = tf; t != null; t = t.parentTransform)
                    if (!t.go.active) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            Host.ActivityChanged(this, was);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform)) return tf;
            if (type == typeof(RectTransform)) return tf as RectTransform ?? tf.BecomeRect();
            return Add(type);
        }

        internal Component Add(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            Host.Created(c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            foreach (var c in components)
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T GetComponentInChildren<T>() { return InChildren(false).OfType<T>().FirstOrDefault(); }
        public Component GetComponentInChildren(Type type, bool includeInactive = false) { return InChildren(includeInactive).FirstOrDefault(type.IsInstanceOfType); }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return InChildren(includeInactive).OfType<T>().ToArray(); }

        IEnumerable<Component> InChildren(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            foreach (var c in components.ToArray())
                if (!c.destroyed) yield return c;
            foreach (var child in tf.children.ToArray())
                if (includeInactive || child.go.active)
                    foreach (var c in child.go.InChildren(includeInactive)) yield return c;
        }

        public T GetComponentInParent<T>()
        {
            for (var t = tf; t != null; t = t.parentTransform)
            {
                if (!t.go.activeInHierarchy) continue;
                foreach (var c in t.go.components)
                    if (!c.destroyed && c is T found) return found;
            }
            return default(T);
        }
    }
}
