/*
 * Persists player progress and settings under keys taken from enum member names. Each value is
 * exposed as a typed property that reads and writes through the inherited TemplatedGet and
 * TemplatedSet, using a matching UnityStorage getter and setter. The constructor sets the static
 * Instance and gives every key a starting value through AddDefaultValue, so it must run before any
 * code reads Instance. The Coins setter also keeps a lifetime total of coins gained and reports
 * achievement progress from it. scoreLast and scoreAverage keep a running score sum and a session
 * count directly in PlayerPrefs.
 */
using Game.Assets.Scripts.Core.Storage.Managers;

public class ERProfileStorageManager : ProfileStorageManager
{
    /// <summary>
    /// Holds the most recently constructed manager and stays null until the constructor has run.
    /// </summary>
    public static ERProfileStorageManager Instance;

    /// <summary>
    /// Each member's name, through GetKey, is its storage key, so renaming a member leaves any
    /// value stored under the old name unread.
    /// </summary>
    public enum ERProfileStorageManagerKey
    {
        RateUs,
        BestScore,
        LaunchAppCount,
        ReplayRaceCount,

        NotificationRequest,

        specialEggProgressCount,
        specialEggProgressValue,
        specialEggProgressMaxValue,

        Coin,
        RepeatingCoinsTimeStamp,
        NotifiactionCoins,

        SelectedSkin,
        FreeGiftCounter,
        InterstitialTimer,

        ScoreAmount,
        SessionsGameplayCount,
    }

    public ERProfileStorageManager()
    {
        Instance = this;

        // Flags start as false, InterstitialTimer and RepeatingCoinsTimeStamp as an empty string,
        // the counters as 0, and ScoreAmount as a float 0.
        AddDefaultValue(GetKey(ERProfileStorageManagerKey.NotificationRequest), false);

        AddDefaultValue(GetKey(ERProfileStorageManagerKey.RateUs), false);
        AddDefaultValue(GetKey(ERProfileStorageManagerKey.NotifiactionCoins), 0);
        AddDefaultValue(GetKey(ERProfileStorageManagerKey.InterstitialTimer), string.Empty);
        AddDefaultValue(GetKey(ERProfileStorageManagerKey.RepeatingCoinsTimeStamp), string.Empty);
        AddDefaultValue(GetKey(ERProfileStorageManagerKey.Coin), 0);

        AddDefaultValue(GetKey(ERProfileStorageManagerKey.specialEggProgressCount), 0);
        AddDefaultValue(GetKey(ERProfileStorageManagerKey.specialEggProgressValue), 0);
        // The max value starts at 1, while the other two egg progress entries start at 0.
        AddDefaultValue(GetKey(ERProfileStorageManagerKey.specialEggProgressMaxValue), 1);

        AddDefaultValue(GetKey(ERProfileStorageManagerKey.BestScore), 0);
        AddDefaultValue(GetKey(ERProfileStorageManagerKey.LaunchAppCount), 0);
        AddDefaultValue(GetKey(ERProfileStorageManagerKey.ReplayRaceCount), 0);

        AddDefaultValue(GetKey(ERProfileStorageManagerKey.SelectedSkin), 0);
        AddDefaultValue(GetKey(ERProfileStorageManagerKey.FreeGiftCounter), 0);

        AddDefaultValue(GetKey(ERProfileStorageManagerKey.ScoreAmount), 0.0f);
        AddDefaultValue(GetKey(ERProfileStorageManagerKey.SessionsGameplayCount), 0);
    }

    /// <summary>
    /// Every property below pairs one enum key with a UnityStorage getter and setter of the same
    /// type as the default registered for that key in the constructor.
    /// </summary>
    public string InterstitialTimer
    {
        get { return TemplatedGet<string>(UnityStorage.GetString, GetKey(ERProfileStorageManagerKey.InterstitialTimer)); }
        set { TemplatedSet(UnityStorage.SetString, GetKey(ERProfileStorageManagerKey.InterstitialTimer), value); }
    }

    public int SelectedSkin
    {
        get { return TemplatedGet<int>(UnityStorage.GetInt, GetKey(ERProfileStorageManagerKey.SelectedSkin)); }
        set { TemplatedSet(UnityStorage.SetInt, GetKey(ERProfileStorageManagerKey.SelectedSkin), value); }
    }

    public bool NotificationRequest
    {
        get { return TemplatedGet<bool>(UnityStorage.GetBool, GetKey(ERProfileStorageManagerKey.NotificationRequest)); }
        set { TemplatedSet(UnityStorage.SetBool, GetKey(ERProfileStorageManagerKey.NotificationRequest), value); }
    }

    public bool RateUs
    {
        get { return TemplatedGet<bool>(UnityStorage.GetBool, GetKey(ERProfileStorageManagerKey.RateUs)); }
        set { TemplatedSet(UnityStorage.SetBool, GetKey(ERProfileStorageManagerKey.RateUs), value); }
    }

    public int FreeGiftCounter
    {
        get { return TemplatedGet<int>(UnityStorage.GetInt, GetKey(ERProfileStorageManagerKey.FreeGiftCounter)); }
        set { TemplatedSet(UnityStorage.SetInt, GetKey(ERProfileStorageManagerKey.FreeGiftCounter), value); }
    }

    public int NotifiactionCoins
    {
        get { return TemplatedGet<int>(UnityStorage.GetInt, GetKey(ERProfileStorageManagerKey.NotifiactionCoins)); }
        set { TemplatedSet(UnityStorage.SetInt, GetKey(ERProfileStorageManagerKey.NotifiactionCoins), value); }
    }

