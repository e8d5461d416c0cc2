/*
 * Finish-screen offer that sells a Special egg for coins, 100 by default. UpdateCurrentState
 * compares the profile's coins with that price. With enough coins it shows state 1 and enables the
 * button; otherwise it shows state 0, disables the button and writes how many coins are still
 * missing. OnShow refreshes this state, and GetProbability picks probability[1] or probability[0]
 * by the same test. OnSelected rechecks the balance, then logs analytics, deducts the price,
 * grants the egg, refreshes the finish screen and hides the banner.
 */
using System.Collections.Generic;
using Game.Assets.Scripts.View;
using GaltaNo.Analytics;
using UnityEngine;
using UnityEngine.UI;

public class CharacterForCoinsBanner : FinishGameScreen.Banner
{
    [SerializeField]
    private EggShopController eggShopController = null;
    [SerializeField]
    private int costForSpecialEgg = 100;

    private Text value;

    protected override void OnInit()
    {
        // UpdateCurrentState writes the shortfall into this label, so it has to be found before
        // the banner is shown to a player short of coins.
        value = content[0].GetComponentInChildren<Text>();
    }

    protected override void OnShow()
    {
        base.OnShow();

        UpdateCurrentState();
    }

    public int GetSpecialEggCost()
    {
        return costForSpecialEgg;
    }

    public override void UpdateCurrentState()
    {
        state = IsEnoughMoney() ? 1 : 0;
        if (IsEnoughMoney())
        {
            button.interactable = true;
            ShowContent(state);
        }
        else
        {
            button.interactable = false;
            ShowContent(state);
            // Example: with 60 coins and the default price of 100, the label reads 40.
            value.text = (costForSpecialEgg - ERProfileStorageManager.Instance.Coins).ToString();
        }
    }

    public override float GetProbability()
    {
        if (IsEnoughMoney())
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
        // A tap with too few coins does nothing, so the deduction below can never take the balance
        // below zero.
        if (ERProfileStorageManager.Instance.Coins >= costForSpecialEgg)
        {
            Analytics.SendEvent("FinishOfferSelected", new Dictionary<string, object>()
        {
            {"gameID", LevelGenerator.gameID},
            {"offerID", GetType().ToString()},
            { "slotIndex", slotIndex}
        }, EnumPriority.High);
            Analytics.SendEvent("ChestCollected", new Dictionary<string, object>()
                {
                    {"gameID", LevelGenerator.gameID},
                    {"chestType", EggsTypes.Special.ToString()},
                    {"reason", GetType().ToString()},
                }, EnumPriority.Medium);
            ERProfileStorageManager.Instance.Coins -= costForSpecialEgg;
            eggShopController.GetEgg(EggsTypes.Special);
            UpdateFinishScreen.Invoke();
            Hide();
        }
    }

    private bool IsEnoughMoney()
    {
        return ERProfileStorageManager.Instance.Coins >= costForSpecialEgg;
    }
}
