using System;
using UnityEngine;

namespace GarageCamera
{
    /// <summary>
    /// An orbit around a pivot: the camera looks at pivot + targetOffset from distance away,
    /// pitch degrees above the horizon; yaw is the heading it starts from (0 puts the camera on
    /// the pivot's -Z side). Angles in degrees, speeds in degrees per second.
    /// </summary>
    [Serializable]
    public class GarageCameraConfig
    {
        public float distance = 6f;
        public float pitch = 20f;
        public float yaw = 0f;
        public Vector3 targetOffset = new Vector3(0f, 0.5f, 0f);
        public float autoRotationSpeed = 10f;
        /// <summary>
        /// Degrees turned by a drag across the whole screen width.
        /// </summary>
        public float dragSpeed = 360f;
        /// <summary>
        /// Seconds the camera takes to settle on a new orbit, pivot or heading.
        /// </summary>
        public float smoothTime = 0.3f;
    }
}
