/*
 * Runs the skin picker UI: arrow buttons step through the skins, and the selected skin gets either
 * a description text or a collect button. Init subscribes to CharacterSkin.UpdateDescription, so
 * every selection made there redraws this menu. Collect buttons get fresh click handlers on each
 * redraw; a click unlocks the skin, redraws the menu and reselects the skin. The collect indicator
 * shows only while the arrows are visible and at least one skin is ready to collect.
 */
using GaltaNo.Analytics;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CharacterSkinsMenu : MonoBehaviour {

    [SerializeField]
    private CollectIndicator collectIndicator;

    [SerializeField]
    private Button leftArrow;

    [SerializeField]
    private Button rightArrow;

    [SerializeField]
    private Text skinDiscription;

    [SerializeField]
    private Button collectCounter;

    [SerializeField]
    private Button collectGetSocial;

    private int currentSkin;

    private CharacterSkin characterSkin;
    private ViewGetSocial getSocial;

    /// <summary>
    /// Last skin reported to analytics; starting at -1 lets the first unlocked selection be sent,
    /// and selecting the same skin again sends nothing.
    /// </summary>
    private int activeSkin = -1;
    /// <summary>
    /// Replaced in Init by the real skin count.
    /// </summary>
    private int maxSkins = 5;

    public void Init()
    {
        collectIndicator.Init();
        getSocial = FindObjectOfType<ViewGetSocial>();
        characterSkin = FindObjectOfType<CharacterSkin>();
        maxSkins = characterSkin.GetSkins().Count;
        characterSkin.UpdateDescription += UpdateDescription;
        // Draws the current skin once; Hide below then turns those controls off, so the menu stays
        // hidden until Show.
        UpdateDescription(characterSkin.GetCurrentSkin());

        leftArrow.onClick.AddListener(()=> ChangeSkin(false));
        rightArrow.onClick.AddListener(()=> ChangeSkin(true));

        Hide();
    }

    public void Show()
    {
        leftArrow.gameObject.SetActive(true);
        rightArrow.gameObject.SetActive(true);

        ActivateCollectIndicator();
    }

    // скрывать при старте
    public void Hide()
    {
        collectIndicator.HideIndicator();

        leftArrow.gameObject.SetActive(false);
        rightArrow.gameObject.SetActive(false);
        collectCounter.gameObject.SetActive(false);
        collectGetSocial.gameObject.SetActive(false);
        skinDiscription.gameObject.SetActive(false);
    }

    public void ChangeSkin(bool right)
    {
        if (right)
        {
            // Wraps around: with 5 skins, right from 4 goes to 0 and left from 0 goes to 4. The
            // resulting number is passed to SelectSkin, which matches it against skin ids.
            if (currentSkin + 1 == maxSkins)
            {
                currentSkin = 0;
            }
            else
            {
                currentSkin++;
            }
        }
        else
        {
            if (currentSkin - 1 == -1)
            {
                currentSkin = maxSkins - 1;
            }
            else
            {
                currentSkin--;
            }
        }


        // SelectSkin raises UpdateDescription itself, so an arrow click redraws the description
        // twice.
        UpdateDescription(characterSkin.SelectSkin(currentSkin));
    }

    public void UpdateDescription(Skin skin)
    {
        ActivateCollectIndicator();
        // Clearing old handlers first keeps redraws from stacking them, which would make one click
        // unlock and redraw several times.
        collectCounter.onClick.RemoveAllListeners();
        collectGetSocial.onClick.RemoveAllListeners();
        // Keeps the arrow position in step with the shown skin, so stepping continues from a skin
        // selected elsewhere.
        currentSkin = skin.id;

        if (skin.IsReadyForCollect())
        {
            if (skin.skinType == Skins.GetSocial)
            {
                collectGetSocial.gameObject.SetActive(true);
                collectGetSocial.onClick.AddListener(() => {
                    // Once unlocked the skin is no longer collectable, so the redraw shows its
                    // description, and SelectSkin then stores it as the current skin.
                    Skin.UnlockForShare(skin);
                    collectGetSocial.gameObject.SetActive(false);
                    UpdateDescription(skin);
                    characterSkin.SelectSkin(currentSkin);
                    skinDiscription.gameObject.SetActive(false);
                    getSocial.ShowWindowWithImage(skin.name);
                });
            }
            else
            {
                collectCounter.gameObject.SetActive(true);
                collectCounter.onClick.AddListener(() =>
                {
                    skin.UnlockForCounter(skin);
                    collectCounter.gameObject.SetActive(false);
                    UpdateDescription(skin);
                    characterSkin.SelectSkin(currentSkin);
                    skinDiscription.gameObject.SetActive(false);
                });
            }
        }
        else
        {
            collectCounter.gameObject.SetActive(false);
            collectGetSocial.gameObject.SetActive(false);
            skinDiscription.text = skin.GetDescription();
            skinDiscription.gameObject.SetActive(true);

            // Only unlocked skins are reported, and only when the selection changes.
            if (activeSkin != currentSkin && skin.IsUnlock()) {
                activeSkin = currentSkin;
                                        Analytics.SendEvent(
                    "SkinSelect", new Dictionary<string, object> {
                    { "gameID", Game.Assets.Scripts.View.LevelGenerator.gameID },
                    { "skinID", skin.name }
                });
            }
        }

    }

    private bool IsThereCollectebleSkin()
    {
        var skins = characterSkin.GetSkins();
        for (int i = 0; i < skins.Count; i++)
        {
            if (skins[i].IsReadyForCollect())
            {
                return true;
            }
        }
        return false;
    }

    private void ActivateCollectIndicator()
    {
        // The left arrow being active serves as the sign that the menu is open.
        if (IsThereCollectebleSkin() && leftArrow.gameObject.activeSelf)
        {
            collectIndicator.ShowIndicator();
        }
        else
        {
            collectIndicator.HideIndicator();
        }
    }

}
