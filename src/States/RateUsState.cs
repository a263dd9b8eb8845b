using Common.Managers;
using Common.Managers.States;
using Gameplay;
using Mechanic;
using UnityEngine;

namespace States
{
    /// <summary>
    /// Asks for a store rating. Either answer returns to the garage; a rated game is not asked
    /// again, a later one is asked again after more play.
    /// </summary>
    public class RateUsState : BaseUIState<RateUsStateConnector>
    {
        private const string STORE_URL = "market://details?id=YOUR_APP_ID";

        public override void StartState(StartParameter parameter)
        {
            base.StartState(parameter);

            Manager.Get<ModelManager>().timeBasedRateUs.OnAsked(Playtime());

            connector.onRateButton = OnRate;
            connector.onLaterButton = OnLater;
        }

        private static int Playtime()
        {
            return (int)Manager.Get<TotalPlaytimeManager>().GetTotalPlaytime();
        }

        private void OnRate()
        {
            Manager.Get<ModelManager>().timeBasedRateUs.OnRated();
            Application.OpenURL(STORE_URL);
            EndGameplay.GoBackToGarage();
        }

        private void OnLater()
        {
            EndGameplay.GoBackToGarage();
        }
    }
}
