// Stand-ins for the platform game services and the native share sheet (not their code): nothing leaves this
// machine; GameServices keeps the best progress per achievement, and each report and share is printed.
using System.Collections.Generic;
using UnityEngine;

namespace GaltaNo.GameServices
{
    public static class GameServices
    {
        public static readonly Dictionary<string, double> Achievements = new Dictionary<string, double>();

        public static void ReportAchievementProgress(string id, double progress)
        {
            if (!Achievements.TryGetValue(id, out var best) || progress > best)
            {
                Achievements[id] = progress;
            }
            Host.Print("GameServices: achievement " + id + " " + progress.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture) + "%");
        }

        public static void ReportScore(int score)
        {
            Host.Print("GameServices: score " + score);
        }
    }
}

namespace GaltaNo.Social
{
    public static class Sharing
    {
        public static void Share(string text, string url, string image)
        {
            Host.Print("Share: " + text + " " + url);
        }
    }
}
