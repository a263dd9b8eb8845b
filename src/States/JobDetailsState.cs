/*
 * Shows the details of GlobalData.currentJob: the customer photo, time limit, reward, description
 * and translated area name. The start parameter supplies the accept callback, an optional return
 * callback and whether the accept button shows. Back runs onReturn if one is given and otherwise
 * pops this state.
 */
using Common.Managers;
using Common.Managers.States;
using Common.Managers.States.UI;
using GameUI;
using Gameplay;
using Mechanic;
using System;

namespace States
{
    public class JobDetailsStateStartParameter : StartParameter
    {
        public Action onReturn;
        public Action onAccept;
        /// <summary>
        /// Defaults to true, so the accept button shows unless a caller turns it off.
        /// </summary>
        public bool showAcceptButton = true;
    }

    public class JobDetailsState : BaseUIState<JobDetailsStateConnector>
    {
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
            get { return TopBarController.TopBarMode.BackAndCoins; }
        }

        protected override TopBarController.OnReturnTransition topBarOnReturnTransition
        {
            get
            {
                // Checked each time the property is read; before StartState the field is null, so
                // back falls back to PopState.
                if (startParameter != null && startParameter.onReturn != null)
                {
                    return () =>
                    {
                        startParameter.onReturn();
                    };
                }
                else
                {
                    return () => Manager.Get<StateMachineManager>().PopState();
                }
            }
        }

        private JobDetailsStateStartParameter startParameter;

        public override void StartState(StartParameter parameter)
        {
            base.StartState(parameter);
            // Direct cast, so a parameter of another type throws InvalidCastException.
            startParameter = (JobDetailsStateStartParameter)parameter;
            connector.onAccept = startParameter.onAccept;

            var job = GlobalData.currentJob;

            var areaString = GameConfig.partsConfig.GetPartGroupName(job.partGroupType);
            // Gets the part group's name from the parts config, translates it and uppercases its
            // first letter.
            areaString = StringTransformations.FirstLetterUpper(Misc.GetCustomNameFromTranslations(areaString));

            connector.ApplyJob(job.customerPhoto, job.timeLimitInSeconds, job.reward, job.description, areaString);
            connector.acceptButton.gameObject.SetActive(startParameter.showAcceptButton);
        }
    }
}
