/*
 * Shows the end-of-job score. It works out time-left points from the job's limit, start time and
 * the end time passed in, adds difficulty points, fills the connector, animates the total and
 * saves it to the leaderboard. OK leads to the tutorial success screen, the rate-us prompt or the
 * garage, and the ranking button opens the leaderboard.
 */
using Common.Managers;
using Common.Managers.States;
using Gameplay;
using Mechanic;
using UnityEngine;

namespace States
{
    /// <summary>
    /// SuccessState fills this in: endTime is the Time.time reading at success, and
    /// goToTutorialSuccess chooses where OK leads.
    /// </summary>
    public class ScoreStateStartParameter : StartParameter
    {
        public float endTime;
        public bool goToTutorialSuccess;
    }

    public class ScoreState : BaseUIState<ScoreStateConnector>
    {
        ScoreStateStartParameter startParameter;

        protected override bool hasBackground
        {
            get { return false; }
        }

        protected override bool hasBackgroundOverlay
        {
            get { return true; }
        }

        private const int DIFFICULTY_SCORE_MULTI = 30;
        private const int TIME_SCORE_MULTI = 1;

        public override void StartState(StartParameter parameter)
        {
            base.StartState(parameter);
            // This is a direct cast, so a parameter of any other type throws here.
            startParameter = (ScoreStateStartParameter)parameter;

            connector.onOkButton = OnAccept;
            connector.onRankingButton = OnRanking;

            // Count points
            Job job = GlobalData.currentJob;
            // Example: with a 300 s limit, a start at 10 and an end at 130, 300 - 120 = 180
            // seconds are left. Running past the limit makes this negative, and the time points
            // negative with it.
            float timeLeft = job.timeLimitInSeconds - (startParameter.endTime - job.jobsStartTime);
            // The cast truncates toward zero, so 180.9 seconds gives 180 points.
            int timeLeftPoints = (int)(timeLeft * TIME_SCORE_MULTI);
            // Example: depthSummarized 4 gives 4 × 30 = 120 points, so the total with 180 time
            // points is 300.
            int diffPoints = job.depthSummarized * DIFFICULTY_SCORE_MULTI;
            int sumPoints = timeLeftPoints + diffPoints;

            // Set animated text
            connector.timeLeftPoints.text = timeLeftPoints.ToString();
            // Only the difficulty points get a plus sign; the total is animated instead of set
            // directly.
            connector.diffPoints.text = "+" + diffPoints.ToString();
            connector.points.AnimateTo(sumPoints);

            // Save score
            Manager.Get<SocialPlatformManager>().social.SaveScore(GooglePlayConstants.instance.GetIDFor("leaderboard_motor_mechanic"), sumPoints);
        }

        private void OnAccept()
        {
            // The tutorial flag is checked before the rate-us reminder.
            if (startParameter.goToTutorialSuccess)
            {
                Manager.Get<StateMachineManager>().SetState<TutorialSuccessState>();
            }
            else
            {
                // Display Rate us state if necessary
                if (Manager.Get<ModelManager>().timeBasedRateUs.HasToShowRateReminder((int)Manager.Get<TotalPlaytimeManager>().GetTotalPlaytime()))
                {
                    // The reminder check gets total playtime truncated to an int; if it says no,
                    // the player goes back to the garage.
                    Manager.Get<StateMachineManager>().SetState<RateUsState>();
                }
                else
                {
                    EndGameplay.GoBackToGarage();
                }
            }
        }

        private void OnRanking()
        {
            Manager.Get<SocialPlatformManager>().social.ShowRanking(GooglePlayConstants.instance.GetIDFor("leaderboard_motor_mechanic"));
        }
    }
}
