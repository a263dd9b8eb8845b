using UnityEngine;
using UnityEngine.UI;

namespace GameUI
{
    /// <summary>
    /// A row of the parts shop. Only a part that can be bought can be clicked; the button's label
    /// tells the state.
    /// </summary>
    public class PartShopItem : MonoBehaviour
    {
        public enum State
        {
            CAN_BUY,
            NEED_UPGRADE
        }

        public Part part;
        public Image partIcon;
        public Text partName;
        public Text owned;
        public Button button;

        private void Awake()
        {
            // The owned count goes in through a visitor that replaces {0}.
            var ownedTranslator = owned != null ? owned.GetComponent<TranslateText>() : null;
            if (ownedTranslator != null && string.IsNullOrEmpty(ownedTranslator.defaultText))
            {
                ownedTranslator.translationKey = "shop.owned";
                ownedTranslator.defaultText = "owned: {0}";
            }
        }

        public void SetState(State state)
        {
            button.interactable = state == State.CAN_BUY;
            if (state == State.CAN_BUY)
            {
                ButtonLabel.Set(button, "shop.order", "Order");
            }
            else
            {
                ButtonLabel.Set(button, "shop.need.upgrade", "Needs upgrade");
            }
        }
    }
}
