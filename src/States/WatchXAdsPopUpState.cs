using Common.Managers;
using Common.Managers.States;
using GameUI;
using Gameplay;
using System;

namespace States
{
    public enum WatchAdsBehaviour
    {
        DEFAULT
    }

    /// <summary>
    /// doAfterWatchedAd runs once the ad is watched and the coins are paid; it is the one that
    /// closes the popup (every caller pops it there).
    /// </summary>
    public class WatchXAdsPopUpStateStartParameter : StartParameter
    {
        public WatchAdsBehaviour behaviour;
        public Action doAfterWatchedAd;
    }

    /// <summary>
    /// Offers coins for a rewarded ad to a player who is short of them.
    /// </summary>
    public class WatchXAdsPopUpState : BaseUIState<WatchXAdsPopUpStateConnector>
    {
        private WatchXAdsPopUpStateStartParameter startParameter;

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
            get { return TopBarController.TopBarMode.Coins; }
        }

        public override void StartState(StartParameter parameter)
        {
            base.StartState(parameter);
            startParameter = parameter as WatchXAdsPopUpStateStartParameter;

            int coinsForAd = Manager.Get<ModelManager>().pricing.CoinsForAd();
            connector.message.text = Manager.Get<TranslationsManager>()
                .GetText("ads.watch.coins", "Not enough coins. Watch an ad to get {0} coins?")
                .Replace("{0}", coinsForAd.ToString());

            connector.onWatchButton = OnWatch;
            connector.onCancelButton = OnCancel;
        }

        private void OnWatch()
        {
            // The parameter is kept here: the callback may run after this state was reused.
            var parameter = startParameter;
            Services.Ads.ShowRewarded(watched =>
            {
                if (!watched)
                {
                    return;
                }

                GlobalData.coins += Manager.Get<ModelManager>().pricing.CoinsForAd();
                Manager.Get<CommonUIManager>().RefreshTopBarCoins();

                parameter.doAfterWatchedAd();
            });
        }

        private void OnCancel()
        {
            Manager.Get<StateMachineManager>().PopState();
        }
    }
}
