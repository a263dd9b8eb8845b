using UnityEngine.UI;

namespace GameUI
{
    internal static class ButtonLabel
    {
        /// <summary>
        /// Sets the label of a button: through its TranslateText when it has one, since that
        /// rewrites the text every frame.
        /// </summary>
        public static void Set(Button button, string translationKey, string defaultText)
        {
            var translator = button.GetComponentInChildren<TranslateText>();
            if (translator != null)
            {
                translator.translationKey = translationKey;
                translator.defaultText = defaultText;
                translator.ForceRefresh();
                return;
            }
            var label = button.GetComponentInChildren<Text>();
            if (label != null)
            {
                label.text = defaultText;
            }
        }
    }
}
