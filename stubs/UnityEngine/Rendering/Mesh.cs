// Stand-in for the Unity engine: meshes (vertex data kept in arrays) and mesh filters.
namespace UnityEngine
{
    public class Mesh : Object
    {
        private Vector3[] verts = new Vector3[0];
        private Color[] cols = new Color[0];

        public Bounds bounds { get; private set; }

        // Getters return copies; setting vertices recalculates the bounds and drops colours that
        // no longer match the vertex count.
        public Vector3[] vertices
        {
            get { return (Vector3[])verts.Clone(); }
            set
            {
                verts = Copy(value);
                if (cols.Length != verts.Length)
                {
                    cols = new Color[0];
                }
                RecalculateBounds();
            }
        }

        public Color[] colors
        {
            get { return (Color[])cols.Clone(); }
            set
            {
                if (value != null && value.Length != 0 && value.Length != verts.Length)
                {
                    Debug.LogError("Mesh.colors is out of bounds: the array needs one colour per vertex.");
                    return;
                }
                cols = Copy(value);
            }
        }

        /// <summary>
        /// Triangles are stored as given, with no index check and no bounds recalculation, whereas
        /// Unity checks that indices reference existing vertices and recalculates bounds whenever
        /// triangles are assigned.
        /// </summary>
        public int[] triangles { get; set; }

        public void RecalculateBounds()
        {
            if (verts.Length == 0)
            {
                bounds = new Bounds(Vector3.zero, Vector3.zero);
                return;
            }
            Vector3 min = verts[0], max = verts[0];
            foreach (Vector3 v in verts)
            {
                min = Vector3.Min(min, v);
                max = Vector3.Max(max, v);
            }
            bounds = new Bounds((min + max) * 0.5f, max - min);
        }

        private static T[] Copy<T>(T[] a)
        {
            return a == null ? new T[0] : (T[])a.Clone();
        }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }
    }
}
