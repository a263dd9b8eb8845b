// Stand-in for the games-services leaderboard: keeps submitted scores per board in memory and shows the ranking as text.
using System.Collections.Generic;
using System.Text;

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

        public string Ranking(string boardId)
        {
            List<int> scores;
            if (!boards.TryGetValue(boardId, out scores) || scores.Count == 0)
                return "no scores";
            List<int> sorted = new List<int>(scores);
            sorted.Sort((a, b) => b.CompareTo(a));
            StringBuilder text = new StringBuilder();
            for (int n = 0; n < sorted.Count; n++)
            {
                if (n > 0)
                    text.Append('\n');
                text.Append(n + 1).Append(". ").Append(sorted[n]);
            }
            return text.ToString();
        }

        public static void Reset()
        {
            Shared.boards.Clear();
        }
    }
}
