/*
 * Finish-screen offer that gives a Special egg for watching a rewarded video. OnShow counts every
 * request, but counts a proposal and shows the banner only when a video is available. OnSelected
 * logs the selection and the ad request, then plays the video. The completion callback logs the
 * chest, hands out the egg through the egg shop controller, refreshes the finish screen and hides
 * the banner. Unlike the coins offer it keeps no state, so each selection requests a new video.
 */
using System.Collections.Generic;
using Game.Assets.Scripts.View;
using GaltaNo.Analytics;
using UnityEngine;

public class AdsEggBanner : FinishGameScreen.Banner
{
    [SerializeField]
    private EggShopController eggShopController = null;

    protected override void OnHide()
    {
        base.OnHide();
    }

    public override float GetProbability()
    {
        return probability[0];
    }

    protected override void OnSelected()
    {
        Analytics.SendEvent("FinishOfferSelected", new Dictionary<string, object>()
        {
            {"gameID", LevelGenerator.gameID},
            {"offerID", GetType().ToString()},
            { "slotIndex", slotIndex}
        }, EnumPriority.High);
        Analytics.SendEvent("AdsRequested", new Dictionary<string, object>()
        {
            {"gameID", LevelGenerator.gameID},
            {"bonusType", "egg"}
        }, EnumPriority.Medium);
        Ads.ShowVideo("Main_Menu", new Dictionary<string, object>() { {"gameID", LevelGenerator.gameID} }, () =>
        {
            Analytics.SendEvent("ChestCollected", new Dictionary<string, object>()
                {
                    {"gameID", LevelGenerator.gameID},
                    {"chestType", EggsTypes.Special.ToString()},
                    {"reason", GetType().ToString()},
                }, EnumPriority.Medium);
            eggShopController.GetEgg(EggsTypes.Special);
            UpdateFinishScreen.Invoke();
            Hide();
        }, null);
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
    }
}
