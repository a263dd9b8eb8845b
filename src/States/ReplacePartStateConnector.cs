/*
 * Holds the UI for a part-replacement screen and forwards the order, get-instantly and use button
 * clicks to Action fields set by the owning state. That state also shows or hides the
 * get-instantly button, and enables or disables the use button, through the two Enable methods.
 */
using Common.Managers.States.UI;
using System;
using UnityEngine.Events;
using UnityEngine.UI;

namespace States
{
    public class ReplacePartStateConnector : UIConnector
    {
        public Image partImage;
        public Text partName;
        public Text deliveryInfo;
        public Button orderButton;
        public Button getInstantlyButton;
        public Button useButton;
        public TranslateText getInstantlyText;

        public Action onOrderButton;
        public Action onGetInstantlyButton;
        public Action onUseButton;

        private void Awake()
        {
            // The listeners read the Action fields at click time, so the handlers can be assigned
            // after Awake but must be set before the first click.
            orderButton.onClick.AddListener(() =>
            {
                onOrderButton();
            });
            getInstantlyButton.onClick.AddListener(() =>
            {
                onGetInstantlyButton();
            });
            useButton.onClick.AddListener(() =>
            {
                onUseButton();
            });
        }

        public void EnableGetInstantlyButton(bool enable)
        {
            getInstantlyButton.gameObject.SetActive(enable);
        }

        public void EnableUseButton(bool enable)
        {
            // When disabled, the button is tinted grey at 0.4 with 0.6 alpha and made
            // non-interactable; when enabled, it goes back to opaque white.
            useButton.gameObject.GetComponent<Image>().color = enable ? new UnityEngine.Color(1, 1, 1, 1) : new UnityEngine.Color(0.4f, 0.4f, 0.4f, 0.6f);
            useButton.interactable = enable;
        }


    }
}
