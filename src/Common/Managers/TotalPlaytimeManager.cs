using UnityEngine;

namespace Common.Managers
{
    /// <summary>
    /// Seconds played in all, over every run. Counted on unscaled time, so paused screens count
    /// too.
    /// </summary>
    public class TotalPlaytimeManager : Manager
    {
        private const string prefsKey = "playtime.total";

        private float totalPlaytime;

        private void Awake()
        {
            totalPlaytime = PlayerPrefs.GetFloat(prefsKey, 0f);
        }

        private void Update()
        {
            totalPlaytime += Time.unscaledDeltaTime;
            PlayerPrefs.SetFloat(prefsKey, totalPlaytime);
        }

        public float GetTotalPlaytime()
        {
            return totalPlaytime;
        }
    }
}