    public string RepeatingCoinsTimeStamp
    {
        get { return TemplatedGet<string>(UnityStorage.GetString, GetKey(ERProfileStorageManagerKey.RepeatingCoinsTimeStamp)); }
        set { TemplatedSet(UnityStorage.SetString, GetKey(ERProfileStorageManagerKey.RepeatingCoinsTimeStamp), value); }
    }

    public int Coins
    {
        get { return TemplatedGet<int>(UnityStorage.GetInt, GetKey(ERProfileStorageManagerKey.Coin)); }
        set
        {
            // The difference must be taken before the store below, because reading Coins
            // afterwards would return the new value and give zero.
            var gained = value - Coins;
            // Only increases count toward the lifetime total; spending coins leaves it unchanged.
            if (gained > 0)
            {
                // The lifetime total lives under its own PlayerPrefs key, outside the enum keys,
                // and is saved at once.
                var totalCoinsCollected = UnityEngine.PlayerPrefs.GetInt("coinsCollectedTotal", 0) + gained;
                UnityEngine.PlayerPrefs.SetInt("coinsCollectedTotal", totalCoinsCollected);
                UnityEngine.PlayerPrefs.Save();

                // Progress is the total as a percentage of 500, capped at 100: a total of 250
                // reports 50, and a total of 700 reports 100.
                GaltaNo.GameServices.GameServices.ReportAchievementProgress(
                    "ACHIEVEMENT_ID_COINS_COLLECTED",
                    UnityEngine.Mathf.Clamp(totalCoinsCollected / 500.0f, 0.0f, 1.0f) * 100
                );
            }

            TemplatedSet(UnityStorage.SetInt, GetKey(ERProfileStorageManagerKey.Coin), value);
        }
    }

    public int SpecialEggProgressCount
    {
        get { return TemplatedGet<int>(UnityStorage.GetInt, GetKey(ERProfileStorageManagerKey.specialEggProgressCount)); }
        set { TemplatedSet(UnityStorage.SetInt, GetKey(ERProfileStorageManagerKey.specialEggProgressCount), value); }
    }

    public int SpecialEggProgressValue
    {
        get { return TemplatedGet<int>(UnityStorage.GetInt, GetKey(ERProfileStorageManagerKey.specialEggProgressValue)); }
        set { TemplatedSet(UnityStorage.SetInt, GetKey(ERProfileStorageManagerKey.specialEggProgressValue), value); }
    }

    public int SpecialEggProgressMaxValue
    {
        get { return TemplatedGet<int>(UnityStorage.GetInt, GetKey(ERProfileStorageManagerKey.specialEggProgressMaxValue)); }
        set { TemplatedSet(UnityStorage.SetInt, GetKey(ERProfileStorageManagerKey.specialEggProgressMaxValue), value); }
    }

    public int BestScore
    {
        get { return TemplatedGet<int>(UnityStorage.GetInt, GetKey(ERProfileStorageManagerKey.BestScore)); }
        set { TemplatedSet(UnityStorage.SetInt, GetKey(ERProfileStorageManagerKey.BestScore), value); }
    }

    public int LaunchAppCount
    {
        get { return TemplatedGet<int>(UnityStorage.GetInt, GetKey(ERProfileStorageManagerKey.LaunchAppCount)); }
        set { TemplatedSet(UnityStorage.SetInt, GetKey(ERProfileStorageManagerKey.LaunchAppCount), value); }
    }

    public int ReplayRaceCount
    {
        get { return TemplatedGet<int>(UnityStorage.GetInt, GetKey(ERProfileStorageManagerKey.ReplayRaceCount)); }
        set { TemplatedSet(UnityStorage.SetInt, GetKey(ERProfileStorageManagerKey.ReplayRaceCount), value); }
    }

    /// <summary>
    /// The last score is held only in memory and starts at 0 with each new manager.
    /// </summary>
    float m_ScoreLast = 0.0f;
    public float scoreLast
    {
        get
        {
            return m_ScoreLast;
        }
        set
        {
            m_ScoreLast = value;
            // Each set adds the value to the stored score sum and adds one to the session count,
            // so setting it twice for one game counts two sessions; both are stored as floats
            // under the enum member names, the same strings GetKey returns.
            float scoreAmount = UnityEngine.PlayerPrefs.GetFloat(ERProfileStorageManagerKey.ScoreAmount.ToString(), 0);
            UnityEngine.PlayerPrefs.SetFloat(ERProfileStorageManagerKey.ScoreAmount.ToString(), scoreAmount + value);
            float sessionsGameplayCount = UnityEngine.PlayerPrefs.GetFloat(ERProfileStorageManagerKey.SessionsGameplayCount.ToString(), 0);
            UnityEngine.PlayerPrefs.SetFloat(ERProfileStorageManagerKey.SessionsGameplayCount.ToString(), sessionsGameplayCount + 1);
        }
    }

    public float scoreAverage
    {
        get
        {
            float scoreAmount = UnityEngine.PlayerPrefs.GetFloat(ERProfileStorageManagerKey.ScoreAmount.ToString(), 0);
            float sessionsGameplayCount = UnityEngine.PlayerPrefs.GetFloat(ERProfileStorageManagerKey.SessionsGameplayCount.ToString(), 0);
            // With no sessions recorded the average is 0 rather than a division by zero; after
            // scores of 10 and 20 it is 30 / 2 = 15.
            if (sessionsGameplayCount == 0)
                return 0;

            return scoreAmount / sessionsGameplayCount;
        }
    }

    /// <summary>
    /// Gameplay time is an in-memory value with no storage behind it.
    /// </summary>
    public float timeGameplay { get; set; }

    /// <summary>
    /// Turns an enum member into its name, so BestScore becomes the key BestScore.
    /// </summary>
    protected string GetKey(ERProfileStorageManagerKey managerKey)
    {
        return managerKey.ToString();
    }
}
