// Stand-in for the Unity engine: rigidbodies moved by a plain integration each fixed step.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode
    {
        Force = 0,
        Acceleration = 5
    }

    [Flags]
    public enum RigidbodyConstraints
    {
        FreezePositionX = 2,
        FreezePositionY = 4,
        FreezePositionZ = 8,
        FreezeRotationX = 16,
        FreezeRotationY = 32,
        FreezeRotationZ = 64
    }

    public class Rigidbody : Component
    {
        private const float AngularDrag = 0.05f;
        private float bodyMass = 1f;
        // Accumulated until the next step: the acceleration and its angular twin (a unit radius of
        // gyration turns torque into angular acceleration).
        private Vector3 accel, spinAccel;

        public float mass { get { return bodyMass; } set { bodyMass = Mathf.Max(value, 1e-7f); } }
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        public Vector3 centerOfMass { get; set; }
        public RigidbodyConstraints constraints { get; set; }

        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            accel += Acceleration(force, mode);
        }

        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
            spinAccel += Acceleration(torque, mode);
        }

        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force)
        {
            AddForce(force, mode);
            AddTorque(Vector3.Cross(position - transform.TransformPoint(centerOfMass), force), mode);
        }

        private Vector3 Acceleration(Vector3 v, ForceMode mode)
        {
            return mode == ForceMode.Acceleration ? v : v * (1f / mass);
        }

        // Gravity, forces and the grounded wheels change the velocities, angular drag damps spin, the
        // constraints zero frozen axes, the transform moves; then the wheels, or else the body's
        // own colliders, keep it on what lies below.
        internal void Simulate(float dt, List<WheelCollider> wheels, List<Physics.Shape> shapes)
        {
            Vector3 a = accel, wa = spinAccel;
            accel = spinAccel = Vector3.zero;
            if (isKinematic)
            {
                return;
            }
            Vector3 v = velocity + (useGravity ? a + Physics.gravity : a) * dt;
            Vector3 w = angularVelocity + wa * dt;
            if (wheels != null && wheels.Exists(x => x.isGrounded))
            {
                WheelCollider.Drive(this, wheels, dt, ref v, ref w);
            }
            v = Freeze(v, 1);
            w = Freeze(w * Mathf.Clamp01(1f - AngularDrag * dt), 4);
            velocity = v;
            angularVelocity = w;
            if (v.sqrMagnitude > 0f)
            {
                transform.position += v * dt;
            }
            float degrees = w.magnitude * dt * Mathf.Rad2Deg;
            if (degrees > 1e-6f)
            {
                transform.rotation = Quaternion.AngleAxis(degrees, w.normalized) * transform.rotation;
            }
            if (!(wheels != null && WheelCollider.Support(this, wheels, shapes, dt)))
            {
                Rest(shapes);
            }
        }

        // Lifts the body out of the top of anything its colliders sink into from above.
        private void Rest(List<Physics.Shape> shapes)
        {
            float lift = 0f;
            foreach (Physics.Shape own in shapes)
            {
                if (!ReferenceEquals(own.body, this))
                {
                    continue;
                }
                Bounds a = own.collider.bounds;
                foreach (Physics.Shape other in shapes)
                {
                    Bounds b = other.bounds;
                    if (!ReferenceEquals(other.body, this) && a.min.x < b.max.x && a.max.x > b.min.x && a.min.z < b.max.z
                        && a.max.z > b.min.z && a.min.y < b.max.y && a.center.y > b.max.y)
                    {
                        lift = Mathf.Max(lift, b.max.y - a.min.y);
                    }
                }
            }
            Lift(lift);
        }

        // Raises the body and stops its fall.
        internal void Lift(float height)
        {
            if (height <= 0f || (constraints & RigidbodyConstraints.FreezePositionY) != 0)
            {
                return;
            }
            transform.position += Vector3.up * height;
            Vector3 v = velocity;
            if (v.y < 0f)
            {
                velocity = new Vector3(v.x, 0f, v.z);
            }
        }

        private Vector3 Freeze(Vector3 v, int shift)
        {
            int c = (int)constraints >> shift;
            return new Vector3((c & 1) != 0 ? 0f : v.x, (c & 2) != 0 ? 0f : v.y, (c & 4) != 0 ? 0f : v.z);
        }
    }
}
