using UnityEngine;

namespace Common.Utils
{
    public static class RenderersBounds
    {
        /// <summary>
        /// The bounds of every renderer under go together, as offsets from go's position. With no
        /// renderer, an empty box at go's position.
        /// </summary>
        public static Bounds MaximumBounds(GameObject go)
        {
            Renderer[] renderers = go.GetComponentsInChildren<Renderer>();
            if (renderers.Length == 0)
            {
                return new Bounds(Vector3.zero, Vector3.zero);
            }

            Bounds bounds = renderers[0].bounds;
            for (int i = 1; i < renderers.Length; i++)
            {
                bounds.Encapsulate(renderers[i].bounds);
            }
            bounds.center -= go.transform.position;
            return bounds;
        }

        /// <summary>
        /// The centre of MaximumBounds, also an offset from go's position.
        /// </summary>
        public static Vector3 MiddlePoint(this GameObject go)
        {
            return MaximumBounds(go).center;
        }
    }
}
