using Common.Managers.States;
using Mechanic;

namespace States
{
    /// <summary>
    /// The title over the Initial scene's backdrop; Play loads the current garage.
    /// </summary>
    public class TitleState : BaseUIState<TitleStateConnector>
    {
        protected override bool hasBackground
        {
            get { return false; }
        }

        public override void StartState(StartParameter parameter)
        {
            base.StartState(parameter);
            connector.onPlayButton = OnPlay;
        }

        private void OnPlay()
        {
            EndGameplay.GoBackToGarage();
        }
    }
}
