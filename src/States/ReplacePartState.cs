/*
 * Screen for replacing one broken part. It shows the part's name and icon, how many are in stock
 * and when an ordered delivery arrives, and offers to order more, pay coins for the next delivery
 * now, or use one from stock. The delivery display is rebuilt every frame after
 * DeliveryData.Update. Using a part restores it to full known health, removes one from stock and
 * pops back to the repair overview.
 */
using Common.Managers;
using Common.Managers.States;
using GameUI;
using System;
using Gameplay;


namespace States
{
	public class ReplacePartState : GameplayState<ReplacePartStateConnector>
	{
		protected override TopBarController.TopBarMode topBarMode { get { return TopBarController.TopBarMode.All; } }
		protected override bool hasBackground { get { return false; } }
		protected override bool hasBackgroundOverlay { get { return true; } }

		private ReplacePartStateStartParameter startParameter;
        private int partCount;
        private int getInstantPrice;

        #region State Machine Implementation
        public override void StartState(StartParameter parameter)
        {
            base.StartState(parameter);
            // The parameter must be a ReplacePartStateStartParameter; any other type leaves
            // startParameter null.
            startParameter = parameter as ReplacePartStateStartParameter;

            // The price is read once at start, and the visitor puts it in place of {0} in the
            // instant-delivery text.
            getInstantPrice = Manager.Get<Gameplay.ModelManager>().pricing.GetItNowPrice();

            connector.onOrderButton = OnOrder;
            connector.onUseButton = OnUse;
            connector.onGetInstantlyButton = OnGetInstantly;
            connector.getInstantlyText.AddVisitor((t) => { return t.Replace("{0}", getInstantPrice.ToString()); });

            UpdatePartInfo();
        }
		#endregion

		#region update
		void UpdatePartInfo()
		{
			connector.partName.text = Misc.GetPartNameFromTranslations (startParameter.part);
			connector.partImage.sprite = Mechanic.GameConfig.partsConfig.GetPart(startParameter.part.Name).Icon;
			connector.partImage.preserveAspect = true;

			UpdateDeliveryInfo ();
		}

        /// <summary>
        /// Example: with 2 in stock and a delivery due in 90 seconds, the text fills "x{0}
        /// (delivery in {1})" with 2 and Misc.TimeToString(90). Without an order, the TranslateText
        /// is turned off and the text is set directly to "x2".
        /// </summary>
        void UpdateDeliveryInfo()
        {
            partCount = GlobalData.PartCount(startParameter.part.Name);

            bool isOrdered = DeliveryData.HasDelivery(startParameter.part.Name);
            TranslateText text = connector.deliveryInfo.GetComponent<TranslateText>();

            if (isOrdered)
            {
                text.enabled = true;

                DateTime nextDelivery = DeliveryData.GetNextDeliveryTime(startParameter.part.Name);
                TimeSpan timeToNextDelivery = nextDelivery - DateTime.Now;

                text.translationKey = "replace.delivery.details";
                text.defaultText = "x{0} (delivery in {1})";

                // Visitors are cleared before one is added, because this runs every frame.
                text.ClearVisitors();
                text.AddVisitor((t) => 
                {
                    t = t.Replace("{0}", partCount.ToString());
                    t = t.Replace("{1}", Misc.TimeToString((float)timeToNextDelivery.TotalSeconds));

                    return t;
                });
            }
            else
            {
                text.enabled = false;
                connector.deliveryInfo.text = "x" + partCount;
            }
            
            // Instant delivery is offered only while a delivery is pending, and use only when at
            // least one part is in stock.
            connector.EnableGetInstantlyButton(isOrdered);
            connector.EnableUseButton(GlobalData.PartCount(startParameter.part.Name) > 0);
        }

		public override void UpdateState()
		{
			base.UpdateState ();
            DeliveryData.Update();
            UpdateDeliveryInfo();
        }

		public override void UnfreezeState()
		{
			base.UnfreezeState ();
			UpdatePartInfo ();
		}
		#endregion

		#region buttons
		void OnOrder()
		{
			Manager.Get<StateMachineManager> ().PushState<OrderPartState> (new OrderPartStateStartParameter () { part = startParameter.part, isGameplay = true });
		}

		void OnUse()
		{
			// Full, known health lets the overview's CheckSuccess count this part once control
			// returns there.
			startParameter.part.Health = 100;
			startParameter.part.HealthKnown = true;

            GlobalData.RemovePart(startParameter.part.Name);

            Manager.Get<StateMachineManager>().PopStatesUntil<RepairCarOverviewState>();
		}

		/// <summary>
		/// With enough coins the price is deducted and the next pending delivery removed; otherwise
		/// an ad popup is pushed whose callback only pops itself.
		/// </summary>
		void OnGetInstantly()
		{
            if (GlobalData.coins >= getInstantPrice)
            {
                GlobalData.coins -= getInstantPrice;
                DeliveryData.RemoveNextDelivery(startParameter.part.Name);
            }
            else
            {
                Manager.Get<StateMachineManager>().PushState<WatchXAdsPopUpState>(new WatchXAdsPopUpStateStartParameter
                {
                    doAfterWatchedAd = () => 
                    {
                        Manager.Get<StateMachineManager>().PopState();
                    }
                });
            }
		}
		#endregion
	}

	/// <summary>
	/// Carries the part to replace from the overview's replace button.
	/// </summary>
	public class ReplacePartStateStartParameter : StartParameter
	{
		public Part part;
	}
}
