using UnityEngine;

namespace Common.Managers
{
    /// <summary>
    /// Seconds played in all, over every run. Counted on unscaled time, so paused screens count
    /// too.
    /// </summary>
    public class TotalPlaytimeManager : Manager
    {
        private const string PREFS_KEY = "playtime.total";

        private float totalPlaytime;

        private void Awake()
        {
            totalPlaytime = PlayerPrefs.GetFloat(PREFS_KEY, 0f);
        }

        private void Update()
        {
            totalPlaytime += Time.unscaledDeltaTime;
            PlayerPrefs.SetFloat(PREFS_KEY, totalPlaytime);
        }

        public float GetTotalPlaytime()
        {
            return totalPlaytime;
        }
    }
}
