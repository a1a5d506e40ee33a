// Stands in for the platform game service (sign-in, achievements, leaderboards).
using System;
using System.Collections.Generic;

namespace GameServices
{
    /// <summary>
    /// Signs a local player in and keeps what it is sent; "show" prints it.
    /// </summary>
    public static class GameService
    {
        public static string player;
        public static List<string> achievements = new List<string>();
        public static Dictionary<string, int> scores = new Dictionary<string, int>();

        public static void SignIn()
        {
            player = "Local Player";
        }

        public static void ReportAchievement(string id)
        {
            if (!achievements.Contains(id))
                achievements.Add(id);
        }

        public static void ReportScore(string board, int score)
        {
            scores[board] = score;
        }

        public static void ShowAchievements()
        {
            Console.WriteLine("Achievements: " + string.Join(", ", achievements));
        }

        public static void ShowLeaderboard()
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, int> s in scores)
                lines.Add(s.Key + " " + player + " " + s.Value);
            Console.WriteLine("Leaderboard: " + string.Join(", ", lines));
        }
    }
}
