using System;

namespace Gameplay
{
    public enum LevelEvents
    {
        END = 1
    }

    /// <summary>
    /// Tells listeners about level loading; END is raised once a loaded level is ready.
    /// </summary>
    public static class LevelLoader
    {
        public static event Action<LevelEvents> LevelEvent;

        public static void Raise(LevelEvents levelEvent)
        {
            var handler = LevelEvent;
            if (handler != null)
            {
                handler(levelEvent);
            }
        }
    }
}
