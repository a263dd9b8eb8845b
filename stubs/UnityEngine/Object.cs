// Stand-in for the Unity engine: Object, the base of every engine object (fake null when destroyed,
// Destroy, Instantiate, FindObjectOfType, DontDestroyOnLoad).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool destroyed;
        [NonSerialized] string objectName;
        [NonSerialized] internal int id = ++nextId;
        static int nextId;

        public virtual string name { get { return objectName; } set { objectName = value; } }
        public int GetInstanceID() { return id; }
        public override string ToString() { return (destroyed ? "null" : name) + " (" + GetType().FullName + ")"; }
        public override int GetHashCode() { return id; }
        public override bool Equals(object other)
        {
            if (other != null && !(other is Object)) return false;
            return this == (Object)other;
        }

        internal static bool Alive(Object o) { return (object)o != null && !o.destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            if ((object)a == null) return (object)b == null || b.destroyed;
            if ((object)b == null) return a.destroyed;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return Alive(o); }

        internal Object ShallowCopy()
        {
            var copy = (Object)MemberwiseClone();
            copy.id = ++nextId;
            copy.destroyed = false;
            return copy;
        }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { if (Alive(obj)) Host.ScheduleDestroy(obj, t); }
        public static void DestroyImmediate(Object obj) { Host.DestroyNow(obj); }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Instantiate(original, null, false);
        }
        public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Object
        {
            return (T)Cloner.Instantiate(original, parent, instantiateInWorldSpace);
        }

        public static T FindObjectOfType<T>() where T : Object { return (T)Found(typeof(T)).FirstOrDefault(); }
        public static T[] FindObjectsOfType<T>() where T : Object { return Found(typeof(T)).Cast<T>().ToArray(); }

        static IEnumerable<Object> Found(Type type)
        {
            foreach (var go in Host.AllLiveObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (var c in go.components)
                    if (type.IsInstanceOfType(c) && !c.destroyed) yield return c;
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (!Alive(go)) return;
            if (go.transform.parent != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects: " + go.name);
                return;
            }
            if (!go.isAsset) go.sceneData = Host.persistentScene;
        }
    }
}
