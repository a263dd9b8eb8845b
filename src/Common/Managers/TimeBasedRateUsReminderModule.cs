using Common.Model;
using UnityEngine;

namespace Common.Managers
{
    /// <summary>
    /// The rate reminder is due after the first playtime (600 s by default), again an interval
    /// (1200 s) after the last time the player was asked, and never once the game is rated. The
    /// rate screen reports through OnAsked and OnRated.
    /// </summary>
    public class TimeBasedRateUsReminderModule : ModelModule
    {
        private const string keyFirst = "rateus.first";
        private const string keyInterval = "rateus.interval";
        private const string prefsLastAsked = "rateus.asked";
        private const string prefsRated = "rateus.rated";

        public override void FillModelDescription(ModelDescription descriptions)
        {
            descriptions.AddDescription(keyFirst, 600);
            descriptions.AddDescription(keyInterval, 1200);
        }

        public override void OnModelDownloaded()
        {
        }

        public bool HasToShowRateReminder(int totalPlaytimeSeconds)
        {
            if (PlayerPrefs.GetInt(prefsRated, 0) == 1)
            {
                return false;
            }

            int lastAsked = PlayerPrefs.GetInt(prefsLastAsked, -1);
            int due = lastAsked < 0 ? settings.GetInt(keyFirst) : lastAsked + settings.GetInt(keyInterval);
            return totalPlaytimeSeconds >= due;
        }

        public void OnAsked(int totalPlaytimeSeconds)
        {
            PlayerPrefs.SetInt(prefsLastAsked, totalPlaytimeSeconds);
        }

        public void OnRated()
        {
            PlayerPrefs.SetInt(prefsRated, 1);
        }
    }
}
