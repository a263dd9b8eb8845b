/*
 * Shows the two-page tutorial completion screen. It starts on the first page, OK switches to the
 * second, and buy tools returns to the garage, then sets GarageState after the return animation
 * and pushes ToolsShopState on top.
 */
using Common.Managers;
using Common.Managers.States;
using Common.Utils;
using Gameplay;
using GameUI;
using Mechanic;
using System;
using UnityEngine;
using UnityEngine.Events;
using States;

namespace States
{
    public class TutorialSuccessState : BaseUIState<TutorialSuccessStateConnector>
    {
        public override void StartState(StartParameter parameter)
        {
            base.StartState(parameter);

            // Both pages are set explicitly so every entry begins on the first page.
            connector.firstPage.SetActive(true);
            connector.secondPage.SetActive(false);

            connector.onOkButton = OnNextPage;
            connector.onBuyToolsButton = OnBuyTools;
        }

        private void OnNextPage()
        {
            connector.firstPage.SetActive(false);
            connector.secondPage.SetActive(true);
        }

        private void OnBuyTools()
        {
            Action doAfterAnimation = () =>
            {
                // Setting the garage first and then pushing the shop leaves the garage under the
                // shop on the stack.
                Manager.Get<StateMachineManager>().SetState<GarageState>();
                Manager.Get<StateMachineManager>().PushState<ToolsShopState>();
            };

            EndGameplay.GoBackToGarage(doAfterAnimation);
        }
    }
}
