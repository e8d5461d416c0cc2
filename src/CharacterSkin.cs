/*
 * Holds the list of skins, tracks the current one and pushes the choice to the sibling
 * CharacterAnimation. Init must run first: it fetches CharacterAnimation and selects the skin id
 * stored in the profile. SelectSkin also reports achievement progress from the number of unlocked
 * skins, and it raises UpdateDescription so listeners such as the skins menu can redraw.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharacterSkin : MonoBehaviour
{
    [SerializeField]
    private List<Skin> skins;

    public System.Action<Skin> UpdateDescription;

    private CharacterAnimation characterAnimation;
    private Skin currentSkin;

    public List<Skin> GetSkins()
    {
        return skins;
    }

    public void Init()
    {
        characterAnimation = GetComponent<CharacterAnimation>();
        SelectSkin(ERProfileStorageManager.Instance.SelectedSkin);
    }

    public void StartGame()
    {
        // UpdateDescription is invoked without a null check here, so a listener must already be
        // attached.
        UpdateDescription(currentSkin);
        characterAnimation.SetSkin(currentSkin, false);
    }

    public void Show()
    {
        characterAnimation.SetTransparency(1f);
    }

    public void Hide()
    {
        characterAnimation.SetTransparency(0f);
    }

    public Skin SelectSkin(int selectedID)
    {
        var unlockCount = 0f;

        for (int i = 0; i < skins.Count; i++) {

            // Each unlocked skin adds 0.2, so five unlocked skins reach 100 after clamping; three
            // unlocked give 60.
            unlockCount += (skins[i].IsUnlock() ? 1f : 0f) / 5f;
        }
        var achievementProgress = Mathf.Clamp(unlockCount, 0f, 1f) * 100f;
        GaltaNo.GameServices.GameServices.ReportAchievementProgress("ACHIEVEMENT_ID_PLACEHOLDER", achievementProgress);

        // Skins are matched by their id field, not by list position.
        Skin selectedSkin = skins.Find(item => item.id == selectedID);
        if (selectedSkin != null)
        {
            // A locked skin is still drawn on the character, as a silhouette, but is neither
            // stored nor made current, so currentSkin stays the last unlocked one.
            if (selectedSkin.IsUnlock())
            {
                ERProfileStorageManager.Instance.SelectedSkin = selectedID;
                currentSkin = selectedSkin;
            }
            characterAnimation.SetSkin(selectedSkin);

            if (UpdateDescription != null)
            {
                UpdateDescription(currentSkin);
            }
            return selectedSkin;
        }
        else
        {
            // For an unknown id nothing changes and the first skin is returned.
            return skins[0];
        }
    }

    public Skin GetCurrentSkin()
    {
        return currentSkin;
    }

    public float skinUnlockedPercent
    {
        get
        {
            var counter = 0f;
            for (int i = 0; i < skins.Count; i++) {
                // Gives a 0 to 1 fraction over all skins, unlike the fixed divisor of 5 used for
                // the achievement.
                counter += (skins[i].IsUnlock()?1f:0f) / skins.Count;
            }
            return counter;
        }
    }
}
