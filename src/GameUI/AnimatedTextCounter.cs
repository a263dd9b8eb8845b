using UnityEngine;
using UnityEngine.UI;

namespace GameUI
{
    /// <summary>
    /// Counts the Text beside it from the shown number to a new one. Runs on unscaled time,
    /// because the screens that use it may pause the game.
    /// </summary>
    public class AnimatedTextCounter : MonoBehaviour
    {
        public float duration = 1f;

        private Text text;
        private int from;
        private int to;
        private float elapsed;
        private bool animating;

        private Text target
        {
            get
            {
                if (text == null)
                {
                    text = GetComponent<Text>();
                    int shown;
                    if (text != null && int.TryParse(text.text, out shown))
                    {
                        to = shown;
                    }
                }
                return text;
            }
        }

        /// <summary>
        /// The number shown now, also in the middle of an animation.
        /// </summary>
        private int current
        {
            get { return animating ? Mathf.RoundToInt(Mathf.Lerp(from, to, elapsed / duration)) : to; }
        }

        public void AnimateTo(int value)
        {
            if (target == null)
            {
                return;
            }
            from = current;
            to = value;
            elapsed = 0f;
            animating = from != to && duration > 0f;
            Show(current);
        }

        public void SetValue(int value)
        {
            if (target == null)
            {
                return;
            }
            to = value;
            animating = false;
            Show(value);
        }

        private void Update()
        {
            if (!animating)
            {
                return;
            }
            elapsed += Time.unscaledDeltaTime;
            if (elapsed >= duration)
            {
                animating = false;
            }
            Show(current);
        }

        private void Show(int value)
        {
            target.text = value.ToString();
        }
    }
}
