/*
 * Wraps a button that plays a video and, once the video's completion callback runs, hides the
 * button and calls the action given to Init.
 */
using System;
using System.Collections.Generic;
using Game.Assets.Scripts.View;
using UnityEngine;
using UnityEngine.UI;

public class AdsDubbleGift : MonoBehaviour
{
    [SerializeField] private Button button;

    public void Init(Action onDoubled)
    {
        button.onClick.AddListener(() =>
        {
            Ads.ShowVideo("Main_Menu", new Dictionary<string, object>() { { "gameID", LevelGenerator.gameID } }, () =>
            {
                Hide();
                onDoubled();
            }, null);
        });
        Hide();
    }

    public void Show()
    {
        // This count rises on every call, but the proposal count below rises only when the button
        // is actually shown.
        Ads.adsRequestedSuperSonic++;
        if (!Ads.IsVideoAvailable())
        {
            return;
        }

        Ads.adsProposedSuperSonic++;
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
