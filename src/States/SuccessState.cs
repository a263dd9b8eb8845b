/*
 * Handles a finished job when entered: it sets TimeScaleHelper.value to 0, adds the job's reward
 * to coins, counts the job, clears the generated jobs, and shows the customer photo with a random
 * success text. Accept moves on to ScoreState, passing the recorded end time and the tutorial
 * flag.
 */
using Common.Managers;
using Common.Managers.States;
using Common.Utils;
using Gameplay;
using GameUI;
using Mechanic;
using System;
using UnityEngine;

namespace States
{
    public class SuccessStateStartParameter : StartParameter
    {
        public bool goToTutorialSuccess;
    }

    public class SuccessState : BaseUIState<SuccessStateConnector>
    {
        SuccessStateStartParameter startParameter;

        private float endTime;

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
            // The as-cast gives null for other parameter types, and OnAccept reads
            // goToTutorialSuccess from this, so a SuccessStateStartParameter must be passed.
            startParameter = parameter as SuccessStateStartParameter;

            // This is read before TimeScaleHelper is changed; ScoreState subtracts the job's start
            // time from it to get the elapsed time.
            endTime = Time.time;
            TimeScaleHelper.value = 0;

            Job job = GlobalData.currentJob;

            GlobalData.coins += job.reward;
            GlobalData.jobsDone += 1;

            GlobalData.generatedJobs = null;

            connector.customerPhoto.sprite = job.customerPhoto;
            connector.customerPhoto.preserveAspect = true;

            connector.description.text = GameConfig.jobsConfig.jobSuccessTexts.Random();

            connector.onAcceptButton = OnAccept;
        }

        private void OnAccept()
        {
            // SetState replaces this screen with ScoreState instead of pushing on top of it.
            Manager.Get<StateMachineManager>().SetState<ScoreState>(new ScoreStateStartParameter { endTime = endTime, goToTutorialSuccess = startParameter.goToTutorialSuccess });
        }
    }
}
