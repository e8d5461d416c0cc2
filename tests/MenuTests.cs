using System;
using System.Linq;
using GaltaNo;
using GaltaNo.GameServices;
using GaltaNo.Sound;
using Game.Assets.Scripts.Core.Json;
using Game.Assets.Scripts.View;
using Game.Assets.Scripts.View.Shadows;
using Game.Assets.Scripts.View.ViewModels;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    // A part of the menu, found also while it is hidden.
    private static T Menu<T>() => GameObject.Find("MainMenuPanel").GetComponentInChildren<T>();

    /// <summary>
    /// Name of the sprite on the Image of the named active object; it throws when no such object is
    /// found.
    /// </summary>
    private static string SpriteOf(string name) => GameObject.Find(name).GetComponent<Image>().sprite.name;

    private static void Clicks(params string[] names)
    {
        foreach (var name in names)
        {
            Click(name);
        }
    }

    /// <summary>
    /// Reads one property of the only tracked event of that name; Single throws, failing the test,
    /// when there are none or several.
    /// </summary>
    private static string Sent(string name, string property) => Events(name).Single().Properties[property].ToString();

    /// <summary>
    /// Red channel of the raptor body's sprite colour: the skin tests expect 0 while a locked skin
    /// is previewed dark and 1 for a usable one.
    /// </summary>
    private static float BodyRed => Loco.View.transform.Find("Body/Loco").GetComponent<SpriteRenderer>().color.r;

    [Fact]
    public void SkinsMenuBrowsesShowsLockedSkinsDarkAndCollectsAndKeepsAReadyOne()
    {
        // One step right previews skin 1, which still needs its score, so the body goes dark and
        // nothing can be collected.
        Click("RightArrow");
        Assert.Equal(0f, BodyRed);
        Assert.Equal("Score over 15", Text("SkinDescription"));
        Assert.False(Shown("CollectSkinButton"));
        Click("LeftArrow");
        Assert.Equal(1f, BodyRed);
        // One step left of the starting skin reaches a skin that only eggs unlock.
        Click("LeftArrow");
        Assert.Equal("Open eggs to collect", Text("SkinDescription"));

        // With BestScore at 15, two steps right from that egg skin come back to skin 1, whose
        // score rule is now met, so Collect unlocks and selects it.
        Profile.BestScore = 15;
        Clicks("RightArrow", "RightArrow", "CollectSkinButton");

        Assert.False(Shown("CollectSkinButton"));
        Assert.Equal(1f, BodyRed);
        Assert.Equal(1, Profile.SelectedSkin);
        // The analytics event names the counter rule as the unlock reason.
        Assert.Equal("counter", Sent("SkinUnlock", "reason"));
        // Restart saves the profile on quit and loads it again, so the selected skin and the
        // raptor's skin must survive it.
        Restart();
        Assert.Equal(1, Profile.SelectedSkin);
        Assert.Equal("Speedy", Loco.skinID);
    }

    [Fact]
    public void SkinUnlockRulesFollowTheProfileCounters()
    {
        // One below the score rule, and three replays, which skin 2 answers with "2 more", so its
        // rule is five rides.
        Profile.BestScore = 14;
        Profile.ReplayRaceCount = 3;
        Click("RightArrow");
        Assert.Equal("Score over 15", Text("SkinDescription"));
        Click("RightArrow");
        Assert.Equal("Ride 2 more times", Text("SkinDescription"));
        Assert.False(Shown("CollectSkinButton"));
        // Skin 3 is won by sharing: the share button and the collect indicator show instead of a
        // Collect button.
        Click("RightArrow");
        Assert.True(Shown("ShareSkinButton"));
        Assert.True(Shown("SkinsCollectIndicator"));
        Click("RightArrow");
        Assert.Equal("Open eggs to collect", Text("SkinDescription"));
        Assert.False(Shown("ShareSkinButton"));

        // Both rules are now met; three steps from skin 4 land on skin 1 and a fourth on skin 2,
        // which Collect selects, so with skins 0 to 5 the arrows wrap after the last one.
        Profile.BestScore = 15;
        Profile.ReplayRaceCount = 5;
        Clicks("RightArrow", "RightArrow", "RightArrow");
        Assert.True(Shown("CollectSkinButton"));
        Click("RightArrow");
        Assert.True(Shown("CollectSkinButton"));
        Click("CollectSkinButton");
        Assert.Equal(2, Profile.SelectedSkin);
        // A collected skin shows no unlock description.
        Assert.False(Shown("SkinDescription"));
    }

    [Fact]
    public void EggShopCracksAnEggInThreeTapsAndRevealsCoins()
    {
        var shop = Menu<EggShopController>();
        RaptorScene.Set(shop, "goldChanceForSimpleEggs", 100);
        // Captured before the egg is shown so the crack and open sounds land in this output.
        var output = Capture();
        shop.GetEgg(EggsTypes.Simple);

        Assert.False(Shown("MenuContent"));
        Assert.Equal("Eggs/Simple", SpriteOf("Egg"));
        // Two taps only advance the crack sprite; the third opens the egg, and the two-second wait
        // lets the opening finish.
        Clicks("CrackEggButton", "CrackEggButton");
        Assert.Equal("Eggs/Crack2", SpriteOf("Crack"));
        Assert.False(Shown("RewardCoins"));
        Assert.Contains("Sound: EnumSound/EggCrack", output.ToString());
        Click("CrackEggButton");
        Wait(2f);

        Assert.False(Shown("CrackEggButton"));
        Assert.Contains("Sound: EnumSound/EggOpen", output.ToString());
        // A simple egg paid between 3 and 29 coins here, and the reward label is checked against
        // the profile's total.
        Assert.InRange(Profile.Coins, 3, 29);
        Assert.Equal(Profile.Coins + " coins!", Text("RewardCoinsValue"));
        Assert.Equal("coins", Sent("RewardClaimed", "rewardType"));
        // The reward plays particles seen through a camera of their own; closing the reward must
        // stop both.
        var particles = Find<ParticleSystem>();
        var camera = GameObject.Find("ParticlesCamera");
        Assert.True(particles.isPlaying && camera.activeSelf);

        Click("CloseRewardButton");
        Assert.False(Shown("EggShop"));
        Assert.False(particles.isPlaying || camera.activeSelf);
        Assert.True(Shown("MenuContent"));
        // Closing the reward ends with an interstitial ad.
        Assert.Contains("Ads: interstitial", output.ToString());
    }

    [Fact]
    public void GoldEggsDoubleGiftDoublesTheCoinsForAVideo()
    {
        // A golden egg with a set amount: its 60 coins are paid as soon as it opens.
        Menu<EggShopController>().GetGoldenEgg(60);
        Assert.Equal("Eggs/Gold", SpriteOf("Egg"));
        CrackEgg();
        Assert.Equal("60 coins!", Text("RewardCoinsValue"));
        Assert.Equal(60, Profile.Coins);

        // The video doubles the reward, 60 to 120, in both the label and the profile, and the
        // button goes away so it cannot be used twice.
        Click("DoubleGiftButton");
        Wait(2f);
        Assert.Equal("120 coins!", Text("RewardCoinsValue"));
        Assert.Equal(120, Profile.Coins);
        Assert.False(Shown("DoubleGiftButton"));
    }

    [Fact]
    public void ARaceThatFillsTheScorePanelEndsWithTheSimpleEggWhoseClosingShowsAnInterstitial()
    {
        // A veteran is offered the booster and takes it; after death the replay screen comes with
        // a simple egg already shown.
        Veteran();
        Clicks("StartButton", "BoosterButton");
        // Videos go off only after the booster is taken, so no continue offer comes between death
        // and the replay screen.
        Ads.VideoAvailable = false;
        WaitForDeath();
        Wait(2.5f);
        Assert.Equal("Eggs/Simple", SpriteOf("Egg"));
        CrackEgg();
        // Captured after the egg is cracked, so only the close is searched for the interstitial.
        var output = Capture();
        Click("CloseRewardButton");
        Assert.Contains("Ads: interstitial", output.ToString());
    }

    [Fact]
    public void GoldEggsCoinsShowNoDoubleGiftWithoutAVideo()
    {
        // Without a video no doubling is offered and the 60 coins stay as they are.
        Ads.VideoAvailable = false;
        Menu<EggShopController>().GetGoldenEgg(60);
        CrackEgg();
        Assert.Equal(60, Profile.Coins);
        Assert.False(Shown("DoubleGiftButton"));
    }

    [Fact]
    public void EggSkinsComeLockedFirstThenAsDuplicatesAndOfferShareAndPlay()
    {
        var shop = Menu<EggShopController>();
        // With no gold chance a special egg gives one of the two egg skins, either one, so the
        // test follows whichever came first.
        RaptorScene.Set(shop, "goldChanceForSpecialEggs", 0);
        var output = Capture();
        shop.GetEgg(EggsTypes.Special);
        Assert.Equal("Eggs/Special", SpriteOf("Egg"));
        CrackEgg();
        var first = Text("CharacterName");
        Assert.Contains(first, new[] { "Eggy", "Goldy" });
        // Eggy is skin 4 and Goldy skin 5; opening one selects it.
        Assert.Equal(first == "Eggy" ? 4 : 5, Profile.SelectedSkin);
        Assert.Equal("skin", Sent("RewardClaimed", "rewardType"));
        Assert.False(Shown("RewardCoins"));
        // The share line names the skin and ends in a link built from its lower-case name.
        Click("ShareButton");
        Assert.Contains("Share: Meet " + first + " from Raptor Race! Free Game! http://share.example/g/ro/" + first.ToLower(), output.ToString());

        // With no chance of a duplicate, the next special egg must give the egg skin still locked.
        RaptorScene.Set(shop, "chanceGetDoubleRaptor", 0);
        Click("CloseRewardButton");
        shop.GetEgg(EggsTypes.Special);
        CrackEgg();
        Assert.Equal(first == "Eggy" ? "Goldy" : "Eggy", Text("CharacterName"));
        Assert.True(Skin.IsUnlock(4) && Skin.IsUnlock(5));

        // Both egg skins are unlocked now, so a third egg can only repeat one; its Play button
        // closes the shop and starts a race, the first GameStart of the test.
        shop.GetEgg(EggsTypes.Special);
        CrackEgg();
        Assert.Contains(Text("CharacterName"), new[] { "Eggy", "Goldy" });
        Click("PlayButton");
        Assert.False(Shown("EggShop"));
        Assert.Single(Events("GameStart"));
    }

    [Fact]
    public void RacesFillTheSpecialEggProgressAndAFullOneOpensASpecialEgg()
    {
        // Without videos no continue offer delays the races and the finish screen offers no video
        // banners.
        Ads.VideoAvailable = false;
        PlayRace();
        Assert.Equal("0/1", Text("EggProgressValue"));
        // After one race the counter reads 0/1 and the button cannot be clicked; Host.Click
        // answers false instead of failing the test.
        Assert.False(Host.Click("EggProgressButton"));

        // The second race fills the goal of one, and the full button opens a special egg.
        PlayRace("ReplayButton");
        Assert.Equal("1/1", Text("EggProgressValue"));
        Click("EggProgressButton");
        Assert.Equal("Eggs/Special", SpriteOf("Egg"));
        Assert.Equal("EggProgress", Sent("ChestCollected", "reason"));
        CrackEgg();
        Click("CloseRewardButton");
        // After the opening the count starts again at zero with a goal of three, and the profile
        // keeps one opening.
        Assert.Equal("0/3", Text("EggProgressValue"));
        Assert.Equal(1, Profile.SpecialEggProgressCount);
    }

    [Fact]
    public void SharingTheBestScoreOrASkinSendsItsLinkAndReportsTheAchievement()
    {
        var output = Capture();
        Profile.BestScore = 12;
        // The high score window shares at once: the line carries the best score, 12, and the share
        // achievement is set to 100 percent.
        Find<ViewGetSocial>().ShowHighScoreWindow();
        Assert.Contains("Share: My best score is 12 in Raptor Race! So hard! http://share.example/g/ro/best", output.ToString());
        Assert.Equal(100, GameServices.Achievements["ACHIEVEMENT_ID_SHARE"]);

        // Three steps right reach skin 3, Shary, whose share both sends a link and selects the
        // skin; the two shares make two SocialShare events.
        Clicks("RightArrow", "RightArrow", "RightArrow", "ShareSkinButton");
        Assert.Contains("Share: Meet Shary from Raptor Race! Free Game! http://share.example/g/ro/shary", output.ToString());
        Assert.Equal(2, Events("SocialShare").Length);
        Assert.Equal(3, Profile.SelectedSkin);
        Assert.False(Shown("ShareSkinButton"));
    }

    [Fact]
    public void AttributionIsStoredAndRegisteredWithAnalytics()
    {
        // The attribution JSON is kept as given, and analytics registers an attributed flag and
        // the network_id value under attribution_network_id.
        ApplicationValues.SetAttribution("{\"network_id\":\"net7\"}");
        Assert.Equal("{\"network_id\":\"net7\"}", ApplicationValues.attribution);
        Assert.Contains("Mixpanel: register attributed = true", Output.ToString());
        Assert.Contains("Mixpanel: register attribution_network_id = net7", Output.ToString());
    }

    /// <summary>
    /// V, R and Mode write the JSON of a vector, a min/max range and a field mode; Mode(n) gives
    /// fov n to n+1, position (n, 0, -n) and rotation (0, n, 0), so the four field modes carry
    /// different numbers.
    /// </summary>
    private static string V(int x, int y, int z) => "{\"x\":" + x + ",\"y\":" + y + ",\"z\":" + z + "}";

    private static string R(int min, int max) => "{\"Min\":" + min + ",\"Max\":" + max + "}";

    private static string Mode(int n) => "{\"fovSize\":" + R(n, n + 1) + ",\"originalPosition\":" + V(n, 0, -n) + ",\"originalRotation\":" + V(0, n, 0) + "}";

    [Fact]
    public void CameraSettingsReadEveryValue()
    {
        // Every field gets a value of its own, so a field read into the wrong property fails an
        // assertion.
        var json = "{\"originalPosition\":" + V(1, 2, -10) + ",\"originalRotation\":" + V(3, 4, 5) + ",\"fovSize\":" + R(5, 8)
            + ",\"positionXForFOVSizeMax\":" + R(-1, 1) + ",\"positionYForFOVSizeMax\":" + R(-2, 2)
            + ",\"speedZoom\":1.5,\"speedMove\":2,\"farClipPlane\":100,\"backgroundLocalPosition\":" + V(0, 0, 20)
            + ",\"backgroundLocalRotation\":" + V(0, 90, 0) + ",\"backgroundLocalScale\":" + V(2, 3, 1)
            + ",\"FieldMode12x8\":" + Mode(12) + ",\"FieldMode10x6\":" + Mode(10) + ",\"FieldMode8x4\":" + Mode(8) + ",\"FieldMode6x2\":" + Mode(6) + "}";
        var camera = new GameCameraViewModel(new JsonData("GameCamera", json));

        Assert.Equal(new[] { 5f, 8f, -1f, 1f, -2f, 2f }, new[] { camera.FOVSize.Min, camera.FOVSize.Max,
            camera.PositionXForFOVSizeMax.Min, camera.PositionXForFOVSizeMax.Max, camera.PositionYForFOVSizeMax.Min, camera.PositionYForFOVSizeMax.Max });
        Assert.Equal(new[] { 1.5f, 2f, 100f }, new[] { camera.SpeedZoom, camera.SpeedMove, camera.FarClipPlane });
        Assert.Equal(new[] { new Vector3(1, 2, -10), new Vector3(3, 4, 5), new Vector3(0, 0, 20), new Vector3(0, 90, 0), new Vector3(2, 3, 1) },
            new[] { camera.OriginalPosition, camera.OriginalRotation, camera.BackgroundLocalPosition, camera.BackgroundLocalRotation, camera.BackgroundLocalScale });
        // Checks one field mode against what Mode(n) wrote, e.g. for 12: fov 12 to 13, position
        // (12, 0, -12), rotation (0, 12, 0).
        Action<int, MinMaxValue, Vector3, Vector3> mode = (n, fov, position, rotation) =>
        {
            Assert.Equal(new float[] { n, n + 1 }, new[] { fov.Min, fov.Max });
            Assert.Equal(new Vector3(n, 0, -n), position);
            Assert.Equal(new Vector3(0, n, 0), rotation);
        };
        mode(12, camera.FieldMode12x8FovSize, camera.FieldMode12x8OriginalPosition, camera.FieldMode12x8OriginalRotation);
        mode(10, camera.FieldMode10x6FovSize, camera.FieldMode10x6OriginalPosition, camera.FieldMode10x6OriginalRotation);
        mode(8, camera.FieldMode8x4FovSize, camera.FieldMode8x4OriginalPosition, camera.FieldMode8x4OriginalRotation);
        mode(6, camera.FieldMode6x2FovSize, camera.FieldMode6x2OriginalPosition, camera.FieldMode6x2OriginalRotation);
    }

    [Fact]
    public void ShadowsFollowTheirTargetOnBothAxesOrOnlyOnX()
    {
        var target = new GameObject("Target").transform;
        // A raptor shadow and a wall-in-air shadow; the wall follows only on x, keeping its own
        // height of -3.
        var raptor = new Shadow(ShadowType.Loco);
        var wall = new Shadow(ShadowType.TripleWallInAir);
        raptor.Init();
        wall.Init();
        Assert.Equal("Textures/Characters/Shadow", raptor.View.transform.Find("Body").GetComponent<SpriteRenderer>().sprite.name);
        wall.SetPosition(new Vector3(0, -3, 0));
        raptor.StartFollowTarget(target);
        wall.StartFollowTarget(target, true);

        Func<Vector3[]> positions = () => new[] { raptor.View.transform.position, wall.View.transform.position };

        // One frame after the target moves to (4, 5), the raptor shadow sits on it and the wall
        // shadow is at (4, -3).
        target.position = new Vector3(4, 5, 0);
        Host.Frame();
        Assert.Equal(new[] { new Vector3(4, 5, 0), new Vector3(4, -3, 0) }, positions());
        // Once stopped, the raptor shadow stays at (4, 5) while the wall shadow still follows x to
        // 6.
        raptor.StopFollowTarget();
        target.position = new Vector3(6, 1, 0);
        Host.Frame();
        Assert.Equal(new[] { new Vector3(4, 5, 0), new Vector3(6, -3, 0) }, positions());
        raptor.Dispose();
        wall.Dispose();
    }

    [Fact]
    public void SoundConfigLoadsEverySound()
    {
        var output = Capture();
        // Every enum value must map to a sound id whose play prints that value's name.
        foreach (EnumSound sound in Enum.GetValues(typeof(EnumSound)))
        {
            SoundManager.PlaySound(SoundManagerConfig.GetSoundID(sound));
            Assert.Contains("Sound: EnumSound/" + sound, output.ToString());
        }
        // Ambient 2 picks the low game background and 3 the high one.
        Assert.Equal("EnumSound/BackgroundGameLow", SoundManagerConfig.GetGameAmbient(2));
        Assert.Equal("EnumSound/BackgroundGameHigh", SoundManagerConfig.GetGameAmbient(3));
    }

    [Fact]
    public void AFinishScreenBannerPlaysItsSoundOnClick()
    {
        // Every finish screen banner that is not an AdsCoinsBanner gets a chance of zero in each
        // of three entries, leaving only AdsCoinsBanner ones to fill the slots.
        foreach (var banner in Menu<FinishGameScreen>().GetComponentsInChildren<FinishGameScreen.Banner>().Where(b => !(b is AdsCoinsBanner)))
        {
            RaptorScene.Set(banner, "probability", new float[3]);
        }
        PlayRace();
        var output = Capture();
        Click("CoinsForVideoBanner");
        Assert.Contains("Sound: EnumSound/CoinCollected", output.ToString());
    }

    [Fact]
    public void StartButtonSwapsItsTwoStatesAndMovesItsTextWhilePressed()
    {
        // The button swaps its sprite every half second: 1, then 2, then 1 again.
        Assert.Equal("StartButton/1", SpriteOf("StartButton"));
        Wait(0.5f);
        Assert.Equal("StartButton/2", SpriteOf("StartButton"));
        Wait(0.5f);
        Assert.Equal("StartButton/1", SpriteOf("StartButton"));

        var button = GameObject.Find("StartButton").GetComponent<ButtonTextController>();
        var text = GameObject.Find("StartButtonText").GetComponent<RectTransform>();
        // The handlers are called directly, with no click: down moves the text 4 units down and up
        // puts it back at zero.
        var pointer = new PointerEventData();
        button.OnPointerEnter(pointer);
        button.OnPointerDown(pointer);
        Assert.Equal(new Vector2(0, -4), text.anchoredPosition);
        button.OnPointerUp(pointer);
        Assert.Equal(Vector2.zero, text.anchoredPosition);
    }

    [Fact]
    public void AnimationSpriteLoopsOrPlaysOnceWithAnEndEvent()
    {
        // The logo loops its two frames half a second apart.
        var logo = GameObject.Find("Logo").GetComponent<Image>();
        Assert.Equal("Logo/1", logo.overrideSprite.name);
        Wait(0.5f);
        Assert.Equal("Logo/2", logo.overrideSprite.name);
        Wait(0.5f);
        Assert.Equal("Logo/1", logo.overrideSprite.name);

        // A two-frame animation, 0.1 s a frame, played once with a callback for its end.
        var go = new GameObject("Once");
        var image = go.AddComponent<Image>();
        var animation = go.AddComponent<AnimationSprite>();
        RaptorScene.Set(animation, "animationSetsList", new System.Collections.Generic.List<AnimationSet>
        {
            new AnimationSet { animationID = "Once", frames = new[] { "A", "B" }.Select(n =>
                new AnimationSet.AnimationFrame { sprite = new Sprite { name = n }, delay = 0.1f }).ToArray() }
        });
        bool ended = false;
        animation.PlayAnimation("Once", () => ended = true);
        // One frame in, A shows; after 0.3 s, more than both delays, B stays instead of looping
        // back to A, and the callback has run.
        Host.Frame();
        Assert.Equal("A", image.overrideSprite.name);
        Wait(0.3f);
        Assert.Equal("B", image.overrideSprite.name);
        Assert.True(ended);
    }

    [Fact]
    public void FpsCounterShowsTheFrameRateAndTheDebugLabelIsGoneInRelease()
    {
        // No debug label shows in this build.
        Assert.False(Shown("DebugBuildLabel"));
        RaptorScene.Set(Find<FPSCounter>(), "show", true);
        var output = Capture();
        // At 0.02 s a frame one simulated second holds 50 frames; a reading of 49 is accepted too.
        Wait(1.1f);
        Assert.Matches(@"Label: FPS: (49|50)\b", output.ToString());
    }

    [Fact]
    public void TileBackgroundScrollsItsMaterialAtItsSpeed()
    {
        // Built inactive so the Cloud renderer and its material are set before the object becomes
        // active.
        var go = new GameObject("Tile");
        go.SetActive(false);
        var renderer = go.AddComponent<SpriteRenderer>();
        renderer.sharedMaterial = new Material();
        var tile = go.AddComponent<TileBackground>();
        RaptorScene.Set(tile, "Cloud", renderer);
        go.SetActive(true);
        // Speed 25 for one second is expected to give an offset of 0.25, checked to three
        // decimals.
        tile.OnSetSpeed(25f);
        Wait(1f);
        Assert.Equal(0.25f, renderer.sharedMaterial.GetFloat(Shader.PropertyToID("_Offset")), 3);
    }
}
