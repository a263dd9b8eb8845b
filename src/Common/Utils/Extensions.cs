/*
 * Small extension helpers for game objects, vectors and lists.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Common.Utils
{
    public static class GameObjectExtensions
    {
        public static void SetLayerRecursively(this GameObject go, int layer)
        {
            go.layer = layer;
            // Recurses depth-first, so the whole hierarchy below go gets the layer, not just its
            // direct children.
            for (int i = 0; i < go.transform.childCount; i++)
            {
                go.transform.GetChild(i).gameObject.SetLayerRecursively(layer);
            }
        }

        public static T GetOrCreateNew<T>(this GameObject go) where T : Component
        {
            T component = go.GetComponent<T>();
            if (component == null)
            {
                component = go.AddComponent<T>();
            }
            return component;
        }
    }

    public static class Vector3Extensions
    {
        public static float BiggestAxis(this Vector3 v)
        {
            // The largest signed component: for (-5, 1, 2) it returns 2, not 5.
            return Mathf.Max(v.x, Mathf.Max(v.y, v.z));
        }
    }

    public static class ListExtensions
    {
        public static T Random<T>(this IList<T> list)
        {
            // The global:: prefix picks Misc from the global namespace rather than the Common.Misc
            // class of the same name.
            return global::Misc.Random(list);
        }
    }
}
