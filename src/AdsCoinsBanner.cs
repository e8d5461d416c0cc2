/*
 * Finish-screen offer that grants a random coin bonus after a rewarded video finishes. OnShow
 * always counts an ad request, but only when a video is available does it count a proposal, show
 * the banner and reset it to state 0 with the button enabled. OnSelected acts only in state 0: it
 * logs analytics and plays the video. The completion callback adds the coins, switches to state 1
 * content showing the amount, refreshes the finish screen and disables the button, so the reward
 * cannot be claimed twice.
 */
using System;
using System.Collections.Generic;
using Game.Assets.Scripts.View;
using GaltaNo.Analytics;
using UnityEngine;
using UnityEngine.UI;

public class AdsCoinsBanner : FinishGameScreen.Banner
{
    [SerializeField]
    private int maxBonusCoins = 99;
    [SerializeField]
    private int minBonusCoins = 75;
    [SerializeField]
    private Text value;

    public override float GetProbability()
    {
        return probability[0];
    }

    protected override void OnSelected()
    {
        // State 1 means the reward was already granted, so a repeat tap does nothing.
        if (state != 0)
        {
            return;
        }

        Analytics.SendEvent("FinishOfferSelected", new Dictionary<string, object>()
        {
            {"gameID", LevelGenerator.gameID},
            {"offerID", GetType().ToString()},
            { "slotIndex", slotIndex}
        }, EnumPriority.High);
        Analytics.SendEvent("AdsRequested", new Dictionary<string, object>()
        {
            {"gameID", LevelGenerator.gameID},
            {"bonusType", "coins"}
        }, EnumPriority.Medium);
        Action completed = () =>
        {
            // The integer overload of Random.Range excludes its upper bound, hence the +1; with
            // the defaults 75 and 99 the bonus is 75 to 99 inclusive.
            int addedCoins = UnityEngine.Random.Range(minBonusCoins, maxBonusCoins + 1);
            ERProfileStorageManager.Instance.Coins += addedCoins;
            state = 1;
            ShowContent(state);
            value.text = addedCoins.ToString();
            UpdateFinishScreen.Invoke();
            button.interactable = false;
        };
        Ads.ShowVideo("Main_Menu", new Dictionary<string, object>() { {"gameID", LevelGenerator.gameID} }, completed, null);
    }

    protected override void OnShow()
    {
        Ads.adsRequestedSuperSonic++;
        if (!Ads.IsVideoAvailable())
        {
            return;
        }
        
        Ads.adsProposedSuperSonic++;
        base.OnShow();
        state = 0;
        ShowContent(state);
        button.interactable = true;
    }
}
