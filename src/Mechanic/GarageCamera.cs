using GameUI;
using GarageCamera;
using UnityEngine;

namespace Mechanic
{
    /// <summary>
    /// Orbits a camera around a pivot by a GarageCameraConfig. A drag on dragButton turns the
    /// orbit; otherwise it turns by itself while autoRotationEnabled. Runs on unscaled time, since
    /// the garage may be shown while the game is paused.
    /// </summary>
    public class GarageCamera
    {
        public Transform cameraController { get; private set; }
        public SimpleRepeatButton dragButton { get; set; }
        public bool autoRotationEnabled { get; set; }

        private GarageCameraConfig config;
        private Transform pivot;

        // Where the orbit heads (yaw, pitch, distance, target) and where the camera is now; the
        // second follows the first over config.smoothTime.
        private float yaw, pitch, distance;
        private float currentYaw, currentPitch, currentDistance;
        private Vector3 currentTarget;

        private int dragFingerId;
        private Vector2 lastDragPosition;
        private bool dragging;

        public GarageCamera(GarageCameraConfig config, Transform pivot, Transform cameraTransform, SimpleRepeatButton dragButton)
        {
            this.config = config ?? new GarageCameraConfig();
            this.pivot = pivot;
            this.dragButton = dragButton;
            cameraController = cameraTransform;
            autoRotationEnabled = true;

            yaw = this.config.yaw;
            pitch = this.config.pitch;
            distance = this.config.distance;
            Snap();
        }

        public void ChangePivot(Transform pivot)
        {
            this.pivot = pivot;
        }

        /// <summary>
        /// Moves to the new orbit. With resetYaw the camera also turns to the config's heading
        /// (a part group is seen from its own side); otherwise it keeps turning from where it is.
        /// </summary>
        public void ChangeConfig(GarageCameraConfig config, bool resetYaw)
        {
            this.config = config ?? new GarageCameraConfig();
            pitch = this.config.pitch;
            distance = this.config.distance;
            if (resetYaw)
            {
                // The nearest way round to the new heading.
                yaw = currentYaw + Mathf.DeltaAngle(currentYaw, this.config.yaw);
            }
        }

        public void Update()
        {
            if (cameraController == null)
            {
                return;
            }

            float deltaTime = Time.unscaledDeltaTime;
            float dragDelta;
            if (ReadDrag(out dragDelta))
            {
                yaw += dragDelta / Mathf.Max(1, Screen.width) * config.dragSpeed;
            }
            else if (autoRotationEnabled)
            {
                yaw += config.autoRotationSpeed * deltaTime;
            }
            // Both headings drop whole turns together, so endless turning keeps them small.
            float turns = Mathf.Floor(currentYaw / 360f) * 360f;
            yaw -= turns;
            currentYaw -= turns;

            float blend = config.smoothTime > 0f ? 1f - Mathf.Exp(-deltaTime / config.smoothTime) : 1f;
            currentYaw = Mathf.Lerp(currentYaw, yaw, blend);
            currentPitch = Mathf.Lerp(currentPitch, pitch, blend);
            currentDistance = Mathf.Lerp(currentDistance, distance, blend);
            if (pivot != null)
            {
                currentTarget = Vector3.Lerp(currentTarget, Target(), blend);
            }
            Place();
        }

        private void Snap()
        {
            currentYaw = yaw;
            currentPitch = pitch;
            currentDistance = distance;
            if (pivot != null)
            {
                currentTarget = Target();
            }
            if (cameraController != null)
            {
                Place();
            }
        }

        private Vector3 Target()
        {
            return pivot.position + config.targetOffset;
        }

        private void Place()
        {
            Quaternion rotation = Quaternion.Euler(currentPitch, currentYaw, 0f);
            cameraController.position = currentTarget + rotation * (Vector3.back * currentDistance);
            cameraController.rotation = rotation;
        }

        /// <summary>
        /// Horizontal movement in pixels since the last frame of the first finger down on
        /// dragButton. False while nothing drags; the first frame of a finger moves nothing.
        /// </summary>
        private bool ReadDrag(out float delta)
        {
            delta = 0f;
            if (dragButton == null || !dragButton.pressed)
            {
                dragging = false;
                return false;
            }

            int fingerId = dragButton.fingerIds[0];
            Vector2 position;
            if (!PlayerInputInfo.PointerPosition(fingerId, out position))
            {
                // The finger was not seen this frame; the drag holds still.
                return dragging;
            }
            if (dragging && fingerId == dragFingerId)
            {
                delta = position.x - lastDragPosition.x;
            }
            dragging = true;
            dragFingerId = fingerId;
            lastDragPosition = position;
            return true;
        }
    }
}
