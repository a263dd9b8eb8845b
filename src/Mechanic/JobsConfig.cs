/*
 * Holds the job data types and JobsConfig, which supplies customer texts and the current
 * difficulty cap. Success texts, failure texts and per-part-type descriptions come from
 * GetAllTranslationsWithKey, each with a function that maps an index to a key. Every list gets an
 * English fallback when empty. Each property getter rebuilds all three collections before
 * returning, so every read does a full rebuild and returns new lists. GetMaxDifficulty maps the
 * player's jobs-done progress onto an animation curve.
 */
using Common.Managers;
using Gameplay;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static Common.Misc.Misc;

namespace Mechanic
{
    public class Job
    {
        public Sprite customerPhoto;
        public int depthSummarized;
        public float difficulty;
        public float timeLimitInSeconds;

        public int reward;
        public string description;
        public GameObject car;
        public List<BrokenPart> brokenCarParts;

        public Part.PartType partGroupType;
        public CarColorVariation colorVariation;
        public float rarity;

        public bool locked;

        public float jobsStartTime;

        public bool analysisDone;
    }

    public class BrokenPart
    {
        public PartGroup partGroup;
        public string groupName;
        public int health;
    }

    public class JobsConfig : MonoBehaviour
    {
        /// <summary>
        /// Evaluated only on progress clamped to the 0 to 1 range.
        /// </summary>
        public AnimationCurve maxDifficultyPerJobsDoneCap;
        public Sprite[] customerPhotos;

        private Dictionary<Part.PartType, List<string>> _partTypeToJobDescription;
        private List<string> _jobSuccessTexts;
        private List<string> _jobFailureTexts;

        /// <summary>
        /// Reading this property rebuilds the success and failure lists too, not just this
        /// dictionary.
        /// </summary>
        public Dictionary<Part.PartType, List<string>> partTypeToJobDescription
        {
            get
            {
                ConstructTranslationsArrays();
                return _partTypeToJobDescription;
            }
        }

        public List<string> jobSuccessTexts
        {
            get
            {
                ConstructTranslationsArrays();
                return _jobSuccessTexts;
            }
        }

        public List<string> jobFailureTexts
        {
            get
            {
                ConstructTranslationsArrays();
                return _jobFailureTexts;
            }
        }

        string keyGoodJob(int i)
        {
            return "jobs.goodjob." + i;
        }

        string keyBadJob(int i)
        {
            return "jobs.badjob." + i;
        }

        /// <summary>
        /// The lambda captures partType, so each type gets its own key function; for Engine, index
        /// 2 gives "jobs.description.engine.2".
        /// </summary>
        private Func<int, string> GetKeyFunctionForPartType(Part.PartType partType)
        {
            return (i) => keyDescription(i, partType);
        }

        string keyDescription(int i, Part.PartType partType)
        {
            return "jobs.description." + partType.ToString().ToLower() + "." + i;
        }

        public float GetMaxDifficulty()
        {
            var maxJobsDoneCap = Manager.Get<ModelManager>().jobsBalance.MaxJobsDoneCap();
            var jobsDone = GlobalData.jobsDone;
            // Multiplying by 1.0f forces float division. For example, 15 jobs done with a cap of
            // 30 gives 0.5.
            var progressNormalized = jobsDone / (1.0f * maxJobsDoneCap);
            // Clamping means any count past the cap uses the curve's value at 1.
            progressNormalized = Mathf.Clamp(progressNormalized, 0.0f, 1.0f);
            return maxDifficultyPerJobsDoneCap.Evaluate(progressNormalized);
        }

        void Awake()
        {
            ConstructTranslationsArrays();          
        }

        void ConstructTranslationsArrays()
        {
            // The fields are replaced, not appended to, so lists handed out earlier are left
            // unchanged.
            _jobSuccessTexts = GetAllTranslationsWithKey(keyGoodJob);

            // The fallback guarantees at least one success text.
            if (_jobSuccessTexts.Count == 0)
            {
                _jobSuccessTexts.Add("My car works again!");
            }

            _jobFailureTexts = GetAllTranslationsWithKey(keyBadJob);

            if (_jobFailureTexts.Count == 0)
            {
                _jobFailureTexts.Add("My car is still broken");
            }

            // Every PartType value gets an entry, so lookups by any defined type find a list.
            _partTypeToJobDescription = new Dictionary<Part.PartType, List<string>>();
            foreach (Part.PartType partType in Enum.GetValues(typeof(Part.PartType)))
            {
                _partTypeToJobDescription[partType] = GetAllTranslationsWithKey(GetKeyFunctionForPartType(partType));

                if (_partTypeToJobDescription[partType].Count() == 0)
                {
                    _partTypeToJobDescription[partType].Add(GetDefaultTextForPart(partType));
                }
            }
        }

        string GetDefaultTextForPart(Part.PartType partType)
        {
            string text = string.Empty;
            switch (partType)
            {
                // Body shares the default branch, so Body and any type not listed get the generic
                // servicing text.
                case Part.PartType.Body:
                default:
                    text = "My car needs servicing";
                    break;
                case Part.PartType.Engine:
                    text = "My engine doesn't work!";
                    break;
                case Part.PartType.ExhaustSystem:
                    text = "My car makes a lot of noise, maybe my muffler has broken";
                    break;
                case Part.PartType.WheelFL:
                    text = "I hear strange noise from my front left wheel";
                    break;
                case Part.PartType.WheelFR:
                    text = "My front right wheel makes a knocking noise";
                    break;
                case Part.PartType.WheelRL:
                    text = "I think the rear left wheel brakes are broken";
                    break;
                case Part.PartType.WheelRR:
                    text = "There is a brake fluid leak somewhere in my rear right wheel";
                    break;
                case Part.PartType.SteeringWheel:
                    text = "There's some rattling in the front wheel when I'm driving. Will you take a look?";
                    break;
                case Part.PartType.Rear:
                    text = "I can hear some strange noises coming out from my rear wheel.";
                    break;
            }

            return text;
        }
    }

    /// <summary>
    /// A serializable pairing of a part type with a translation key and fallback text, editable in
    /// the inspector.
    /// </summary>
    [Serializable]
    public class JobDetails
    {
        public Part.PartType partType;
        public string descriptionTranslationKey;

        public string defaultText;
    }
}
