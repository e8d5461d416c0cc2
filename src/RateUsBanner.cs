/*
 * Finish-screen offer asking the player to rate the game. OnShow shows the banner and logs a show
 * event only until the profile's RateUs flag is set, and GetProbability switches between
 * probability[0] and probability[1] on that flag. Selecting logs the result, sets the flag, opens
 * the store page, refreshes the finish screen and hides the banner, so OnShow will not show it
 * again.
 */
using System.Collections.Generic;
using Game.Assets.Scripts.View;
using GaltaNo.Analytics;
using UnityEngine;
using UnityEngine.UI;

public class RateUsBanner : FinishGameScreen.Banner
{
    protected override void OnShow()
    {
        if (ERProfileStorageManager.Instance.RateUs)
        {
            return;
        }
        base.OnShow();
        Analytics.SendEvent("RateUsShow", new Dictionary<string, object>() { { "gameID", LevelGenerator.gameID } }, EnumPriority.Medium);
    }

    public override float GetProbability()
    {
        if (ERProfileStorageManager.Instance.RateUs)
        {
            return probability[1];
        }
        else
        {
            return probability[0];
        }
    }

    protected override void OnSelected()
    {
        Analytics.SendEvent("FinishOfferSelected", new Dictionary<string, object>()
        {
            {"gameID", LevelGenerator.gameID},
            {"offerID", GetType().ToString()},
            { "slotIndex", slotIndex}
        }, EnumPriority.High);
        Analytics.SendEvent("RateUsHide", new Dictionary<string, object>() { { "gameID", LevelGenerator.gameID }, { "result", true } }, EnumPriority.Medium);
        // The flag is set before the store page opens, so the player counts as having rated
        // whatever they do there.
        ERProfileStorageManager.Instance.RateUs = true;
        Debug.Log("RateUs");
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.galtano.ro");
        UpdateFinishScreen.Invoke();
        Hide();
    }
}
