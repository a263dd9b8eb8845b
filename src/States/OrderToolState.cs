/*
 * Shows an order screen for one tool, with its name, icon, price and delivery-time line, and lets
 * the player buy a timed delivery for coins or, once a delivery is pending, pay the get-it-now
 * price instead. StartState reads the tool from the start parameter, caches its ordinary price and
 * wires the connector's two button callbacks. Each UpdateState call then refreshes delivery data
 * and re-runs the delivery text and button updates. The isOrdered flag ties UpdatePrice to
 * UpdateOrderButton: once set, the shown price becomes the get-it-now price. Whenever the player
 * has too few coins, either button pushes an ad pop-up instead of spending.
 */
using System;
using UnityEngine;
using GameUI;
using Common.Managers;
using Common.Managers.States;

namespace States
{
    public class OrderToolState : BaseUIState<OrderToolStateConnector>
    {
        /// <summary>
        /// The start parameter must be an OrderToolStateStartParameter; with any other type the
        /// `as` cast yields null and the tool lookups below cannot run.
        /// </summary>
        OrderToolStateStartParameter startParameter;
        /// <summary>
        /// Ordinary coin price, cached once at start and used both for button enabling and for the
        /// purchase check in OnOrder.
        /// </summary>
        int toolPrice;
        /// <summary>
        /// Only UpdateOrderButton sets this, the first time it sees a pending delivery; only
        /// StartState clears it.
        /// </summary>
        bool isOrdered;

        #region State settings

        protected override bool hasBackground { get { return false; } }
        protected override bool hasBackgroundOverlay { get { return true; } }
        protected override TopBarController.TopBarMode topBarMode { get { return TopBarController.TopBarMode.BackAndCoins; } }

        #endregion

        #region BaseState implementation

        public override void StartState(StartParameter parameter)
        {
            startParameter = parameter as OrderToolStateStartParameter;
            base.StartState(parameter);

            toolPrice = Mechanic.GameConfig.upgradesConfig.GetToolPrice(startParameter.tool);

            UpdateDeliveryInfo();

            connector.toolName.text = StringTransformations.FirstLetterUpper(Misc.GetCustomNameFromTranslations(startParameter.tool.toolName));
            connector.toolIcon.sprite = startParameter.tool.icon;
            connector.toolIcon.preserveAspect = true;

            connector.onCancelButton = OnCancel;
            connector.onOrderButton = OnOrder;

            // Cleared before UpdatePrice and UpdateOrderButton, because both branch on it.
            isOrdered = false;

            UpdatePrice();
            // If a delivery is already pending when the screen opens, this call switches the
            // button straight to get-it-now mode.
            UpdateOrderButton();
        }

        void UpdatePrice()
        {
            if (isOrdered == false)
            {
                connector.price.text = toolPrice.ToString();
            }
            else
            {
                connector.price.text = Mechanic.GameConfig.upgradesConfig.GetToolGetItNowPrice(startParameter.tool).ToString();
            }
        }

        /// <summary>
        /// Resets the text's key, template and visitors on every call, so repeated UpdateState
        /// calls do not stack visitors. It then adds one visitor that drops the quantity
        /// placeholder and fills {1} with a time.
        /// </summary>
        void UpdateDeliveryInfo()
        {
            TranslateText deliveryInfoText = connector.deliveryInfo.GetComponent<TranslateText>();
            deliveryInfoText.enabled = true;

            deliveryInfoText.translationKey = "replace.delivery.details";
            deliveryInfoText.defaultText = "x{0} (delivery in {1})";
            deliveryInfoText.ClearVisitors();

            if (Gameplay.DeliveryData.HasDelivery(startParameter.tool.toolName) == true)
            {
                DateTime nextDeliveryTime = Gameplay.DeliveryData.GetNextDeliveryTime(startParameter.tool.toolName);
                // The remaining time is measured against the local clock; a delivery due 90
                // seconds from now gives 90 TotalSeconds.
                TimeSpan timeToNextDelivery = nextDeliveryTime - DateTime.Now;

                deliveryInfoText.AddVisitor((string t) =>
                {
                    // Both the spaced and unspaced forms are removed, so the placeholder
                    // disappears whether or not the translated template puts a space after it.
                    t = t.Replace("x{0} ", string.Empty);
                    t = t.Replace("x{0}", string.Empty);
                    t = t.Replace("{1}", Misc.TimeToString((float)timeToNextDelivery.TotalSeconds));

                    return t;
                });
            }
            else
            {
                deliveryInfoText.AddVisitor((string t) =>
                {
                    t = t.Replace("x{0} ", string.Empty);
                    t = t.Replace("x{0}", string.Empty);
                    // With nothing pending, it shows the full configured delivery time, the wait
                    // an order placed now would get.
                    t = t.Replace("{1}", Misc.TimeToString(Mechanic.GameConfig.upgradesConfig.GetToolDeliveryTime(startParameter.tool)));

                    return t;
                });
            }
        }

