using Common.Managers.States;
using Gameplay;
using Mechanic;

namespace States
{
    /// <summary>
    /// The job's time ran out: the customer leaves unhappy and the game returns to the garage,
    /// unpaid.
    /// </summary>
    public class FailureState : BaseUIState<FailureStateConnector>
    {
        protected override bool hasBackground
        {
            get { return false; }
        }

        protected override bool hasBackgroundOverlay
        {
            get { return true; }
        }

        public override void StartState(StartParameter parameter)
        {
            base.StartState(parameter);

            connector.customerPhoto.sprite = GlobalData.currentJob.customerPhoto;
            connector.customerPhoto.preserveAspect = true;
            connector.description.text = Misc.Random(GameConfig.jobsConfig.jobFailureTexts);

            connector.onOkButton = OnOk;
        }

        private void OnOk()
        {
            EndGameplay.GoBackToGarage();
        }
    }
}
