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
