// Stand-in for the games-services leaderboard: keeps submitted scores per board in memory and prints the ranking.
using System;
using System.Collections.Generic;

namespace Services
{
    public class Leaderboards
    {
        public static Leaderboards Shared { get; } = new Leaderboards();

        private readonly Dictionary<string, List<int>> boards = new Dictionary<string, List<int>>();

        public void SaveScore(string boardId, int score)
        {
            List<int> scores;
            if (!boards.TryGetValue(boardId, out scores))
                boards[boardId] = scores = new List<int>();
            scores.Add(score);
        }

        public void ShowRanking(string boardId)
        {
            Console.WriteLine("Leaderboard " + boardId + ":");
            List<int> scores;
            if (!boards.TryGetValue(boardId, out scores))
            {
                Console.WriteLine("no scores");
                return;
            }
            List<int> sorted = new List<int>(scores);
            sorted.Sort((a, b) => b.CompareTo(a));
            for (int n = 0; n < sorted.Count; n++)
                Console.WriteLine((n + 1) + ". " + sorted[n]);
        }

        public static void Reset()
        {
            Shared.boards.Clear();
        }
    }
}
