/*
 * Holds the order screen's UI references and forwards its two button clicks to Action fields that
 * the state assigns. The listeners call through the fields at click time, so the state can replace
 * onOrderButton later.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Common.Managers.States.UI;

namespace States
{

    public class OrderToolStateConnector : UIConnector
    {
        public Text toolName;
        public Text price;
        public Text deliveryInfo;
        public Image toolIcon;

        public Button cancelButton;
        public Button orderButton;

        public Action onCancelButton;
        public Action onOrderButton;

        void Awake()
        {
            // Both fields must be assigned before the first click; a null field would throw when
            // invoked.
            cancelButton.onClick.AddListener(delegate() { onCancelButton(); });
            orderButton.onClick.AddListener(delegate() { onOrderButton(); });
        }

        /// <summary>
        /// Disabling dims the button image to 30% alpha and blocks interaction; enabling restores
        /// full opacity.
        /// </summary>
        public void EnableOrderButton(bool enable)
        {
            Color enabledColor = new Color(1f, 1f, 1f, 1f);
            Color disabledColor = new Color(1f, 1f, 1f, 0.3f);
            
            orderButton.gameObject.GetComponent<Image>().color = enable ? enabledColor : disabledColor;
            orderButton.interactable = enable;
        }
    }
}
