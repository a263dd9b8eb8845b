using Services;
using System;

namespace Common.Managers
{
    public interface ISocialPlatform
    {
        void SaveScore(string leaderboardId, int score);
        void ShowRanking(string leaderboardId);
    }

    public class SocialPlatformManager : Manager
    {
        private readonly ISocialPlatform platform = new GamesServicesPlatform();

        public ISocialPlatform social
        {
            get { return platform; }
        }

        /// <summary>
        /// Scores go to the games-services leaderboard; a ranking is printed to standard output.
        /// </summary>
        private class GamesServicesPlatform : ISocialPlatform
        {
            public void SaveScore(string leaderboardId, int score)
            {
                Leaderboards.Shared.SaveScore(leaderboardId, score);
            }

            public void ShowRanking(string leaderboardId)
            {
                Console.WriteLine("Leaderboard " + leaderboardId + ":");
                string ranking = Leaderboards.Shared.Ranking(leaderboardId);
                if (!string.IsNullOrEmpty(ranking))
                {
                    Console.WriteLine(ranking.TrimEnd('\n'));
                }
            }
        }
    }
}
