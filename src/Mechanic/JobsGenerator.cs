/*
 * Builds random repair jobs from the game configuration and the balance model. A job's difficulty
 * sets a summed dependency depth. That depth picks a part-type group and then part groups whose
 * dependency trees fit within it. The reward is the summed price of the broken parts plus an
 * amount scaled by difficulty with random deviation, and the time limit uses the same deviation
 * formula. The very first job is a fixed tutorial job; locked jobs aim at the next tool to unlock.
 * jobsBalance is a shared static that each public generator reloads and the private helpers read,
 * and takenPhotos persists until ResetTakenPhotos.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Managers;
using Common.Utils;
using Gameplay;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Mechanic
{
    public class JobsGenerator
    {
        /// <summary>
        /// Names of customer photos already handed out, kept across calls so that jobs get
        /// different faces.
        /// </summary>
        static HashSet<string> takenPhotos = new HashSet<string>();
        private static JobsBalanceModule jobsBalance;

        public static void ResetTakenPhotos()
        {
            takenPhotos = new HashSet<string>();
        }

        public static Mechanic.Job GenerateJob()
        {
            // Must load before TutorialJob runs, because that method reads jobsBalance without
            // loading it.
            jobsBalance = Manager.Get<ModelManager>().jobsBalance;

            if (GlobalData.jobsDone == 0)
            {
                return TutorialJob();
            }

            Job newJob = new Job();

            newJob.car = Misc.Random(GameConfig.instance.cars);
            newJob.customerPhoto = PickCustomerPhoto();
            newJob.colorVariation = Misc.Random(newJob.car.GetComponent<CarForAssembling>().colorVariations);

            // Uniform in [0, max difficulty of the tools owned so far].
            newJob.difficulty = Random.value * GameConfig.upgradesConfig.GetMaxDifficulty();

            // Maps difficulty to a depth budget. With difficulty 0.4 and multiplier 10, depth = 1
            // + (int)4 = 5, and it is never below 1.
            int depthSummarized = 1 + (int) (newJob.difficulty * jobsBalance.PartsDepthSummarizedMultiplier());
            var partGroup = FindDependencyGroup(depthSummarized);
            newJob.partGroupType = partGroup.groupType;
            newJob.brokenCarParts = GetPartsToBreak(depthSummarized, partGroup);
            newJob.depthSummarized = depthSummarized;

            newJob.reward = CalculateReward(newJob, newJob.difficulty);
            newJob.timeLimitInSeconds = LerpWithDeviation(jobsBalance.MinTime(), jobsBalance.MaxTime(), jobsBalance.PercentTimeDeviation(), newJob.difficulty);

            newJob.description = Misc.Random(GameConfig.jobsConfig.partTypeToJobDescription[partGroup.groupType]);
            newJob.locked = false;
            // Computed last, because it needs the final reward and the broken parts.
            newJob.rarity = CalculateRarity(newJob);
            
            return newJob;
        }
        
        public static Mechanic.Job GenerateSpecialLockedJob()
        {
            jobsBalance = Manager.Get<ModelManager>().jobsBalance;
            
            Job newJob = new Job();

            newJob.car = Misc.Random(GameConfig.instance.cars);
            newJob.customerPhoto = PickCustomerPhoto();
            newJob.colorVariation = Misc.Random(newJob.car.GetComponent<CarForAssembling>().colorVariations);

            // Sits just above the current maximum difficulty, so locked jobs are slightly harder
            // than any job that can be unlocked now.
            newJob.difficulty = GameConfig.upgradesConfig.GetMaxDifficulty() + 0.02f;

            int depthSummarized = 1 + (int) (newJob.difficulty * jobsBalance.PartsDepthSummarizedMultiplier());
            var partGroup = FindDependencyGroupForNextLockedTool(depthSummarized);

            newJob.partGroupType = partGroup.groupType;
            newJob.brokenCarParts = GetPartsToBreakForNextLockedTool(depthSummarized, partGroup);
            newJob.depthSummarized = depthSummarized;

            // Uses no random deviation, which keeps the reward predictable; rarity is fixed at 1
            // instead of being computed.
            newJob.reward = CalculateRewardForLockedJob(newJob, newJob.difficulty);
            newJob.timeLimitInSeconds = LerpWithDeviation(jobsBalance.MinTime(), jobsBalance.MaxTime(), jobsBalance.PercentTimeDeviation(), newJob.difficulty);

            newJob.description = Misc.Random(GameConfig.jobsConfig.partTypeToJobDescription[partGroup.groupType]);
            newJob.locked = true;
            newJob.rarity = 1;
            
            return newJob;
        }

        private static Sprite PickCustomerPhoto()
        {
            // Allows at most 100 retries. Once all photos are taken, the last random pick is
            // returned even though it repeats an earlier one.
            var deathCount = 100;
            var photo = Misc.Random(GameConfig.jobsConfig.customerPhotos);
            while (!takenPhotos.Add(photo.name) && deathCount > 0)
            {
                photo = Misc.Random(GameConfig.jobsConfig.customerPhotos);
                deathCount--;
            }
            return photo;
        }

        private static PartTypesGroup FindDependencyGroup(int depth)
        {
            List<PartTypesGroup> dependencyGroups = new List<PartTypesGroup>();
            // Only groups with at least one unlocked part group qualify, and their depth must be
            // strictly greater than the budget.
            dependencyGroups.AddRange(GameConfig.partsConfig.GetUnlockedPartGroups().Where(pg => pg.depthSummarized > depth));
           
            return Misc.Random(dependencyGroups);
        }
        
        private static PartTypesGroup FindDependencyGroupForNextLockedTool(int depth)
        {
            List<PartTypesGroup> dependencyGroups = new List<PartTypesGroup>();
            dependencyGroups.AddRange(GameConfig.partsConfig.GetNextToUnlockPartGroups().Where(pg => pg.depthSummarized > depth));
           
            return Misc.Random(dependencyGroups);
        }

        private static List<BrokenPart> GetPartsToBreak(int depthSummarized, PartTypesGroup partGroup)
        {
            Dictionary<string, PartGroup> takenParts = new Dictionary<string, PartGroup>();
            int summarizedTakenParts = 0;
            var deathCount = 100;
            // Candidates are limited to part groups that are unlocked for the tools the player
            // owns.
            List<PartGroup> parts = partGroup.parts.Where(p => GameConfig.upgradesConfig.IsPartUnlocked(p.GroupName)).ToList();
            // Fills the depth budget by random picks, with 100 attempts in total, whether or not
            // an attempt is accepted.
            while (summarizedTakenParts < depthSummarized && deathCount > 0)
            {
                PartGroup partGroupElement = null;
                // Drops part groups already taken, so no group is picked twice.
                parts = parts.Where(p => !takenParts.ContainsKey(p.GroupName)).ToList();
                if (parts.Count > 0)
                {
                    partGroupElement = Misc.Random(parts);
                }
                if (partGroupElement != null)
                {
                    int partDepth = CalculateDepth(GameConfig.partsConfig.partGroups, new List<PartGroup>() {partGroupElement});
                    // A pick is accepted only if its whole dependency tree still fits: partDepth +
                    // summed <= budget. With budget 5 and 3 already taken, a part of depth 2 fits
                    // but one of depth 3 is rejected and retried.
                    if (partDepth + summarizedTakenParts < depthSummarized + 1)
                    {
                        takenParts.Add(partGroupElement.GroupName, partGroupElement);
                        summarizedTakenParts = summarizedTakenParts + partDepth;
                    }
                }
                deathCount--;
            }

            // If no pick fit the budget, one part group is taken anyway, so every job has at least
            // one broken part.
            if (takenParts.Count == 0)
            {
                PartGroup partGroupElement = Misc.Random(parts);
                takenParts.Add(partGroupElement.GroupName, partGroupElement);
            }

            return CalculatePartsHealth(takenParts);
        }
        
        private static List<BrokenPart> GetPartsToBreakForNextLockedTool(int depthSummarized, PartTypesGroup partGroup)
        {
            Dictionary<string, PartGroup> takenParts = new Dictionary<string, PartGroup>();
            int summarizedTakenParts = 0;
            var deathCount = 100;
            bool nextPartGroupSet = false;
            // Candidates include part groups that the next tool would unlock, besides those
            // already unlocked.
            List<PartGroup> parts = partGroup.parts.Where(p => GameConfig.upgradesConfig.IsPartUnlocked(p.GroupName) || GameConfig.upgradesConfig.IsPartNextToBeUnlocked(p.GroupName)).ToList();
            while (summarizedTakenParts < depthSummarized && deathCount > 0)
            {
                PartGroup partGroupElement = null;
                // Until a next-to-unlock part group is accepted, picks come only from those
                // groups, which ties the job to the locked tool.
                if (!nextPartGroupSet)
                {
                    var partsToTakeFrom = parts.Where(p => GameConfig.upgradesConfig.IsPartNextToBeUnlocked(p.GroupName)).ToList();
                    partGroupElement = Misc.Random(partsToTakeFrom);
                }
                else
                {
                    // After that, the budget is filled from the remaining candidates, with the
                    // same fit rule and the same attempt limit.
                    parts = parts.Where(p => !takenParts.ContainsKey(p.GroupName)).ToList();
                    if (parts.Count > 0)
                    {
                        partGroupElement = Misc.Random(parts);
                    }
                }

                if (partGroupElement != null)
                {
                    int partDepth = CalculateDepth(GameConfig.partsConfig.partGroups, new List<PartGroup>() {partGroupElement});
                    if (partDepth + summarizedTakenParts < depthSummarized + 1)
                    {
                        takenParts.Add(partGroupElement.GroupName, partGroupElement);
                        summarizedTakenParts = summarizedTakenParts + partDepth;
                        if (GameConfig.upgradesConfig.IsPartNextToBeUnlocked(partGroupElement.GroupName))
                        {
                            nextPartGroupSet = true;
                        }
                    }
                }
                deathCount--;
            }
            return CalculatePartsHealth(takenParts);
        }

        private static List<BrokenPart> CalculatePartsHealth(Dictionary<string, PartGroup> takenParts)
        {
            List<BrokenPart> brokenCarParts = new List<BrokenPart>();
            foreach (var pgName in takenParts.Keys)
            {
                BrokenPart brokenPart = new BrokenPart();
                brokenPart.groupName = pgName;
                // Health is a random whole number from 0 up to the needs-fixing threshold.
                brokenPart.health = Mathf.RoundToInt(UnityEngine.Random.Range(0f, GameConfig.PART_NEEDS_FIXING_THRESHOLD));
                brokenPart.partGroup = takenParts[pgName];
                brokenCarParts.Add(brokenPart);
            }

            return brokenCarParts;
        }

        private static int CalculateReward(Job job, float difficulty)
        {
            return CalculateBaseReward(job.brokenCarParts) + LerpWithDeviation(jobsBalance.MinReward(), jobsBalance.MaxReward(), jobsBalance.PercentRewardDeviation(), difficulty);
        }

        private static int CalculateRewardForLockedJob(Job job, float difficulty)
        {
            return CalculateBaseReward(job.brokenCarParts) + LerpWithDeviation(jobsBalance.MinReward(), jobsBalance.MaxReward(), 0, difficulty);
        }

        private static int CalculateBaseReward(List<BrokenPart> brokenParts)
        {
            // Each broken part adds the price of the first active part in its group.
            return brokenParts.Sum(brokenPart => GetActivePart(brokenPart.partGroup).Price);
        }

        private static float CalculateRarity(Job job)
        {
            // Recreates the lowest and highest values the deviated reward could take for this
            // difficulty, so that the reward can be placed in that range.
            float min = Mathf.Lerp(jobsBalance.MinReward(), jobsBalance.MaxReward(), job.difficulty) * (1 - jobsBalance.PercentRewardDeviation() / 100f);
            float max = Mathf.Lerp(jobsBalance.MinReward(), jobsBalance.MaxReward(), job.difficulty) * (1 + jobsBalance.PercentRewardDeviation() / 100f);
            float range = max - min;
            // Strips off the part prices and the minimum, leaving how far the random deviation
            // went. With lerp 200 and 10% deviation, min 180, max 220 and range 40; a deviated
            // amount of 210 gives 30/40 = 0.75, which InQuad then eases.
            float rewardWithoutBase = job.reward- min - CalculateBaseReward(job.brokenCarParts);
            float blendInRange = rewardWithoutBase / range;
            return Easing.Ease(EaseType.InQuad, 0f, 1f, blendInRange );
        }

        private static Part GetActivePart(PartGroup partGroup)
        {
            // Picks the part whose GameObject is currently active, so the price follows the
            // variant that is shown.
            return partGroup.Parts.FirstOrDefault(p => { return p.gameobject.activeSelf; });
        }


        /// <summary>
        /// Counts every part group in the dependency tree below current, level by level: each call
        /// adds the size of the current level and recurses on all children of that level. For A,
        /// with B and C depending on A and D depending on B, the depth is 1 + 2 + 1 = 4.
        /// </summary>
        private static int CalculateDepth(PartTypesGroup[] partGroups, List<PartGroup> current, int sum = 0)
        {
            if (current == null || current.Count == 0)
            {
                return sum;
            }

            List<PartGroup> partsFound = new List<PartGroup>();
            for (int i = 0; i < current.Count; i++)
            {
                partsFound.AddRange(GetPartsThatAreChildrenOf(partGroups, current[i]));
            }

            return CalculateDepth(partGroups, partsFound, sum + current.Count);
        }

        private static List<PartGroup> GetPartsThatAreChildrenOf(PartTypesGroup[] partGroups, PartGroup current)
        {
            List<PartGroup> partsFound = new List<PartGroup>();
            for (int i = 0; i < partGroups.Length; i++)
            {
                for (int j = 0; j < partGroups[i].parts.Length; j++)
                {
                    // A child is any part group in any type group whose Dependency names the
                    // current group.
                    if (partGroups[i].parts[j].Dependency.Equals(current.GroupName))
                    {
                        partsFound.Add(partGroups[i].parts[j]);
                    }
                }
            }
            return partsFound;
        }


        private static PartGroup GetPartGroup(PartGroup[] group, string name)
        {
            for (int j = 0; j < group.Length; j++)
            {
                if (group[j].GroupName.Equals(name))
                {
                    return group[j];
                }
            }
            return null;
        }


        /// <summary>
        /// Interpolates from min to max by value, then scales by a random factor in [1 - p, 1 + p],
        /// where p = percentDeviation/100. With min 100, max 300, value 0.5 and 10%, a direction of
        /// 0.5 gives 200 × 1.05 = 210. The result is truncated to int.
        /// </summary>
        private static int LerpWithDeviation(float min, float max, float percentDeviation, float value)
        {
            var direction = Random.value - .5f;
            direction *= 2;
            float lerpedValue = Mathf.Lerp(min, max, value);
            float percentageDeviation = percentDeviation / 100;
            return (int) (lerpedValue * (1 + direction * percentageDeviation));
        }

        private static Job TutorialJob()
        {
            Job newJob = new Job();

            newJob.car = Misc.Random(GameConfig.instance.cars);
            // Bypasses PickCustomerPhoto, so the tutorial photo is not recorded in takenPhotos.
            newJob.customerPhoto = Misc.Random(GameConfig.jobsConfig.customerPhotos);
            newJob.colorVariation = Misc.Random(newJob.car.GetComponent<CarForAssembling>().colorVariations);

            float difficulty = 0f;
            newJob.difficulty = difficulty;

            int depthSummarized = 1;
            var partGroup = GameConfig.partsConfig.partGroups.First(pg => pg.groupType == Part.PartType.Body);
            newJob.partGroupType = Part.PartType.Body;
            var brokenPart = new BrokenPart();
            // Always breaks the first Body part group whose name contains "Seat", at depth 1, so
            // the first job is the same each time.
            brokenPart.partGroup = partGroup.parts.First(p => p.GroupName.Contains("Seat"));
            brokenPart.groupName = brokenPart.partGroup.GroupName;
            // Health is below the needs-replacing threshold here, unlike random jobs, which use
            // the needs-fixing threshold.
            brokenPart.health = (int) (Random.value * GameConfig.PART_NEEDS_REPLACING_THRESHOLD);
            newJob.brokenCarParts = new List<BrokenPart>() {brokenPart};

            newJob.depthSummarized = depthSummarized;

            newJob.reward = CalculateReward(newJob, difficulty);
            newJob.timeLimitInSeconds = LerpWithDeviation(jobsBalance.MinTime(), jobsBalance.MaxTime(), jobsBalance.PercentTimeDeviation(), difficulty);

            newJob.description = Misc.Random(GameConfig.jobsConfig.partTypeToJobDescription[partGroup.groupType]);

            return newJob;
        }
    }
}
