/*
 * Lists every garage from GameConfig together with its price from the pricing model. Clicking an
 * owned garage selects it. Clicking an unowned one buys it when there are enough coins, or
 * otherwise opens the ad popup. Ownership is stored as one PlayerPrefs key per garage index.
 * Choosing sets GlobalData.currentGarage and then returns to the garage.
 */
using Common.Managers;
using Common.Managers.States;
using GameUI;
using Gameplay;
using Mechanic;
using UnityEngine;

namespace States
{
    /// <summary>
    /// The garages with their prices. The first garage is always owned; the others are bought
    /// once and kept in PlayerPrefs.
    /// </summary>
    public class ChooseGarageState : BaseUIState<ChooseGarageStateConnector>
    {
        protected override TopBarController.TopBarMode topBarMode
        {
            get { return TopBarController.TopBarMode.BackAndCoins; }
        }

        public override void StartState(StartParameter parameter)
        {
            base.StartState(parameter);

            connector.onGarageClick = OnGarageClick;
            UpdateList();
        }

        private void UpdateList()
        {
            connector.ClearList();

            var pricing = Manager.Get<ModelManager>().pricing;
            GarageDetails[] garages = GameConfig.instance.garageDetails;
            for (int i = 0; i < garages.Length; i++)
            {
                // The loop index becomes the garage index that the row's click callback later
                // receives.
                connector.AddGarage(i, garages[i].sprite, pricing.GaragePrice(i), IsOwned(i));
            }
        }

        private static string OwnedKey(int index)
        {
            return "garage.owned." + index;
        }

        private static bool IsOwned(int index)
        {
            // Index 0 counts as owned without a key. For example, index 2 is owned only when
            // "garage.owned.2" holds 1.
            return index == 0 || PlayerPrefs.GetInt(OwnedKey(index), 0) == 1;
        }

        private void OnGarageClick(int index)
        {
            if (IsOwned(index))
            {
                ChooseGarage(index);
                return;
            }

            int price = Manager.Get<ModelManager>().pricing.GaragePrice(index);
            // Until coins are first written, GlobalData.coins returns the pricing model's initial
            // money, so the first purchase stores the reduced balance.
            if (GlobalData.coins >= price)
            {
                GlobalData.coins -= price;
                PlayerPrefs.SetInt(OwnedKey(index), 1);
                // The top bar is refreshed before leaving so it shows the balance after the
                // purchase.
                Manager.Get<CommonUIManager>().RefreshTopBarCoins();
                ChooseGarage(index);
            }
            else
            {
                // After the ad the popup closes and this list stays open to try again.
                Manager.Get<StateMachineManager>().PushState<WatchXAdsPopUpState>(new WatchXAdsPopUpStateStartParameter
                {
                    doAfterWatchedAd = () => Manager.Get<StateMachineManager>().PopState()
                });
            }
        }

        private void ChooseGarage(int index)
        {
            GlobalData.currentGarage = index;
            EndGameplay.GoBackToGarage();
        }
    }
}