        /// <summary>
        /// Without a pending delivery, this greys the button by affordability, or for good once the
        /// delivery it was switched for has arrived. The first time it sees a pending delivery, it
        /// rewires the button to instant delivery, and that switch never reverses on this screen.
        /// </summary>
        void UpdateOrderButton()
        {
            if (Gameplay.DeliveryData.HasDelivery(startParameter.tool.toolName) == false)
            {
                bool enable = Gameplay.GlobalData.coins >= toolPrice && isOrdered == false;
                connector.EnableOrderButton(enable);
            }
            else
            {
                if (isOrdered == false)
                {
                    // The swap takes effect because the connector's listener reads onOrderButton
                    // at click time.
                    connector.onOrderButton = OnGetItNow;

                    TranslateText orderButtonText = connector.orderButton.GetComponentInChildren<TranslateText>();
                    orderButtonText.translationKey = "replace.get.instantly";
                    orderButtonText.defaultText = "get it now! (${0})";
                    orderButtonText.ClearVisitors();

                    float getItNowPrice = Mechanic.GameConfig.upgradesConfig.GetToolGetItNowPrice(startParameter.tool);

                    orderButtonText.AddVisitor((string t) => 
                    { 
                        return t.Replace("{0}", getItNowPrice.ToString());
                    });

                    orderButtonText.ForceRefresh();

                    // Set after rewiring so this branch runs only once. UpdatePrice then shows the
                    // get-it-now price.
                    isOrdered = true;
                    UpdatePrice();
                }
            }
        }

        public override void UpdateState()
        {
            base.UpdateState();

            // Delivery data is refreshed before the text and button code below reads it.
            Gameplay.DeliveryData.Update();
            UpdateDeliveryInfo();
            UpdateOrderButton();
        }

        #endregion

        #region Buttons handling

        void OnCancel()
        {
            Manager.Get<StateMachineManager>().PopState();
        }

        /// <summary>
        /// Records one delivery due the configured number of seconds from now, for example 3600
        /// gives a due time one hour ahead, then deducts toolPrice and refreshes the top-bar coins.
        /// </summary>
        void OnOrder()
        {
            if (Gameplay.GlobalData.coins >= toolPrice)
            {
                float deliveryTime = Mechanic.GameConfig.upgradesConfig.GetToolDeliveryTime(startParameter.tool);
                DateTime deliveryTimeDate = DateTime.Now.AddSeconds(deliveryTime);

                Gameplay.DeliveryData.AddDelivery(startParameter.tool.toolName, deliveryTimeDate, 1);

                Gameplay.GlobalData.coins -= toolPrice;
                Manager.Get<CommonUIManager>().RefreshTopBarCoins(false);

                // isOrdered is still false here, so this shows toolPrice. The switch to get-it-now
                // happens on the next UpdateState, when UpdateOrderButton sees the new delivery.
                UpdatePrice();
            }
            else
            {
                // On a shortfall no coins change. The ad pop-up's callback pops one state once an
                // ad is watched.
                Manager.Get<StateMachineManager>().PushState<WatchXAdsPopUpState>(new WatchXAdsPopUpStateStartParameter()
                    {
                        doAfterWatchedAd = delegate () {
                            Manager.Get<StateMachineManager>().PopState();
                        }
                    });
            }
        }

        /// <summary>
        /// Pays the get-it-now price, removes only the next pending delivery of this tool, then
        /// closes the screen.
        /// </summary>
        void OnGetItNow()
        {
            if (Gameplay.GlobalData.coins >= Mechanic.GameConfig.upgradesConfig.GetToolGetItNowPrice(startParameter.tool))
            {
                // The price is looked up twice.
                Gameplay.GlobalData.coins -= Mechanic.GameConfig.upgradesConfig.GetToolGetItNowPrice(startParameter.tool);
                Gameplay.DeliveryData.RemoveNextDelivery(startParameter.tool.toolName);
                Manager.Get<StateMachineManager>().PopState();
            }
            else
            {
                Manager.Get<StateMachineManager>().PushState<WatchXAdsPopUpState>(new WatchXAdsPopUpStateStartParameter()
                    {
                        doAfterWatchedAd = delegate () { 
                            Manager.Get<StateMachineManager>().PopState(); 
                        }
                    });
            }
        }

        #endregion
    }
}
