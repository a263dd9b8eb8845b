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
        private const string KEY_FIRST = "rateus.first";
        private const string KEY_INTERVAL = "rateus.interval";
        private const string PREFS_LAST_ASKED = "rateus.asked";
        private const string PREFS_RATED = "rateus.rated";

        public override void FillModelDescription(ModelDescription descriptions)
        {
            descriptions.AddDescription(KEY_FIRST, 600);
            descriptions.AddDescription(KEY_INTERVAL, 1200);
        }

        public override void OnModelDownloaded()
        {
        }

        public bool HasToShowRateReminder(int totalPlaytimeSeconds)
        {
            if (PlayerPrefs.GetInt(PREFS_RATED, 0) == 1)
            {
                return false;
            }

            int lastAsked = PlayerPrefs.GetInt(PREFS_LAST_ASKED, -1);
            int due = lastAsked < 0 ? settings.GetInt(KEY_FIRST) : lastAsked + settings.GetInt(KEY_INTERVAL);
            return totalPlaytimeSeconds >= due;
        }

        public void OnAsked(int totalPlaytimeSeconds)
        {
            PlayerPrefs.SetInt(PREFS_LAST_ASKED, totalPlaytimeSeconds);
        }

        public void OnRated()
        {
            PlayerPrefs.SetInt(PREFS_RATED, 1);
        }
    }
}
