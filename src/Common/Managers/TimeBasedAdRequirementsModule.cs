using Common.Model;
using System.Collections.Generic;
using UnityEngine;

namespace Common.Managers
{
    /// <summary>
    /// An ad is due in a context once per interval of playtime: with an interval of 180 s, at
    /// 180 s, then 180 s after the last ad shown there.
    /// </summary>
    public class TimeBasedAdRequirementsModule : ModelModule
    {
        private readonly List<string> contextIds;

        public TimeBasedAdRequirementsModule(List<string> contextIds)
        {
            this.contextIds = contextIds;
        }

        private string keyInterval(string contextId)
        {
            return "ads.timebased." + contextId + ".interval";
        }

        private string keyLastShown(string contextId)
        {
            return "ads.timebased." + contextId + ".last";
        }

        public override void FillModelDescription(ModelDescription descriptions)
        {
            foreach (var contextId in contextIds)
            {
                descriptions.AddDescription(keyInterval(contextId), 180);
            }
        }

        public override void OnModelDownloaded()
        {
        }

        /// <summary>
        /// True when the context's ad is due; the answer counts as the ad shown, so the next one
        /// is due an interval later.
        /// </summary>
        public bool HasToShowAdForContext(string contextId, int totalPlaytimeSeconds)
        {
            if (!contextIds.Contains(contextId))
            {
                return false;
            }

            int interval = settings.GetInt(keyInterval(contextId));
            int lastShown = PlayerPrefs.GetInt(keyLastShown(contextId), 0);
            if (interval <= 0 || totalPlaytimeSeconds - lastShown < interval)
            {
                return false;
            }

            PlayerPrefs.SetInt(keyLastShown(contextId), totalPlaytimeSeconds);
            return true;
        }
    }
}
