// Stand-in for the Unity engine: wheel colliders that hold, drive, brake and steer their rigidbody
// in the plain simulation.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct WheelHit
    {
        public Vector3 point { get; set; }
    }

    public struct WheelFrictionCurve
    {
    }

    public class WheelCollider : Collider
    {
        private WheelHit ground;
        private float spin;

        public float radius { get; set; } = 0.5f;
        public float suspensionDistance { get; set; } = 0.3f;
        public float motorTorque { get; set; }
        public float brakeTorque { get; set; }
        public float steerAngle { get; set; }
        public float rpm { get; private set; }
        public bool isGrounded { get; private set; }
        public WheelFrictionCurve sidewaysFriction { get; }

        internal override Bounds localBounds { get { return new Bounds(Vector3.zero, Vector3.one * (2f * radius)); } }

        // Where the wheel rolls: its forward turned by the steer angle.
        private Vector3 heading { get { return transform.rotation * Quaternion.Euler(0f, steerAngle, 0f) * Vector3.forward; } }

        public void ConfigureVehicleSubsteps(float speedThreshold, int stepsBelowThreshold, int stepsAboveThreshold)
        {
        }

        public bool GetGroundHit(out WheelHit hit)
        {
            hit = ground;
            return isGrounded;
        }

        // The wheel hangs suspensionDistance below its centre, or sits on the ground within that.
        public void GetWorldPose(out Vector3 pos, out Quaternion quat)
        {
            Vector3 up = transform.up, c = transform.position;
            float drop = isGrounded ? Mathf.Clamp(Vector3.Dot(c - ground.point, up) - radius, 0f, suspensionDistance) : suspensionDistance;
            pos = c - up * drop;
            quat = transform.rotation * Quaternion.Euler(0f, steerAngle, 0f) * Quaternion.Euler(spin, 0f, 0f);
        }

        // Grounded wheels push the body along their headings by motorTorque / radius, brake it by
        // brakeTorque / radius without reversing it, turn it by the steering wheels' mean angle
        // (yaw rate = forward speed * tan(angle) / wheelbase), hold it level and damp sideways
        // sliding.
        internal static void Drive(Rigidbody body, List<WheelCollider> wheels, float dt, ref Vector3 v, ref Vector3 w)
        {
            Transform t = body.transform;
            Vector3 fwd = t.forward, up = t.up, right = t.rotation * Vector3.right;
            Vector3 push = Vector3.zero;
            float brake = 0f, steer = 0f, front = Mathf.NegativeInfinity, back = Mathf.Infinity;
            int grounded = 0, steering = 0;
            foreach (WheelCollider wc in wheels)
            {
                float along = Vector3.Dot(wc.transform.position - t.position, fwd);
                front = Mathf.Max(front, along);
                back = Mathf.Min(back, along);
                if (!wc.isGrounded)
                {
                    continue;
                }
                grounded++;
                push += wc.heading * (wc.motorTorque / wc.radius);
                brake += Mathf.Abs(wc.brakeTorque) / wc.radius;
                if (Mathf.Abs(wc.steerAngle) > 0.01f)
                {
                    steer += wc.steerAngle;
                    steering++;
                }
            }
            v += push * (dt / body.mass);
            float f = Vector3.Dot(v, fwd), side = Vector3.Dot(v, right), lift = Vector3.Dot(v, up);
            float stop = brake * dt / body.mass;
            f = Mathf.Abs(f) <= stop ? 0f : f - Mathf.Sign(f) * stop;
            float yaw = steering == 0 ? 0f : f * Mathf.Tan(steer / steering * Mathf.Deg2Rad) / Mathf.Max(front - back, 0.5f);
            Quaternion turn = Quaternion.AngleAxis(yaw * dt * Mathf.Rad2Deg, up);
            v = turn * fwd * f + turn * right * (side * (1f - 0.5f * grounded / wheels.Count)) + up * lift;
            w = up * yaw;
        }

        // Casts each wheel down from its centre for radius + suspensionDistance past the body's own
        // colliders, lifts the body so the lowest grounded wheel rests at half its suspension, and
        // updates rpm and spin. True when a wheel is grounded.
        internal static bool Support(Rigidbody body, List<WheelCollider> wheels, List<Physics.Shape> shapes, float dt)
        {
            float lift = 0f;
            bool any = false;
            foreach (WheelCollider wc in wheels)
            {
                RaycastHit hit;
                float reach = wc.radius + wc.suspensionDistance;
                wc.isGrounded = Physics.Cast(shapes, wc.transform.position, Vector3.down, out hit, reach, body);
                if (wc.isGrounded)
                {
                    any = true;
                    wc.ground = new WheelHit { point = hit.point };
                    lift = Mathf.Max(lift, reach - wc.suspensionDistance * 0.5f - hit.distance);
                    wc.rpm = Vector3.Dot(body.velocity, wc.heading) / (2f * Mathf.PI * wc.radius) * 60f;
                }
                wc.spin = (wc.spin + wc.rpm * 6f * dt) % 360f;
            }
            body.Lift(lift);
            return any;
        }
    }
}
