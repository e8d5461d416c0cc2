/*
 * Runs the egg-opening screen. GetEgg resets the window for one egg type, and GetGoldenEgg first
 * stores a coin amount and then does the same. Tapping the crack button tapsCount times plays a
 * flash and chooses the reward. The reward is either coins, at a chance set by the egg type and
 * with a doubling offer for gold eggs, or an egg skin. Skins are drawn from lists of locked and
 * unlocked egg skins that Init builds once and that change as skins unlock. Close hides every
 * reward element, brings back the main menu UI and runs any queued close action, such as the
 * interstitial set up for simple eggs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Game.Assets.Scripts.View;
using GaltaNo.Sound;
using UnityEngine;
using UnityEngine.UI;

public class EggShopController : MonoBehaviour
{
    /// <summary>
    /// Used as the exclusive upper bound for the percentage rolls, so a roll is 0 to 99. It is also
    /// the coin threshold for eggs other than Simple and Special, which means those eggs always
    /// give coins.
    /// </summary>
    private const int GOLDEN_EGG_CHANCE = 100;

    [SerializeField] private Image getEggWindow;
    [SerializeField] private Button crashEggButton;
    [SerializeField] private RewardEgg rewardEgg;
    [SerializeField] private Button closeRewardPanel;
    [SerializeField] private Text characterName;
    [SerializeField] private Text goldValue;   
    [SerializeField] private Image flash;
    [SerializeField] private AnimationCurve curve;
    [SerializeField] private GameObject coins;
    [SerializeField] private Image raptorSkin;
    [SerializeField] private List<Skin> skins;
    [SerializeField] private AdsDubbleGift adsDubbleGift;
    [SerializeField] private ParticlesController coinsParticle;
    [SerializeField] private Button playButton;
    [SerializeField] private CharacterForCoinsBanner buyEgg;
    [SerializeField] private Button shareButton;
    [SerializeField] private Image shareImage;
    [SerializeField] private Sprite androidShareIcon;

    [SerializeField] private int minGoldenCoins = 50;
    [SerializeField] private int maxGoldenCoins = 99;

    [SerializeField] private int goldChanceForSpecialEggs = 30;
    [SerializeField] private int goldChanceForSimpleEggs = 95;
    [SerializeField] private int chanceGetDoubleRaptor = 25;

    [SerializeField] private int tapsCount = 3;
    [SerializeField] private int minCoins = 3;
    [SerializeField] private int maxCoins = 30;
    [SerializeField] private float flashTime = 1.5f;

    public Action UpdateFinishScreen;

    private Action closeWindow;

    private int crashTapCount;

    private EggsTypes currentEggType;
    private int goldenEggCoinsAmount;

    private CharacterSkin skin;
    private Coroutine characterIdleAnimation;
    private Action<bool> SetVisibleMainMenuUI;

    private ViewGetSocial getSocial;

    private List<int> unlockedCharacters = new List<int>();
    private List<int> lockedCharacters = new List<int>();

    public int GetGoldenCoins()
    {
        // The integer Range excludes maxGoldenCoins, so the defaults give 50 to 98.
        return UnityEngine.Random.Range(minGoldenCoins, maxGoldenCoins);
    }

    public void Init(Action playButtonDelegate, Action<bool> SetVisibleUI)
    {
        shareImage.sprite = androidShareIcon;

        getSocial = GameObject.FindObjectOfType<ViewGetSocial>();

        SetVisibleMainMenuUI = SetVisibleUI;

        // += copies the current value of UpdateFinishScreen. Handlers added to this field after
        // Init are not passed on to buyEgg.
        buyEgg.UpdateFinishScreen += UpdateFinishScreen;
        buyEgg.Init();
        buyEgg.GetComponent<Button>().onClick.AddListener(() =>
        {
            // Checks the balance on each tap of the buy banner and hides the banner once coins no
            // longer cover a special egg.
            if (ERProfileStorageManager.Instance.Coins < buyEgg.GetSpecialEggCost())
            {
                buyEgg.gameObject.SetActive(false);
            }
        });

        playButton.onClick.AddListener(() => 
        {
            playButtonDelegate(); 
            Close();
        }); 

        getEggWindow.enabled = false;

        skin = GameObject.FindObjectOfType<CharacterSkin>();
        // Replaces whatever list the inspector held with the scene's CharacterSkin list.
        // InitEggsCharacters reads that list on the next line.
        skins = skin.GetSkins();

        InitEggsCharacters();

        flash.color = new Color(0.0f, 0.0f, 0.0f, 0.0f);

        closeRewardPanel.gameObject.SetActive(false);
        closeRewardPanel.onClick.AddListener(() =>
        {
            Close(); 
        });

        crashEggButton.onClick.AddListener(() =>
        {
            // Crack receives the tap index before it is incremented. With tapsCount 3 it gets 0, 1
            // and 2, and the third tap starts the flash. The flash hides this button straight
            // away, which stops further taps.
            rewardEgg.Crack(crashTapCount);
            crashTapCount++;

            if (crashTapCount >= tapsCount)
            { 
                StartCoroutine(Flash());
            }
        });

        adsDubbleGift.Init(() =>
        { 
            StartCoroutine(DubbleGiftAnimation());
        });
    }

    /// <summary>
    /// Can be called whether or not an egg is showing. GetEgg calls it first to clear the previous
    /// reward.
    /// </summary>
    private void Close()
    {
        gameObject.SetActive(false);
        coins.gameObject.SetActive(false);
        raptorSkin.gameObject.SetActive(false);
        buyEgg.gameObject.SetActive(false);
        shareButton.gameObject.SetActive(false);
        skin.Show();
        SetVisibleMainMenuUI(true);
        getEggWindow.enabled = false;
        // The close action runs once and is then cleared, so a queued interstitial fires only for
        // the egg that queued it.
        if (closeWindow != null)
        {
            closeWindow();
            closeWindow = null;
        }
        if (characterIdleAnimation != null)
        {
            StopCoroutine(characterIdleAnimation);
        }
        coinsParticle.HideParticles();
        adsDubbleGift.Hide();

        playButton.gameObject.SetActive(false);
    }

    public void GetGoldenEgg(int coins)
    {
        goldenEggCoinsAmount = coins;

        GetEgg(EggsTypes.Gold);
    }

    public void GetEgg(EggsTypes eggType)
    {
        // Closing first also fires any close action left over from an earlier egg.
        Close();
        getEggWindow.enabled = true;

        SetVisibleMainMenuUI(false);

        skin.Hide();
        characterName.text = String.Empty;
        currentEggType = eggType;

        if (currentEggType == EggsTypes.Simple)
        {
            // Only simple eggs queue an interstitial. It is shown through the AdsFlow strategy
            // when the window later closes.
            closeWindow = () =>
            {
                Action flow = () =>
                {
                    Ads.ShowInterstitial(
                    new Dictionary<string, object>
                    {
                        { "gameID", LevelGenerator.gameID }
                    });
                };
                AdsFlow.GetStrategy().FlowInterstitial(flow, () => { });
            };
        }

        rewardEgg.Init(eggType);
        crashTapCount = 0;
        closeRewardPanel.gameObject.SetActive(false);
        gameObject.SetActive(true);
        crashEggButton.gameObject.SetActive(true);
        raptorSkin.gameObject.SetActive(false);
    }

    private IEnumerator Flash()
    {
        // The reward is decided before the flash animation starts. During the flash, the overlay's
        // raycastTarget blocks clicks while its alpha follows the curve over flashTime.
        SoundManager.PlaySound(SoundManagerConfig.GetSoundID(EnumSound.EggOpen));

        flash.raycastTarget = true;
        crashEggButton.gameObject.SetActive(false);
        ShowReward();

        float currentTime = 0;

        while (currentTime < flashTime)
        {
            flash.color = new Color(1f, 1f, 1f, curve.Evaluate(currentTime / flashTime));
            currentTime += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }

        flash.color = new Color(1f, 1f, 1f, 0f);
        flash.raycastTarget = false;

    }

    private void ShowReward()
    {
        // A roll below the threshold gives coins. A simple egg gives coins 95% of the time, a
        // special egg 30% of the time, and any other egg always.
        var chance = UnityEngine.Random.Range(0, GOLDEN_EGG_CHANCE);
        var index = currentEggType == EggsTypes.Simple ? goldChanceForSimpleEggs :
                    currentEggType == EggsTypes.Special ? goldChanceForSpecialEggs : GOLDEN_EGG_CHANCE;

        if (chance < index)
        {
            GaltaNo.Analytics.Analytics.SendEvent(
                "RewardClaimed",
                new Dictionary<string, object>
                {
                    { "gameID", LevelGenerator.gameID },
                    { "rewardType", "coins" }
                },
                GaltaNo.Analytics.EnumPriority.Medium);
                
            coins.gameObject.SetActive(true);
            // Gold eggs pay the amount stored by GetGoldenEgg. Other eggs pay minCoins up to
            // maxCoins minus one, which is 3 to 29 with the defaults.
            int value = currentEggType == EggsTypes.Gold ? goldenEggCoinsAmount : UnityEngine.Random.Range(minCoins, maxCoins);

            ERProfileStorageManager.Instance.Coins += value;
            UpdateCoinsText(value);
            coinsParticle.ShowParticles();
            if (currentEggType == EggsTypes.Gold)
            {
                adsDubbleGift.Show();
            }
        }
        else
        {
            // With no unlocked egg skins, the probability is set to chanceGetDoubleRaptor. That
            // value is not below itself, so a locked skin is picked unless none are left.
            // Otherwise a roll below 25 repeats an owned skin, and the other 75% unlock a new one.
            var raptorProbability = unlockedCharacters.Count == 0 ? chanceGetDoubleRaptor :
                                                    UnityEngine.Random.Range(0, GOLDEN_EGG_CHANCE);
            int skinIndex = 0;

            if (raptorProbability < chanceGetDoubleRaptor || lockedCharacters.Count == 0)
            {
                skinIndex = unlockedCharacters[UnityEngine.Random.Range(0, unlockedCharacters.Count)];
            }
            else
            {
                skinIndex = lockedCharacters[UnityEngine.Random.Range(0, lockedCharacters.Count)];
                // A newly won skin moves from the locked list to the unlocked list, so later eggs
                // can only repeat it.
                unlockedCharacters.Add(skinIndex);
                lockedCharacters.Remove(skinIndex);
            }

            GaltaNo.Analytics.Analytics.SendEvent(
                "RewardClaimed",
                new Dictionary<string, object>
                {
                    { "gameID", LevelGenerator.gameID },
                    { "rewardType", "skin" }
                },
                GaltaNo.Analytics.EnumPriority.Medium);

            // skinIndex holds a skin id but is also used as a position in skins. This lookup
            // therefore expects each egg skin's id to equal its index in the list.
            Skin.UnlockForEgg(skins[skinIndex]);

            raptorSkin.gameObject.SetActive(true);
            characterIdleAnimation = StartCoroutine(IdelAnimation(skins[skinIndex]));
            characterName.text = skins[skinIndex].name;
            skin.SelectSkin(skinIndex);
            playButton.gameObject.SetActive(true);
            // Offers another egg purchase only when the balance covers its cost.
            buyEgg.gameObject.SetActive(ERProfileStorageManager.Instance.Coins >= buyEgg.GetSpecialEggCost());
            shareButton.gameObject.SetActive(true);

            UpdateShareButtonListener(skins[skinIndex]);
        }

        closeRewardPanel.gameObject.SetActive(true);
    }

    private void InitEggsCharacters()
    {
        for (int i = 0; i < skins.Count; i++)
        {
            if (skins[i].skinType == Skins.EggSkin)
            {
                if (Skin.IsUnlock(skins[i].id))
                {
                    unlockedCharacters.Add(skins[i].id);
                }
                else
                {
                    lockedCharacters.Add(skins[i].id);
                }
            }
        }
    }

    private void UpdateShareButtonListener(Skin raptorSkin)
    {
        // Clearing the old listeners keeps the share button tied to the latest skin only.
        shareButton.onClick.RemoveAllListeners();
        shareButton.onClick.AddListener(() => 
        {
            getSocial.ShowWindowWithImage(raptorSkin.name);
        });
    }

    private void UpdateCoinsText(int value)
    {
        goldValue.text = value + " coins!";

        // Called on every text change, including each step of the doubling count, and without a
        // null check. UpdateFinishScreen must therefore be assigned.
        UpdateFinishScreen();
    }

    private IEnumerator DubbleGiftAnimation()
    {
        // Credits the golden amount a second time, then counts the label up by one per step from
        // that amount to double it. For example, 60 becomes 120 after 60 steps of at least 0.01
        // seconds each.
        ERProfileStorageManager.Instance.Coins += goldenEggCoinsAmount;

        int currentCoins = goldenEggCoinsAmount;
        int maxCoins = currentCoins * 2;

        while (currentCoins < maxCoins)
        {
            currentCoins++;
            UpdateCoinsText(currentCoins);
            yield return new WaitForSeconds(0.01f);
        }

        // The close button is turned back on only after the count finishes.
        closeRewardPanel.gameObject.SetActive(true);
    }

    private IEnumerator IdelAnimation(Skin skin)
    {
        raptorSkin.sprite = skin.idle1;

        int count = 0;

        // Cycles idle1, idle2 and idle3 every 0.12 seconds without end. Close stops it through the
        // stored coroutine.
        while (true)
        {
            switch (count)
            {
                case 0:
                    raptorSkin.sprite = skin.idle1;
                    count = 1;
                    break;
                case 1:
                    raptorSkin.sprite = skin.idle2;
                    count = 2;
                    break;
                case 2:
                    raptorSkin.sprite = skin.idle3;
                    count = 0;
                    break;
            }

            yield return new WaitForSeconds(0.12f);
        }
    }
}
