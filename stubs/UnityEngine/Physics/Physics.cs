// Stand-in for the Unity engine: raycasts against the world boxes of the enabled colliders, and
// the plain fixed-step simulation of rigidbodies and wheels (not a physics engine).
using System.Collections.Generic;

namespace UnityEngine
{
    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public float distance { get; set; }
        public Collider collider { get; internal set; }
    }

    public static class Physics
    {
        public const int AllLayers = -1;
        public const int DefaultRaycastLayers = ~(1 << 2);

        public static Vector3 gravity { get; } = new Vector3(0f, -9.81f, 0f);

        internal struct Shape
        {
            public Collider collider;
            public Bounds bounds;
            public Rigidbody body;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return Cast(Shapes(layerMask), ray.origin, ray.direction, out hitInfo, maxDistance, null);
        }

        // One fixed step: each rigidbody moves, with the wheel colliders under it. The shapes are
        // taken once, before the first body that moves (kinematic bodies move nothing).
        internal static void Step(float dt)
        {
            List<Shape> shapes = null;
            Dictionary<Rigidbody, List<WheelCollider>> wheels = new Dictionary<Rigidbody, List<WheelCollider>>();
            foreach (WheelCollider w in Host.Live<WheelCollider>())
            {
                Rigidbody body = w.attachedRigidbody;
                if (body == null)
                {
                    continue;
                }
                List<WheelCollider> list;
                if (!wheels.TryGetValue(body, out list))
                {
                    wheels[body] = list = new List<WheelCollider>();
                }
                list.Add(w);
            }
            foreach (Rigidbody body in Host.Live<Rigidbody>())
            {
                List<WheelCollider> list;
                wheels.TryGetValue(body, out list);
                if (shapes == null && !body.isKinematic)
                {
                    shapes = Shapes(AllLayers);
                }
                body.Simulate(dt, list, shapes);
            }
        }

        // The enabled colliders of active objects in the layer mask, with their world boxes; wheel
        // colliders are not hit by rays.
        internal static List<Shape> Shapes(int layerMask)
        {
            List<Shape> shapes = new List<Shape>();
            foreach (Collider c in Host.Live<Collider>())
            {
                if (!(c is WheelCollider) && (layerMask & (1 << c.gameObject.layer)) != 0)
                {
                    shapes.Add(new Shape { collider = c, bounds = c.bounds, body = c.attachedRigidbody });
                }
            }
            return shapes;
        }

        // The nearest box entered along the ray; a ray starting inside a box does not hit it.
        internal static bool Cast(List<Shape> shapes, Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, Rigidbody ignore)
        {
            hit = default(RaycastHit);
            if (direction.sqrMagnitude < 1e-12f)
            {
                return false;
            }
            direction = direction.normalized;
            bool found = false;
            foreach (Shape s in shapes)
            {
                if (ignore != null && ReferenceEquals(s.body, ignore))
                {
                    continue;
                }
                float t;
                if (Enter(origin, direction, s.bounds, out t) && (found ? t < hit.distance : t <= maxDistance))
                {
                    found = true;
                    hit = new RaycastHit { point = origin + direction * t, distance = t, collider = s.collider };
                }
            }
            return found;
        }

        // Slab test: where the ray enters the box, if it does ahead of its origin.
        private static bool Enter(Vector3 o, Vector3 d, Bounds b, out float t)
        {
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            Vector3 min = b.min, max = b.max;
            t = 0f;
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(d[i]) < 1e-9f)
                {
                    if (o[i] < min[i] || o[i] > max[i])
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
                near = Mathf.Max(near, Mathf.Min(t1, t2));
                far = Mathf.Min(far, Mathf.Max(t1, t2));
                if (near > far)
                {
                    return false;
                }
            }
            t = near;
            return near >= 0f;
        }

        // The world axis-aligned box around a local box carried through the transform.
        internal static Bounds ToWorld(Transform t, Bounds local)
        {
            Vector3 c = local.center, e = local.extents;
            Vector3 min = Vector3.one * Mathf.Infinity, max = Vector3.one * Mathf.NegativeInfinity;
            for (int i = 0; i < 8; i++)
            {
                Vector3 p = t.TransformPoint(new Vector3(c.x + ((i & 1) == 0 ? -e.x : e.x), c.y + ((i & 2) == 0 ? -e.y : e.y), c.z + ((i & 4) == 0 ? -e.z : e.z)));
                min = Vector3.Min(min, p);
                max = Vector3.Max(max, p);
            }
            return new Bounds((min + max) * 0.5f, max - min);
        }
    }
}
