using Common.Managers;
using Common.Managers.States;
using GameUI;
using Gameplay;
using Mechanic;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace States
{
    /// <summary>
    /// The jobs on offer. The list is generated once and kept in GlobalData until a job ends or
    /// the garage reloads.
    /// </summary>
    public class ChooseJobState : BaseUIState<ChooseJobStateConnector>
    {
        private const int JOBS_COUNT = 3;

        protected override TopBarController.TopBarMode topBarMode
        {
            get { return TopBarController.TopBarMode.BackAndCoins; }
        }

        public override void StartState(StartParameter parameter)
        {
            base.StartState(parameter);

            connector.onJobClick = OnJobClick;

            if (GlobalData.generatedJobs == null)
            {
                GlobalData.generatedJobs = GenerateJobs();
            }

            UpdateList();
        }

        /// <summary>
        /// A delivered tool may have unlocked a job while a pushed screen was open.
        /// </summary>
        public override void UnfreezeState()
        {
            base.UnfreezeState();
            UpdateList();
        }

        private static List<Job> GenerateJobs()
        {
            JobsGenerator.ResetTakenPhotos();
            var jobs = new List<Job>();

            // Before the first job is done the generator gives the tutorial job, and only that.
            if (GlobalData.jobsDone == 0)
            {
                jobs.Add(JobsGenerator.GenerateJob());
                return jobs;
            }

            for (int i = 0; i < JOBS_COUNT; i++)
            {
                jobs.Add(JobsGenerator.GenerateJob());
            }

            if (!GameConfig.upgradesConfig.AllToolsUnlocked())
            {
                jobs.Add(JobsGenerator.GenerateSpecialLockedJob());
            }

            return jobs;
        }

        private void UpdateList()
        {
            connector.ClearList();

            foreach (Job job in GlobalData.generatedJobs)
            {
                connector.AddJob(job, RarityText(job.rarity), IsLocked(job));
            }
        }

        /// <summary>
        /// A locked job stays locked only while one of its broken parts still needs a tool.
        /// </summary>
        private static bool IsLocked(Job job)
        {
            return job.locked && job.brokenCarParts.Any(bp => !GameConfig.upgradesConfig.IsPartUnlocked(bp.groupName));
        }

        private static string RarityText(float rarity)
        {
            var translations = Manager.Get<TranslationsManager>();
            if (rarity >= 0.75f)
            {
                return translations.GetText("jobs.rarity.epic", "epic");
            }
            if (rarity >= 0.4f)
            {
                return translations.GetText("jobs.rarity.rare", "rare");
            }
            return translations.GetText("jobs.rarity.common", "common");
        }

        private void OnJobClick(Job job)
        {
            if (IsLocked(job))
            {
                Manager.Get<StateMachineManager>().PushState<OrderToolState>(new OrderToolStateStartParameter
                {
                    tool = GameConfig.upgradesConfig.GetNextToUnlockTool()
                });
                return;
            }

            GlobalData.currentJob = job;
            Manager.Get<StateMachineManager>().PushState<JobDetailsState>(new JobDetailsStateStartParameter
            {
                onAccept = () => OnAccept(job)
            });
        }

        private void OnAccept(Job job)
        {
            // The index is taken before RepairCarScene swaps job.car for the spawned instance.
            GlobalData.currentCar = Array.IndexOf(GameConfig.instance.cars, job.car);
            job.jobsStartTime = Time.time;
            Manager.Get<StateMachineManager>().SetState<RepairCarOverviewState>();
        }
    }
}
