/*
 * Base class for timed gameplay states. It sets the time scale to 1 when started or unfrozen. On
 * each update, unless a subclass turns canLose off, it works out the time left on the current job.
 * It switches to FailureState once that goes negative and always passes the value to the top-bar
 * timer.
 */
using Common.Managers;
using Common.Managers.States;
using Common.Managers.States.UI;
using GameUI;
using Common.Utils;
using Gameplay;
using UnityEngine;

namespace States
{
    public abstract class GameplayState<T> : BaseUIState<T> where T : UIConnector
    {
        protected virtual bool canLose { get { return true; } }

        public override void StartState(StartParameter startParameter)
        {
            base.StartState(startParameter);
            TimeScaleHelper.value = 1;
        }

        public override void UnfreezeState()
        {
            base.UnfreezeState();
            TimeScaleHelper.value = 1;
        }

        public override void UpdateState()
        {
            base.UpdateState();

            if (canLose)
            {
                UpdateFailure();
            }
        }

        private void UpdateFailure()
        {
            // Limit minus time since the job started; a 300 s limit started at 100 s gives 150
            // left at 250 s.
            var leftTime = GlobalData.currentJob.timeLimitInSeconds - (Time.time - GlobalData.currentJob.jobsStartTime);

            if(leftTime < 0)
            {
                // SetTopBarTimer still runs after this, so a negative value is passed on the frame
                // of failure.
                Failure();
            }

            Manager.Get<CommonUIManager>().SetTopBarTimer(leftTime);
        }

        private void Failure()
        {
            Manager.Get<StateMachineManager>().SetState<FailureState>();
        }
    }
}
