using UnityEngine;
using UnityEngine.UI;

namespace GameUI
{
    /// <summary>
    /// A row of the tools shop. Only a tool that can be bought can be clicked; the button's label
    /// tells the state.
    /// </summary>
    public class ToolShopItem : MonoBehaviour
    {
        public enum State
        {
            CAN_BUY,
            OWNED,
            LOCKED
        }

        public Tool tool;
        public Image toolIcon;
        public Text toolName;
        public Button button;

        public void SetState(State state)
        {
            button.interactable = state == State.CAN_BUY;
            switch (state)
            {
                case State.CAN_BUY:
                    ButtonLabel.Set(button, "tools.buy", "Buy");
                    break;
                case State.OWNED:
                    ButtonLabel.Set(button, "tools.owned", "Owned");
                    break;
                default:
                    ButtonLabel.Set(button, "tools.locked", "Locked");
                    break;
            }
        }
    }
}
