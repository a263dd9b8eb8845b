/*
 * Order screen for one part. The unit price is the base price times the pricing multiplier,
 * truncated, and the quantity starts at 1 with the total shown. Each frame it updates deliveries
 * and shows the stock count, plus the time to the next delivery if one is pending. Ordering with
 * enough coins schedules a delivery, deducts coins and closes; otherwise it opens an ad popup.
 * When isGameplay is set, the job timer and failure also apply.
 */
using Common.Managers;
using Common.Managers.States;
using GameUI;
using Gameplay;
using Mechanic;
using System;

namespace States
{
    public class OrderPartStateStartParameter : StartParameter
    {
        public Part part;
        public bool isGameplay;
    }

    public class OrderPartState : GameplayState<OrderPartStateConnector>
    {
        private OrderPartStateStartParameter startParameter;

        /// <summary>
        /// Number of parts to order; the decrease button is hidden at 1, so the buttons keep it at
        /// 1 or more.
        /// </summary>
        private int quantity;
        private int partPrice;
        private int partCount;

        protected override bool hasBackground
        {
            get { return false; }
        }

        protected override bool hasBackgroundOverlay
        {
            get { return true; }
        }

        protected override TopBarController.TopBarMode topBarMode
        {
            // Null-checked because the top bar can read this before a parameter exists.
            get { return startParameter != null && startParameter.isGameplay ? TopBarController.TopBarMode.BackAndCoinsAndTimer : TopBarController.TopBarMode.BackAndCoins; }
        }

        protected override bool canLose
        {
            // StartState assigns startParameter before calling base.StartState, so this is already
            // set when the base update uses it.
            get { return startParameter.isGameplay; }
        }

        public override void StartState(StartParameter parameter)
        {
            startParameter = parameter as OrderPartStateStartParameter;
            base.StartState(parameter);

            // Truncated to int; a base price of 45 with a 1.1 multiplier gives 49.5, which becomes
            // 49.
            partPrice = (int)(startParameter.part.Price * Manager.Get<ModelManager>().pricing.GetPartPriceMultiplier());

            quantity = 1;
            UpdateQuantity();
            UpdateDeliveryInfo();

            connector.partName.text = StringTransformations.FirstLetterUpper(Misc.GetPartNameFromTranslations(startParameter.part));
            connector.partIcon.sprite = GameConfig.partsConfig.GetPart(startParameter.part.Name).Icon;
            connector.partIcon.preserveAspect = true;

            connector.onCancelButton = OnCancel;
            connector.onDecreaseQuantityButton = OnDecreaseQuantity;
            connector.onIncreaseQuantityButton = OnIncreaseQuantity;
            connector.onOrderButton = OnOrder;
        }

        private void UpdateQuantity()
        {
            connector.quantity.text = quantity.ToString();
            connector.decreaseQuantityButton.gameObject.SetActive(quantity > 1);
            UpdatePrice();
        }

        private void UpdatePrice()
        {
            connector.price.text = (partPrice * quantity).ToString();
        }

        private void UpdateDeliveryInfo()
        {
            // Reread from GlobalData on every call, which happens every frame through UpdateState.
            partCount = GlobalData.PartCount(startParameter.part.Name);

            var stringTranslator = connector.deliveryInfo.GetComponent<TranslateText>();

            // A pending delivery fills the template with the stock count and the time left. The
            // previous visitor is cleared before the new one is added, because this runs every
            // frame.
            if (DeliveryData.HasDelivery(startParameter.part.Name))
            {
                stringTranslator.enabled = true;
                var nextDeliveryTime = DeliveryData.GetNextDeliveryTime(startParameter.part.Name);
                var timeToNextDelivery = nextDeliveryTime - DateTime.Now;
                stringTranslator.translationKey = "replace.delivery.details";
                stringTranslator.defaultText = "x{0} (delivery in {1})";
                stringTranslator.ClearVisitors();
                stringTranslator.AddVisitor((t) =>
                {
                    t = t.Replace("{0}", partCount.ToString());
                    t = t.Replace("{1}", Misc.TimeToString((float)timeToNextDelivery.TotalSeconds));
                    return t;
                });
            }
            else
            {
                stringTranslator.enabled = false;
                // Without a delivery, the translator is off and plain text such as "x3" is shown.
                connector.deliveryInfo.text = "x" + partCount;
            }
        }

        public override void UpdateState()
        {
            base.UpdateState();
            DeliveryData.Update();
			UpdateDeliveryInfo();
        }

        private void OnCancel()
        {
            Manager.Get<StateMachineManager>().PopState();
        }

        private void OnDecreaseQuantity()
        {
            quantity--;
            UpdateQuantity();
        }

        private void OnIncreaseQuantity()
        {
            quantity++;
            UpdateQuantity();
        }

        private void OnOrder()
        {
            // Total cost is quantity times unit price; 3 parts at 60 need at least 180 coins.
            if (GlobalData.coins >= quantity * partPrice)
            {
                float deliveryMultiplier = GameConfig.partsConfig.GetPartDetails(startParameter.part.Name).deliveryMultiplier;
                // Delivery time in seconds is the part's multiplier times the balance's base
                // delivery time, counted from now.
                float deliveryTime =  deliveryMultiplier * Manager.Get<ModelManager>().jobsBalance.DeliveryTime();
                var partArrivalTime = DateTime.Now.AddSeconds(deliveryTime);

                DeliveryData.AddDelivery(startParameter.part.Name, partArrivalTime, quantity);
                GlobalData.coins -= (partPrice * quantity);

                Manager.Get<CommonUIManager>().RefreshTopBarCoins();
                Manager.Get<StateMachineManager>().PopState();
            }
            else
            {
                // Not enough coins opens an ad popup whose callback pops one state after an ad is
                // watched.
                Manager.Get<StateMachineManager>().PushState<WatchXAdsPopUpState>(new WatchXAdsPopUpStateStartParameter()
                {
                    doAfterWatchedAd = () =>
                    {
                        Manager.Get<StateMachineManager>().PopState();
                    }
                });
            }
        }
    }
}
