using UnityEngine;

namespace GameUI
{
    /// <summary>
    /// A repeat button that shrinks a little while pressed. Runs on unscaled time, so it also
    /// animates while the game is paused.
    /// </summary>
    public class AnimatedRepeatButton : SimpleRepeatButton
    {
        public float pressedScale = 0.9f;
        public float animationSpeed = 15f;

        private Vector3 normalScale = Vector3.one;

        private void Awake()
        {
            normalScale = transform.localScale;
        }

        private void Update()
        {
            Vector3 target = pressed ? normalScale * pressedScale : normalScale;
            float blend = 1f - Mathf.Exp(-animationSpeed * Time.unscaledDeltaTime);
            transform.localScale = Vector3.Lerp(transform.localScale, target, blend);
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            transform.localScale = normalScale;
        }
    }
}
