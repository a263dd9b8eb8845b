/*
 * Holds the order screen's texts, icon and four buttons and forwards clicks to Action fields read
 * at click time. EnableOrderButton sets the button's image to full white and makes it
 * interactable, or dims it to 0.3 alpha and disables it.
 */
using Common.Managers.States.UI;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace States
{
	public class OrderPartStateConnector : UIConnector
	{
		public Text partName;
		public Text quantity;
		public Text price;
		public Text deliveryInfo;
		public Image partIcon;
		public Button increaseQuantityButton;
		public Button decreaseQuantityButton;
		public Button cancelButton;
		public Button orderButton;

		public Action onIncreaseQuantityButton;
		public Action onDecreaseQuantityButton;
		public Action onCancelButton;
		public Action onOrderButton;

		private void Awake()
		{
			increaseQuantityButton.onClick.AddListener(() => {onIncreaseQuantityButton ();});
			decreaseQuantityButton.onClick.AddListener(() => onDecreaseQuantityButton ());
			cancelButton.onClick.AddListener(() => onCancelButton ());
			orderButton.onClick.AddListener(() => onOrderButton ());
		}

        /// <summary>
        /// Changes both how the button looks and whether it takes clicks, so the two stay in step.
        /// </summary>
        public void EnableOrderButton(bool enable)
        {
            this.orderButton.gameObject.GetComponent<Image>().color = enable ? new Color(1f, 1f, 1f, 1f) : new Color(1f, 1f, 1f, 0.3f);
            this.orderButton.interactable = enable;
		}
	}
}
