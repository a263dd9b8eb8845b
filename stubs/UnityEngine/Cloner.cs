// Stand-in for the Unity engine: Instantiate's copy, done the way Unity's serializer copies.
// Game scripts: serialized fields (public or [SerializeField], not [NonSerialized], of a type the
// serializer handles), [Serializable] classes by value, arrays and List<T> element by element,
// null strings, classes and collections filled with defaults. Engine classes: every instance
// field not marked [NonSerialized]. References into the copied hierarchy go to the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        const int MaxDepth = 10;
        static readonly Assembly engine = typeof(Object).Assembly;
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        internal static Object Instantiate(Object original, Transform parent, bool worldSpace)
        {
            if (!Object.Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            var srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                var copy = original.ShallowCopy();
                CopyFields(original, copy, original.GetType(), new Dictionary<object, object>(), 0);
                copy.name = original.name + "(Clone)";
                return copy;
            }

            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            Host.BeginBatch();
            GameObject root;
            try
            {
                root = CloneTree(srcGo, null, map);
                foreach (var pair in map.ToList())
                    if (pair.Key is Component c) CopyFields(c, pair.Value, c.GetType(), map, 0);
                root.name = srcGo.name + "(Clone)";
                var src = srcGo.transform;
                var t = root.transform;
                if (parent != null) t.Attach(parent, -1);
                if (parent == null || worldSpace)
                {
                    t.position = src.position;
                    t.rotation = src.rotation;
                    if (parent != null) t.localScale = Transform.Unscale(src.lossyScale, parent.lossyScale);
                }
            }
            finally { Host.EndBatch(); }
            return original is Component ? (Object)map[original] : root;
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name, src.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            go.layer = src.layer;
            if (!src.activeSelf) go.SetActive(false);
            if (parent != null) go.transform.Attach(parent, -1);
            map[src] = go;
            map[src.transform] = go.transform;
            foreach (var c in src.components)
                if (!(c is Transform) && !c.destroyed) map[c] = go.Add(c.GetType());
            foreach (var child in src.transform.children)
                CloneTree(child.gameObject, go.transform, map);
            return go;
        }

        static bool IsEngine(Type t) { return t.Assembly == engine; }
        static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

        // The fields Instantiate copies for a type, its base classes included (up to Object).
        static FieldInfo[] Fields(Type type)
        {
            FieldInfo[] result;
            if (fieldCache.TryGetValue(type, out result)) return result;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(Object) && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsLiteral || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (!IsEngine(t) && (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || !Serializable(f.FieldType, false)))
                        continue;
                    list.Add(f);
                }
            return fieldCache[type] = list.ToArray();
        }

        // Whether Unity's serializer handles a field of this type in a game script.
        static bool Serializable(Type t, bool element)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return !element && t.GetArrayRank() == 1 && Serializable(t.GetElementType(), true);
            if (IsList(t)) return !element && Serializable(t.GetGenericArguments()[0], true);
            if (IsEngine(t) && t.IsValueType) return true;
            if (t.IsAbstract || t.IsInterface || t.IsGenericTypeDefinition || typeof(Delegate).IsAssignableFrom(t)) return false;
            if (t.Namespace != null && t.Namespace.StartsWith("System")) return false;
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        static void CopyFields(object src, object dst, Type type, Dictionary<object, object> map, int depth)
        {
            foreach (var f in Fields(type))
                f.SetValue(dst, Copy(f.GetValue(src), f.FieldType, IsEngine(f.DeclaringType), map, depth));
        }

        static object Copy(object value, Type declared, bool engineRules, Dictionary<object, object> map, int depth)
        {
            if (value == null) return engineRules ? null : Default(declared, depth);
            if (value is Object o) { object m; return map.TryGetValue(o, out m) ? m : o; }
            var t = value.GetType();
            // A game script's struct is copied whole here, private unserialized fields included,
            // unlike Unity, which rebuilds a [Serializable] struct from its serialized fields
            // only.
            if (t.IsPrimitive || t.IsEnum || value is string || t.IsValueType || value is Delegate) return value;
            if (depth >= MaxDepth) return engineRules ? value : null;
            if (value is Array a)
            {
                var et = t.GetElementType();
                var copy = Array.CreateInstance(et, a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(Copy(a.GetValue(i), et, engineRules, map, depth + 1), i);
                return copy;
            }
            if (IsList(t))
            {
                var et = t.GetGenericArguments()[0];
                var copy = (IList)Activator.CreateInstance(t);
                foreach (var e in (IList)value) copy.Add(Copy(e, et, engineRules, map, depth + 1));
                return copy;
            }
            if (t.Namespace != null && t.Namespace.StartsWith("System"))
            {
                if (!engineRules) return null;
                try { return Activator.CreateInstance(t, value); } catch (MissingMethodException) { return value; }
            }
            var type = engineRules || !Serializable(declared, false) ? t : declared;
            var inst = New(type);
            if (inst == null) return engineRules ? value : null;
            CopyFields(value, inst, type, map, depth + 1);
            return inst;
        }

        static object New(Type type)
        {
            try { return Activator.CreateInstance(type, true); }
            catch (MissingMethodException) { return type.IsAbstract ? null : RuntimeHelpers.GetUninitializedObject(type); }
        }

        // What the serializer leaves in a serialized field that holds nothing.
        static object Default(Type t, int depth)
        {
            if (t == typeof(string)) return "";
            if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
            if (IsList(t)) return Activator.CreateInstance(t);
            if (typeof(Object).IsAssignableFrom(t) || t.IsValueType || depth >= MaxDepth || !Serializable(t, false)) return null;
            var inst = New(t);
            if (inst != null) Normalize(inst, t, depth + 1);
            return inst;
        }

        // Fills the nulls of a game script's serialized fields as the serializer would (scene and
        // asset objects are deserialized: their strings, classes and collections are never null).
        internal static void Normalize(Component c)
        {
            if (c is MonoBehaviour && !IsEngine(c.GetType())) Normalize(c, c.GetType(), 0);
        }

        static void Normalize(object obj, Type type, int depth)
        {
            foreach (var f in Fields(type))
            {
                if (IsEngine(f.DeclaringType)) continue;
                var v = f.GetValue(obj);
                if (v == null) f.SetValue(obj, Default(f.FieldType, depth));
                else NormalizeValue(v, depth);
            }
        }

        static void NormalizeValue(object v, int depth)
        {
            if (depth >= MaxDepth || v is Object || v is string) return;
            var t = v.GetType();
            if (v is IList list && (t.IsArray || IsList(t)))
            {
                var et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i] == null) list[i] = Default(et, depth + 1);
                    else NormalizeValue(list[i], depth + 1);
                }
            }
            else if (!t.IsValueType && Serializable(t, false) && !IsEngine(t)) Normalize(v, t, depth + 1);
        }
    }
}
