/*
 * Shares text with a link built from a share type, which is either the best score or a given name.
 * Each share also logs an analytics event and reports full progress on the share achievement.
 */
using UnityEngine;
using Game.Assets.Scripts.View;
using GaltaNo.Analytics;
using GaltaNo.GameServices;
using GaltaNo.Social;

public class ViewGetSocial : MonoBehaviour
{
    public void ShowHighScoreWindow()
    {
        // Reads the score through the static Instance, so the storage manager must already be
        // constructed.
        var bestScore = ERProfileStorageManager.Instance.BestScore;
        HandleButtonShare(
            string.Format("My best score is {0} in Raptor Race! So hard!", bestScore),
            "best"
        );
    }

    public void ShowWindowWithImage(string raptorName)
    {
        HandleButtonShare(
            string.Format("Meet {0} from Raptor Race! Free Game!", raptorName),
            raptorName
        );
    }

    private void HandleButtonShare(string text, string type)
    {
        Analytics.SendEvent("SocialShare", new System.Collections.Generic.Dictionary<string, object> { { "gameID", LevelGenerator.gameID } }, EnumPriority.High);

        var url = GetSharingUrl(type);
        Sharing.Share(text, url, string.Empty);

        GameServices.ReportAchievementProgress(
            "ACHIEVEMENT_ID_SHARE",
            100.0f
        );
    }

    public static string GetSharingUrl(string sharingType)
    {
        // Strips every character outside A-Z, a-z and 0-9 and then lowercases the rest, so "Big
        // Red 2!" becomes bigred2 in the link path.
        var rgx = new System.Text.RegularExpressions.Regex("[^a-zA-Z0-9]");
        sharingType = rgx.Replace(sharingType, string.Empty);

        return "http://share.example/g/ro/" + sharingType.ToLower();
    }
}
