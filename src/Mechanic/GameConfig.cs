/*
 * A scene-level component that, on Awake, publishes itself and its child parts, jobs and upgrades
 * configs through static fields. It also copies two inspector flags into statics. Other components
 * read these statics directly, so they rely on this Awake having run before theirs.
 */
using GarageCamera;
using System;
using UnityEngine;

namespace Mechanic
{
    /// <summary>
    /// One entry per garage; the array length sets how many garage price keys PricingModule
    /// registers.
    /// </summary>
    [Serializable]
    public class GarageDetails
    {
        public Sprite sprite;
    }

    public class GameConfig : MonoBehaviour
    {
        public const float PART_NEEDS_FIXING_THRESHOLD = 80f;
        public const float PART_NEEDS_REPLACING_THRESHOLD = 50f;

        public static GameConfig instance;
        public static PartsConfig partsConfig;
        public static JobsConfig jobsConfig;
        public static UpgradesConfig upgradesConfig;
        
        public static bool allowDependencyInBodyGroup;
        public static bool allowHidingInBodyGroup;

        public GameObject testWorldPrefab;
        public GameObject[] cars;
        public GarageDetails[] garageDetails;

        public GameObject cameraPrefab;
        /// <summary>
        /// These inspector values reach other code only through the static copies made in Awake.
        /// </summary>
        public bool _allowDependencyInBodyGroup;
        public bool _allowHidinginBodyGroup;

        private void Awake()
        {
            instance = this;
            partsConfig = GetComponentInChildren<PartsConfig>();
            jobsConfig = GetComponentInChildren<JobsConfig>();
            upgradesConfig = GetComponentInChildren<UpgradesConfig>();
            allowDependencyInBodyGroup = _allowDependencyInBodyGroup;
            allowHidingInBodyGroup = _allowHidinginBodyGroup;
        }
    }
}
