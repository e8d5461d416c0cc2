/*
 * Exercises what happens around a race: game over and the replay screen, the continue offer and
 * its countdown, the booster, the tutorial, and the finish screen banners with their rewards, the
 * rate-us link and the free coins timer and its notifications. Races end on purpose through Die,
 * which clears the road and drops a wall in the raptor's lane, so a test knows when death comes.
 * Offer gives every banner not named a chance of zero before the race, so the finish screen shows
 * only those under test. Ads.VideoAvailable decides whether video offers appear at all.
 */
using System;
using System.IO;
using System.Linq;
using Game.Assets.Scripts.View;
using GaltaNo.GameServices;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class OfferTests : GameTest
{
    // Death on a wall dropped in the raptor's lane; the wall, which does not move on by itself, is then removed.
    private static void Die()
    {
        // The level's own obstacles and coins go first, so only the dropped wall can end the race.
        ClearRoad();
        Drop<Obstacle>("Obstacles/Wall", Lane);
        WaitForDeath();
        ClearRoad();
    }

    // A race from that button that ends on the wall in the raptor's lane, then the replay screen.
    private static void RaceToReplay(string button = "StartButton")
    {
        StartRace(button);
        Die();
        Wait(2.5f);
        Assert.True(Shown("ReplayButton"));
    }

    private static FinishGameScreen.Banner Banner(string name)
    {
        // Single throws unless exactly one finish screen banner has that name.
        return GameObject.Find("MainMenuPanel").transform.GetComponentsInChildren<FinishGameScreen.Banner>().Single(b => b.name == name);
    }

    /// <summary>
    /// The five finish screen banners that Offer can silence.
    /// </summary>
    private static readonly string[] Banners = { "CoinsForVideoBanner", "EggForVideoBanner", "EggForCoinsBanner", "FreeCoinsBanner", "RateUsBanner" };

    // Only these banners keep their chance on the finish screen.
    private static void Offer(params string[] names)
    {
        foreach (var name in Banners.Except(names))
        {
            // A zero in each entry keeps the banner off the finish screen.
            RaptorScene.Set(Banner(name), "probability", new[] { 0f, 0f });
        }
    }

    [Fact]
    public void GameOverShowsTheReplayScreenWithTheScoreReportsItAndReplayStartsANewRace()
    {
        UnityEngine.Random.InitState(3); // a seed whose race scores before the raptor hits an obstacle
        StartRace();
        WaitForDeath();
        // A first race gets no continue offer: 1.5 s after death there is no panel, and the replay
        // screen follows a second later.
        Wait(1.5f);
        Assert.False(Shown("ContinuePanel"));
        Wait(1f);

        var gameOver = Events("GameOver").Single();
        // The score tracked with GameOver must be positive, shown, reported to game services and
        // counted as one replay; the first-steps achievement is complete and the risker one stays
        // at zero.
        var score = int.Parse(gameOver.Properties["score"].ToString());
        Assert.True(score > 0);
        Assert.True(Shown("ReplayButton"));
        Assert.Equal(score.ToString(), Program.ScoreShown());
        Assert.Contains("GameServices: score " + score, Output.ToString());
        Assert.Equal(100, GameServices.Achievements["ACHIEVEMENT_ID_FIRST_STEPS"]);
        Assert.Equal(0, GameServices.Achievements["ACHIEVEMENT_ID_RISKER"]);
        Assert.Equal(1, Profile.ReplayRaceCount);

        // Replay starts another race, the second GameStart.
        Click("ReplayButton");
        Assert.Equal(2, Events("GameStart").Length);
        Assert.False(Shown("ReplayButton"));
    }

    [Fact]
    public void ContinueAfterTheFirstDeathFromTheSecondRaceResumesTheRaceWhereItStoppedOnceARace()
    {
        // Veteran makes this the second race, and the 3.6 s wait lets the booster offer lapse so
        // the race is running.
        Veteran();
        Click("StartButton");
        Wait(3.6f);
        Die();
        // Race time at death, to check that continuing resumes from it.
        float stoppedAt = Timer.curTimeInSec;
        Wait(2.1f);
        Assert.True(Shown("ContinuePanel"));
        // The panel came 2.1 s after death; 1.1 s later the countdown from ten reads 9.
        Wait(1.1f);
        Assert.Equal("9 sec", Text("ContinueTimer"));

        Click("ContinueVideoButton");
        Assert.False(Shown("ContinuePanel"));
        Assert.NotEqual(LocoState.Death, Loco.State);
        // Right after the video the timer is where it stopped, within about two frames, and a
        // second later it has moved on by about a second.
        Assert.InRange(Timer.curTimeInSec, stoppedAt, stoppedAt + 0.05f);
        Wait(1f);
        Assert.InRange(Timer.curTimeInSec, stoppedAt + 0.9f, stoppedAt + 1.1f);
        Assert.Empty(Events("GameOver"));

        // A second death in the same race gets no continue and goes straight to game over, the
        // only GameOver.
        Die();
        Wait(2.5f);
        Assert.False(Shown("ContinuePanel"));
        Assert.Single(Events("GameOver"));
    }

    [Fact]
    public void ContinueCountdownEndsInGameOverAfterTenSeconds()
    {
        Veteran();
        Click("StartButton");
        Wait(3.6f);
        Die();
        Wait(2.1f);
        Assert.True(Shown("ContinuePanel"));
        // The panel came 2.1 s after death; 9.8 s later there is still no game over and 0.3 s more
        // ends it, so the countdown lasts about ten seconds.
        Wait(9.8f);
        Assert.Empty(Events("GameOver"));
        Wait(0.3f);
        Assert.False(Shown("ContinuePanel"));
        Assert.Single(Events("GameOver"));
        Assert.True(Shown("ReplayButton"));
    }

    [Fact]
    public void BoosterTakenAddsAHundredAndStartsTheRaceLaterInItsTimeline()
    {
        Veteran();
        Click("StartButton");
        Assert.True(Shown("BoosterButton"));
        // Taking the booster adds 100 to the score, which also becomes the best score over 15, and
        // moves the race on: a second later the timer reads about 20 s, a further second about 21.
        Click("BoosterButton");
        Wait(1f);
        Assert.Equal(100, Profile.BestScore);
        Assert.Equal("100", Program.ScoreShown());
        Assert.InRange(Timer.curTimeInSec, 20f, 20.1f);
        Wait(1f);
        Assert.False(Shown("BoosterButton"));
        Assert.InRange(Timer.curTimeInSec, 20.9f, 21.1f);
    }

    [Fact]
    public void BoosterLeftAloneHidesAfterThreeSecondsAndTheRaceStartsAtZero()
    {
        Veteran();
        Click("StartButton");
        // The offer stays about three seconds, shown at 2.9 s and gone at 3.6 s; the timer then
        // reads 0.4 to 0.7, so the race began from zero when the offer left, and the best score
        // stays 15.
        Wait(2.9f);
        Assert.True(Shown("BoosterButton"));
        Wait(0.7f);
        Assert.False(Shown("BoosterButton"));
        Assert.InRange(Timer.curTimeInSec, 0.4f, 0.7f);
        Assert.Equal(15, Profile.BestScore);
    }

    [Fact]
    public void TutorialAsksASwipeThenATapThenSavesItsCompletionAndStartsTheLevel()
    {
        Click("StartButton");
        Assert.True(Shown("SwipeHint"));
        // A tap before the swipe is ignored; the swipe up moves on to the tap hint, and the
        // profile still holds the tutorial as unfinished.
        Tap();
        Assert.True(Shown("SwipeHint"));
        Swipe(true);
        Assert.False(Shown("SwipeHint"));
        Assert.True(Shown("TapHint"));
        Assert.True(Profile.ShowTutorial);

        // The tap ends the tutorial, saves it as done and clears the first launch flag; a first
        // race gets no booster and its timer starts at once, about 1 s after a 1 s wait.
        Tap();
        Assert.False(Shown("TutorialPanel"));
        Assert.False(Profile.ShowTutorial);
        Assert.False(Profile.FirstLaunch);
        Wait(1f);
        Assert.False(Shown("BoosterButton"));
        Assert.InRange(Timer.curTimeInSec, 0.9f, 1.1f);
    }

    [Fact]
    public void FinishScreenOffersCoinsForAVideoAndAnEggForAVideo()
    {
        Offer("CoinsForVideoBanner", "EggForVideoBanner");
        RaceToReplay();
        Assert.True(Shown("CoinsForVideoBanner"));
        Assert.True(Shown("EggForVideoBanner"));

        // The video puts the coins between 75 and 99, and the banner switches to its second
        // content showing that total.
        Click("CoinsForVideoBanner");
        Assert.InRange(Profile.Coins, 75, 99);
        Assert.Equal(Profile.Coins.ToString(), Text("CoinsForVideoBannerContent1"));
        Assert.False(Shown("CoinsForVideoBannerContent0"));

        // The egg for a video opens the shop with a special chest.
        Click("EggForVideoBanner");
        Assert.True(Shown("EggShop"));
        Assert.Single(Events("ChestCollected"), e => e.Properties["chestType"].ToString() == "Special");
    }

    [Fact]
    public void EggForCoinsShowsTheMissingCoinsUntilThereAreAHundredThenSellsASpecialEgg()
    {
        Offer("CoinsForVideoBanner", "EggForCoinsBanner");
        // With 40 coins the banner shows the 60 still missing from 100, and a click buys nothing.
        Profile.Coins = 40;
        RaceToReplay();
        Assert.Equal("60", Text("EggForCoinsBannerMissingCoins"));
        Click("EggForCoinsBanner");
        Assert.Equal(40, Profile.Coins);
        Assert.False(Shown("EggShop"));

        // The coins video adds at least 75, passing the hundred, so the banner switches to its buy
        // content and the click spends exactly 100.
        Click("CoinsForVideoBanner");
        int coins = Profile.Coins;
        Assert.True(Shown("EggForCoinsBannerContent1"));
        Click("EggForCoinsBanner");
        Assert.Equal(coins - 100, Profile.Coins);
        Assert.True(Shown("EggShop"));
    }

    [Fact]
    public void RateUsOpensTheStorePageOnceAndIsNotOfferedAgain()
    {
        Offer("RateUsBanner");
        RaceToReplay();
        // Rating opens the store page, is saved in the profile and hides the banner.
        Click("RateUsBanner");
        Assert.True(Profile.RateUs);
        Assert.False(Shown("RateUsBanner"));

        // The second race runs without videos; rating is not offered again, and over both races
        // the store page was opened once.
        Ads.VideoAvailable = false;
        RaceToReplay("ReplayButton");
        Assert.False(Shown("RateUsBanner"));
        Assert.Single(Output.ToString().Split('\n'), l => l.StartsWith("OpenURL: https://play.google.com/store/apps/details?id="));
    }

    [Fact]
    public void FinishScreenNeverShowsABannerWithoutAChanceAndFillsEachSlotWithADifferentOne()
    {
        UnityEngine.Random.InitState(1); // a seed whose draws all put the free coins in the first slot
        RaceToReplay();
        // After the first finish screen, egg for video and rate us get no chance and free coins a
        // large weight in its second entry; twenty more shows must keep the two out, put free
        // coins in slot 0 and exactly one active banner in slot 1.
        RaptorScene.Set(Banner("EggForVideoBanner"), "probability", new[] { 0f });
        RaptorScene.Set(Banner("RateUsBanner"), "probability", new[] { 0f, 0f });
        RaptorScene.Set(Banner("FreeCoinsBanner"), "probability", new[] { 0f, 1000f });
        var screen = Find<FinishGameScreen>();
        for (int i = 0; i < 20; i++)
        {
            screen.Show();
            Assert.False(Shown("EggForVideoBanner"));
            Assert.False(Shown("RateUsBanner"));
            var first = GameObject.Find("Slot0").transform.GetComponentsInChildren<FinishGameScreen.Banner>().Single(b => b.gameObject.activeSelf);
            Assert.Equal("FreeCoinsBanner", first.name);
            Assert.Single(GameObject.Find("Slot1").transform.GetComponentsInChildren<FinishGameScreen.Banner>(), b => b.gameObject.activeSelf);
        }
    }

    [Fact]
    public void RetentionNotificationsAreScheduledAtStartAndOnPauseAndFreeCoinsScheduleAndCancelTheirOwn()
    {
        // Launch schedules retention notifications 1, 3 and 7; pausing the app schedules the same
        // set again, 7 being seven days away.
        Assert.Equal(new[] { 1, 3, 7 }, NotificationManager.Scheduled.Keys.OrderBy(k => k));
        NotificationManager.Scheduled.Clear();
        Host.ApplicationPause(true);
        Assert.Equal(new[] { 1, 3, 7 }, NotificationManager.Scheduled.Keys.OrderBy(k => k));
        Assert.Equal(TimeSpan.FromDays(7), NotificationManager.Scheduled[7].Delay);
        Host.ApplicationPause(false);

        Offer("FreeCoinsBanner");
        RaceToReplay();
        // The free coins banner schedules its own notification, id 0, 300 seconds away.
        Click("FreeCoinsBanner");
        Assert.Equal(TimeSpan.FromSeconds(300), NotificationManager.Scheduled[0].Delay);

        // The next finish screen comes when the timer has under a second left.
        Ads.VideoAvailable = false;
        Restart();
        Offer("FreeCoinsBanner");
        StartRace();
        Die();
        // Each frame, for up to 200 frames, the free coins time is set one second ahead in
        // round-trip format; once the banner shows, id 0 must be cancelled.
        for (int i = 0; i < 200 && !Shown("FreeCoinsBanner"); i++)
        {
            Profile.RepeatingCoinsTimeStamp = DateTime.Now.AddSeconds(1).ToString("o");
            Host.Frame();
        }
        Assert.True(Shown("FreeCoinsBanner"));
        Assert.False(NotificationManager.Scheduled.ContainsKey(0));
    }

    [Fact]
    public void FreeCoinsBannerCountsDownUntilItsTimeThenGivesAGoldEggAndStartsTheNextTimer()
    {
        // One free gift taken and the next due in 30 minutes; Restart saves these and loads them
        // again before the race.
        Profile.FreeGiftCounter = 1;
        Profile.RepeatingCoinsTimeStamp = DateTime.Now.AddMinutes(30).ToString();
        Restart();
        Offer("FreeCoinsBanner");
        RaceToReplay();
        // The countdown reads 29 minutes and some seconds, and a click before its time opens
        // nothing.
        Assert.StartsWith("29 m", Text("FreeCoinsBannerContent0"));
        Click("FreeCoinsBanner");
        Assert.False(Shown("EggShop"));

        // Moving the time a second into the past readies the banner within a second; its click
        // opens the egg shop, counts a second gift and sets both the next timer and notification 0
        // to 900 s.
        Profile.RepeatingCoinsTimeStamp = DateTime.Now.AddSeconds(-1).ToString();
        Wait(1f);
        Assert.True(Shown("FreeCoinsBannerContent1"));
        Click("FreeCoinsBanner");
        Assert.True(Shown("EggShop"));
        Assert.Equal(2, Profile.FreeGiftCounter);
        Assert.Equal(TimeSpan.FromSeconds(900), NotificationManager.Scheduled[0].Delay);
        Assert.InRange((DateTime.Parse(Profile.RepeatingCoinsTimeStamp) - DateTime.Now).TotalSeconds, 890, 900);
        CrackEgg();
        Click("CloseRewardButton");
        // After the egg the banner counts down again from under 15 minutes and cannot be clicked.
        Assert.StartsWith("14 m", Text("FreeCoinsBannerContent0"));
        Assert.False(Find<FreeCoinsBanner>().GetComponent<Button>().interactable);
    }

    [Fact]
    public void WithoutAVideoNeitherVideoBannersNorBoosterNorContinueAreOffered()
    {
        // Without videos: no video banners, no booster though the best score is 15, the timer
        // running from the start, and no continue after death, so the replay race ends in a second
        // GameOver.
        Ads.VideoAvailable = false;
        Offer("CoinsForVideoBanner", "EggForVideoBanner");
        RaceToReplay();
        Assert.False(Shown("CoinsForVideoBanner"));
        Assert.False(Shown("EggForVideoBanner"));

        Profile.BestScore = 15;
        Click("ReplayButton");
        Assert.False(Shown("BoosterButton"));
        Wait(0.5f);
        Assert.InRange(Timer.curTimeInSec, 0.4f, 0.6f);
        Die();
        Wait(2.5f);
        Assert.False(Shown("ContinuePanel"));
        Assert.Equal(2, Events("GameOver").Length);
    }
}
