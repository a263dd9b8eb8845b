/*
 * Exposes a leaderboard interface whose one implementation forwards score saves and ranking
 * requests to the shared games-services Leaderboards object.
 */
using Services;

namespace Common.Managers
{
    public interface ISocialPlatform
    {
        void SaveScore(string leaderboardId, int score);
        void ShowRanking(string leaderboardId);
    }

    public class SocialPlatformManager : Manager
    {
        /// <summary>
        /// Created with the manager and never replaced, so every caller of social gets the same
        /// instance.
        /// </summary>
        private readonly ISocialPlatform platform = new GamesServicesPlatform();

        public ISocialPlatform social
        {
            get { return platform; }
        }

        /// <summary>
        /// Scores and the ranking go to the games-services leaderboard.
        /// </summary>
        private class GamesServicesPlatform : ISocialPlatform
        {
            public void SaveScore(string leaderboardId, int score)
            {
                // Passes the id and score through unchanged.
                Leaderboards.Shared.SaveScore(leaderboardId, score);
            }

            public void ShowRanking(string leaderboardId)
            {
                Leaderboards.Shared.ShowRanking(leaderboardId);
            }
        }
    }
}
