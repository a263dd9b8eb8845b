/*
 * Offers a paid analysis or a test drive. On start it reads the analysis price, writes it into the
 * analysis button text and wires both buttons. Analysis deducts the price and pushes the results
 * state; when coins are short, it first pushes an ad popup whose completion pops that popup,
 * deducts the price and pushes the results. Test drive loads TestDriveState through LoadAsync.
 */
using Common.Managers;
using Common.Managers.States;
using Gameplay;
using GameUI;
using UnityEngine;
using UnityEngine.Events;

namespace States
{
	public class TestDrivePopupState : GameplayState<TestDrivePopupStateConnector> {

		int analizePrice;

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
			get { return TopBarController.TopBarMode.All; }
		}

		public override void	StartState(StartParameter parameter)
		{
			base.StartState(parameter);

			analizePrice = Manager.Get<ModelManager>().pricing.AnalizePrice();
			// The visitor replaces "{0}" in the button text with the price read at start.
			connector.analysisButtonText.AddVisitor((string t) => { return t.Replace("{0}", analizePrice.ToString()); });

			connector.onAnalysisButton = OnAnalysis;
			connector.onTestDriveButton = OnTestDrive;
		}

		private void	OnAnalysis()
		{
			// Having exactly the price counts as enough coins.
			if (GlobalData.coins < analizePrice)
			{
				Manager.Get<StateMachineManager>().PushState<WatchXAdsPopUpState>(new WatchXAdsPopUpStateStartParameter
				{
					behaviour = WatchAdsBehaviour.DEFAULT,
					doAfterWatchedAd = () =>
					{
						Manager.Get<StateMachineManager>().PopState();
						GlobalData.coins -= analizePrice;
						Manager.Get<StateMachineManager>().PushState<AnalysisResultsState>();
					}
				});
			}
			else
			{
				GlobalData.coins -= analizePrice;
				Manager.Get<StateMachineManager>().PushState<AnalysisResultsState>();
			}
		}

		private void	OnTestDrive()
		{
			MonoBehaviourSingleton<LoadAsync>.instance.Load<TestDriveState>();
		}
	}
}
