/*
 * Describes one skin: its sprites, its unlock rule and its unlock state, which is kept in
 * PlayerPrefs as a key "Skin_" + id whose presence means unlocked. Free skins unlock themselves
 * the first time IsUnlock is called on them. bestScore and PlaysAmount skins become collectable
 * once the profile's best score or replay count reaches the threshold, and GetSocial skins are
 * collectable while locked. Each unlock method writes the key, saves PlayerPrefs and sends a
 * SkinUnlock analytics event with its reason.
 */
using GaltaNo.Analytics;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Skin
{

    private const string SKIN_KEY = "Skin_";

    [SerializeField]
    public string name;

    [SerializeField]
    public Skins skinType;

    [SerializeField]
    public int id;

    [SerializeField]
    public Sprite idle1;

    [SerializeField]
    public Sprite idle2;

    [SerializeField]
    public Sprite idle3;

    [SerializeField]
    public Sprite bodyFlyUp;

    [SerializeField]
    public Sprite bodyFlyDown;

    [SerializeField]
    public Sprite bodyDeath;

    [SerializeField]
    public Sprite bodyDeath2;

    [SerializeField]
    public Sprite brokenBike;

    [SerializeField]
    private int scores;

    [SerializeField]
    private int races;

    public bool IsUnlock()
    {
        if (skinType == Skins.Free)
        {
            // Writing on every check means a Free skin counts as unlocked as soon as anything
            // asks.
            PlayerPrefs.SetInt(SKIN_KEY + id, 1);
        }

        // Only the key's presence matters, not its stored value.
        return PlayerPrefs.HasKey(SKIN_KEY + id);
    }

    /// <summary>
    /// Unlike the instance method, this applies no Free rule, so a Free skin never checked through
    /// an instance reads as locked.
    /// </summary>
    public static bool IsUnlock(int id)
    {
        return PlayerPrefs.HasKey(SKIN_KEY + id);
    }

    public bool IsReadyForCollect()
    {
        // Skins that are already unlocked are never collectable.
        if (!PlayerPrefs.HasKey(SKIN_KEY + id))
        {
            if ((skinType == Skins.bestScore && ERProfileStorageManager.Instance.BestScore >= scores) ||
                (skinType == Skins.PlaysAmount && ERProfileStorageManager.Instance.ReplayRaceCount >= races) ||
                (IsUnlock()==false && skinType == Skins.GetSocial))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Acts on the skin passed in, not on this instance.
    /// </summary>
    public void UnlockForCounter(Skin skin)
    {
        PlayerPrefs.SetInt(SKIN_KEY + skin.id, 1);
        PlayerPrefs.Save();
        Analytics.SendEvent(
            "SkinUnlock", new Dictionary<string, object> {
            { "gameID", Game.Assets.Scripts.View.LevelGenerator.gameID },
            { "skinID", skin.name },
            { "reason", "counter" }
        });
    }

    public static void UnlockForEgg(Skin skin)
    {
        PlayerPrefs.SetInt(SKIN_KEY + skin.id, 1);
        PlayerPrefs.Save();
        Analytics.SendEvent(
            "SkinUnlock", new Dictionary<string, object> {
            { "gameID", Game.Assets.Scripts.View.LevelGenerator.gameID },
            { "skinID", skin.name},
            { "reason", "egg" }
        });
    }

    public static void UnlockForShare(Skin skin)
    {
        PlayerPrefs.SetInt(SKIN_KEY + skin.id, 1);
        PlayerPrefs.Save();
        Analytics.SendEvent(
            "SkinUnlock", new Dictionary<string, object> {
            { "gameID", Game.Assets.Scripts.View.LevelGenerator.gameID },
            { "skinID", skin.name },
            { "reason", "share" }
        });
    }

    public string GetDescription()
    {
        // For Free skins this call also writes the unlock key, so they always get an empty
        // description.
        if (IsUnlock()){
            return string.Empty;
        }

        if (skinType == Skins.bestScore)
        {
            return "Score over " + scores;
        }

        if (skinType == Skins.EggSkin)
        {
            return "Open eggs to collect";
        }

        if (skinType == Skins.PlaysAmount)
        {
            // Example: races 10 and a replay count of 7 give "Ride 3 more times".
            return "Ride " + (races - ERProfileStorageManager.Instance.ReplayRaceCount) + " more times";
        }

        return string.Empty;
    }
}
