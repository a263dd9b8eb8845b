/*
 * Fills the job list with one JobItem row per job, cloned from jobItemPrefab under jobItemParent;
 * ClearList empties it again.
 */
using Common.Managers.States.UI;
using Mechanic;
using System;
using UnityEngine;

namespace States
{
    /// <summary>
    /// Builds the job rows. onJobClick must be set before a row is clicked.
    /// </summary>
    public class ChooseJobStateConnector : UIConnector
    {
        public JobItem jobItemPrefab;
        public GameObject jobItemParent;

        public Action<Job> onJobClick;

        public void AddJob(Job job, string rarityText, bool locked)
        {
            // Passing false keeps the prefab's local position, rotation and scale under the new
            // parent instead of its world placement.
            GameObject itemGo = Instantiate(jobItemPrefab.gameObject, jobItemParent.transform, false);
            JobItem item = itemGo.GetComponent<JobItem>();

            item.customerPhoto.sprite = job.customerPhoto;
            item.customerPhoto.preserveAspect = true;
            item.reward.text = job.reward.ToString();
            item.timeLimit.text = Misc.TimeToString(job.timeLimitInSeconds);
            item.rarity.text = rarityText;
            // Locking only toggles the lock icon; the button below is wired either way.
            item.SetLocked(locked);

            // Each row's lambda captures its own job and reads onJobClick only when clicked.
            item.button.onClick.AddListener(() => onJobClick(job));
        }

        public void ClearList()
        {
            // DestroyImmediate, so that childCount drops at once.
            while (jobItemParent.transform.childCount > 0)
            {
                DestroyImmediate(jobItemParent.transform.GetChild(0).gameObject);
            }
        }
    }
}
