// Stand-in for the Unity engine: colliders, as boxes for raycasts and for resting bodies.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;

        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }

        // The world axis-aligned box around the collider's local box.
        public Bounds bounds { get { return Physics.ToWorld(transform, localBounds); } }

        internal virtual Bounds localBounds { get { return new Bounds(Vector3.zero, Vector3.one); } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;

        internal override Bounds localBounds { get { return new Bounds(Vector3.zero, size); } }
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }
        public bool convex { get; set; }
        public bool inflateMesh { get; set; }

        // The box of its mesh; without one, of the MeshFilter's mesh beside it, else a unit box.
        internal override Bounds localBounds
        {
            get
            {
                Mesh mesh = sharedMesh;
                if (mesh == null)
                {
                    MeshFilter filter = GetComponent<MeshFilter>();
                    mesh = filter != null ? filter.sharedMesh : null;
                }
                return mesh != null ? mesh.bounds : base.localBounds;
            }
        }
    }
}
