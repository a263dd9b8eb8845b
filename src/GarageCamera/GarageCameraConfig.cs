using System;
using UnityEngine;

namespace GarageCamera
{
    /// <summary>
    /// An orbit around a pivot: the camera looks at the pivot from distance away, pitch degrees
    /// above the horizon, starting on the pivot's -Z side. Angles in degrees, speeds in degrees
    /// per second.
    /// </summary>
    [Serializable]
    public class GarageCameraConfig
    {
        public float distance = 6f;
        public float pitch = 20f;
        public float autoRotationSpeed = 10f;
        /// <summary>
        /// Degrees turned by a drag across the whole screen width.
        /// </summary>
        public float dragSpeed = 360f;
    }
}
