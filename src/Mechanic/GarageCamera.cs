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
        private float yaw;

        private int dragFingerId;
        private Vector2 lastDragPosition;
        private bool dragging;

        public GarageCamera(GarageCameraConfig config, Transform pivot, Transform cameraTransform, SimpleRepeatButton dragButton)
        {
            this.config = config;
            this.pivot = pivot;
            this.dragButton = dragButton;
            cameraController = cameraTransform;
            autoRotationEnabled = true;
            Place();
        }

        public void ChangePivot(Transform pivot)
        {
            this.pivot = pivot;
        }

        /// <summary>
        /// Moves to the new orbit. With resetYaw the camera also turns back to the heading it
        /// started from; otherwise it keeps turning from where it is.
        /// </summary>
        public void ChangeConfig(GarageCameraConfig config, bool resetYaw)
        {
            this.config = config;
            if (resetYaw)
            {
                yaw = 0f;
            }
        }

        public void Update()
        {
            if (cameraController == null || pivot == null)
            {
                return;
            }

            float dragDelta;
            if (ReadDrag(out dragDelta))
            {
                yaw += dragDelta / Mathf.Max(1, Screen.width) * config.dragSpeed;
            }
            else if (autoRotationEnabled)
            {
                yaw += config.autoRotationSpeed * Time.unscaledDeltaTime;
            }
            // Whole turns are dropped, so endless turning keeps the heading small.
            yaw = Mathf.Repeat(yaw, 360f);
            Place();
        }

        private void Place()
        {
            Quaternion rotation = Quaternion.Euler(config.pitch, yaw, 0f);
            cameraController.position = pivot.position + rotation * (Vector3.back * config.distance);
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
