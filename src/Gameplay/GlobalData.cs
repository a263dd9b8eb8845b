using System.Collections.Generic;
using Common.Managers;
using Mechanic;
using UnityEngine;

namespace Gameplay
{
    /// <summary>
    /// The session (current job, garage, car, repair scene) lives in memory; the progress (coins,
    /// jobs done, owned parts and tools) is kept in PlayerPrefs.
    /// </summary>
    public static class GlobalData
    {
        public static Job currentJob;
        public static List<Job> generatedJobs;
        public static int currentGarage;
        public static int currentCar;
        public static RepairCarScene repairCarScene;

        private const string COINS_KEY = "coins";
        private const string JOBS_DONE_KEY = "jobs.done";
        private const string PART_COUNT_KEY = "part.count.";

        /// <summary>
        /// Until the first change the player has the initial money of the pricing model.
        /// </summary>
        public static int coins
        {
            get
            {
                if (!PlayerPrefs.HasKey(COINS_KEY))
                {
                    return Manager.Get<ModelManager>().pricing.InitialMoney();
                }
                return PlayerPrefs.GetInt(COINS_KEY);
            }
            set { PlayerPrefs.SetInt(COINS_KEY, value); }
        }

        public static int jobsDone
        {
            get { return PlayerPrefs.GetInt(JOBS_DONE_KEY, 0); }
            set { PlayerPrefs.SetInt(JOBS_DONE_KEY, value); }
        }

        /// <summary>
        /// Owned count of a part, or of a tool by its toolName (owned when above zero), due
        /// deliveries included (Update saves them away before its AddPart calls back here).
        /// </summary>
        public static int PartCount(string name)
        {
            DeliveryData.Update();
            return PlayerPrefs.GetInt(PART_COUNT_KEY + name, 0);
        }

        public static void AddPart(string name, int count)
        {
            PlayerPrefs.SetInt(PART_COUNT_KEY + name, PartCount(name) + count);
        }

        /// <summary>
        /// Takes one out of stock; the count never goes below zero.
        /// </summary>
        public static void RemovePart(string name)
        {
            PlayerPrefs.SetInt(PART_COUNT_KEY + name, Mathf.Max(0, PartCount(name) - 1));
        }
    }
}
