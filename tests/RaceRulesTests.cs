/*
 * Tests the race rules through helpers from GameTest. Each test starts the tutorial or a race,
 * steps frames or waits, then checks the lane, raptor state, race clock, score, sound counts from
 * the captured output, and reported events. Local helpers turn what is on screen into numbers:
 * BackgroundSpeed reads the speed from the background's scroll, LevelSpeed gives the expected
 * early speed, and AssertBlinksThenMoves checks a spawned road object's warning blink and scroll.
 */
using System;
using System.IO;
using System.Linq;
using Game.Assets.Scripts.View;
using GaltaNo.GameServices;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RaceRulesTests : GameTest
{
    private int Sounds(string sound)
    {
        // Counts every matching line in all output captured so far, so the count grows over the
        // whole test; tests that may already have played a sound compare against an earlier count.
        return Output.ToString().Split('\n').Count(line => line.Trim() == "Sound: EnumSound/" + sound);
    }

    private static T WaitFor<T>(Func<T> find) where T : class
    {
        // Steps at most 1000 frames until find returns non-null; the assert fails the test if it
        // never did, and find is called once more for the value returned.
        for (int i = 0; i < 1000 && find() == null; i++)
        {
            Host.Frame();
        }
        Assert.NotNull(find());
        return find();
    }

    // The race speed as the background shows it: its material offset moves by speed * 0.0441 a second.
    private static float BackgroundSpeed()
    {
        Func<float> offset = () => Find<TiledBackgroundItem>().GetComponent<Renderer>().material.mainTextureOffset.x;
        Host.Frame();
        float before = offset();
        Host.Frame();
        // Mathf.Repeat wraps the change into [0, 10), so an offset that has wrapped back still
        // gives a positive step; dividing by frame time and 0.0441 turns it into speed, e.g. a
        // step of 0.0441 × 10 × FrameTime reads as 10.
        return Mathf.Repeat(offset() - before, 10f) / (Host.FrameTime * 0.0441f);
    }

    private static float LevelSpeed(float seconds)
    {
        // Rises by 10 every 30 seconds from 10: about 10.33 at 1 s, 20 at 30 s.
        return 10f + 10f * seconds / 30f;
    }

    // Blinks at the warning point of its lane, then moves left at the race speed.
    private static void AssertBlinksThenMoves(RoadObject road, float laneY)
    {
        Assert.Equal(RaptorScene.WarningX, road.transform.position.x, 3);
        Assert.Equal(laneY, road.transform.position.y, 3);
        var sprite = road.GetComponentInChildren<SpriteRenderer>();
        float minAlpha = 1f;
        // Samples alpha each frame until the object leaves the warning x, stopping after 500
        // frames; any dip below 0.5 counts as a blink.
        for (int i = 0; i < 500 && road.transform.position.x == RaptorScene.WarningX; i++)
        {
            minAlpha = Math.Min(minAlpha, sprite.color.a);
            Host.Frame();
        }
        Assert.True(minAlpha < 0.5f, "no blink");
        float x = road.transform.position.x;
        Host.Frame();
        // One frame later the object must have moved left by speed × frame time, within 0.01.
        Assert.Equal(-LevelSpeed(Timer.curTimeInSec) * Host.FrameTime, road.transform.position.x - x, 0.01f);
    }

    [Fact]
    public void StartBeginsASessionThenTheTutorialThenTheLevelWithItsClockSpeedRoadObjectsAndScrollingBackground()
    {
        Click("StartButton");
        Assert.Single(Events("GameStart"));
        Assert.True(Shown("TutorialPanel"));
        // Five seconds in the tutorial must spawn no road objects.
        Wait(5f);
        Assert.Null(Find<RoadObject>());

        Swipe(true);
        Tap();
        Wait(1f);
        Assert.False(Shown("TutorialPanel"));
        // The clock reads about 1 s after the 1 s wait, so it starts when the tutorial closes.
        Assert.InRange(Timer.curTimeInSec, 0.9f, 1.1f);
        Assert.Equal(LevelSpeed(Timer.curTimeInSec), BackgroundSpeed(), 0.3f);

        var coin = WaitFor(() => Find<Coin>());
        AssertBlinksThenMoves(coin, RaptorScene.RoadLaneY(coin.WayID));
        var obstacle = WaitFor(() => Find<Obstacle>());
        // An obstacle hangs under a warning parent, and that parent's y is its lane.
        Assert.StartsWith("ObstacleWarning", obstacle.transform.parent.name);
        AssertBlinksThenMoves(obstacle, obstacle.transform.parent.position.y);
    }

    [Fact]
    public void SwipesMoveOneLaneAndTapsJumpOnceAtATimeOnlyWhileRacing()
    {
        // Before a race starts, swipes and taps change neither the lane nor the state.
        Wait(1f);
        Swipe(true);
        Tap();
        Assert.Equal(2, Lane);
        Assert.Equal(LocoState.Idle, Loco.State);
        Assert.Equal(0, Sounds("LocoJump"));

        StartRace();
        ClearRoad();
        Assert.Equal(2, Lane);
        Swipe(true);
        Wait(0.5f);
        Assert.Equal(3, Lane);
        Swipe(true);
        Wait(0.5f);
        // A second right swipe from lane 3 leaves the raptor in lane 3.
        Assert.Equal(3, Lane);
        Swipe(false);
        Wait(0.5f);
        Assert.Equal(2, Lane);

        int jumps = Sounds("LocoJump");
        Tap();
        Assert.Equal(LocoState.Jump, Loco.State);
        // A tap during a jump does not jump again, so the jump sound count rises by one only.
        Tap();
        Assert.Equal(jumps + 1, Sounds("LocoJump"));
        Wait(1f);
        Assert.Equal(LocoState.Idle, Loco.State);
        Tap();
        Assert.Equal(jumps + 2, Sounds("LocoJump"));

        Wait(1f);
        Drop<Obstacle>("Obstacles/Wall", Lane);
        // After death, swipes and taps change neither the lane nor the jump count.
        Swipe(true);
        Tap();
        Wait(0.5f);
        Assert.Equal(2, Lane);
        Assert.Equal(LocoState.Death, Loco.State);
        Assert.Equal(jumps + 2, Sounds("LocoJump"));
    }

    [Fact]
    public void AnObstacleInTheLaneKillsShakesTheCameraStopsTheLevelAndReportsTheHit()
    {
        StartRace();
        var camera = Camera.main.transform.localPosition;
        Drop<Obstacle>("Obstacles/Wall", Lane);
        Assert.Equal(LocoState.Death, Loco.State);
        Host.Frame();
        // The camera has moved one frame after the hit and is back in place after the wait.
        Assert.NotEqual(camera, Camera.main.transform.localPosition);
        Assert.Equal(1, Sounds("LocoDie"));
        Assert.Equal(1, Sounds("LocoHit"));
        Assert.Equal("Wall", Events("ObstacleHit").Single().Properties["obstacleType"].ToString());

        float time = Timer.curTimeInSec;
        Wait(5f);
        // The clock stops at death and no further obstacles spawn.
        Assert.Equal(time, Timer.curTimeInSec);
        Assert.Single(UnityEngine.Object.FindObjectsOfType<Obstacle>());
        Assert.Equal(camera, Camera.main.transform.localPosition);
    }

    [Fact]
    public void ACoinInTheLaneIsCollected()
    {
        StartRace();
        ClearRoad();
        Drop<Coin>("Coin", Lane);
        Assert.Equal(1, Profile.Coins);
        Assert.Equal(1, Sounds("CoinCollected"));
        // Progress after one coin is 100.0 / 500 = 0.2, checked to 3 decimals.
        Assert.Equal(100.0 / 500, GameServices.Achievements["ACHIEVEMENT_ID_COINS_COLLECTED"], 3);
    }

    [Fact]
    public void EachObstaclePassedScoresAPointFillsThePanelAndTheBestScoreIsKept()
    {
        StartRace();
        var fill = GameObject.Find("GameScoreFill").GetComponent<Image>();
        Assert.Equal(0f, fill.fillAmount);
        // The ternary makes WaitFor return fill only once the best score reaches 1; one point
        // fills a tenth of the panel.
        WaitFor(() => Profile.BestScore == 1 ? fill : null);
        Assert.Equal(0.1f, fill.fillAmount, 3);

        WaitForDeath();
        Wait(2.5f);
        int best = Profile.BestScore;
        // Replaying resets the fill to 0 but keeps the best score.
        StartRace("ReplayButton");
        Wait(2.5f);
        Assert.Equal(0f, fill.fillAmount);
        Assert.Equal(best, Profile.BestScore);
    }

    [Fact]
    public void PauseStopsTheRaceClockAndTheRoadAndResumeRestartsThem()
    {
        StartRace();
        Wait(1.5f);
        var coin = Find<Coin>();
        // While paused, neither the clock nor the coin moves for a full second.
        Host.ApplicationPause(true);
        float time = Timer.curTimeInSec;
        float x = coin.transform.position.x;
        Wait(1f);
        Assert.Equal(time, Timer.curTimeInSec);
        Assert.Equal(x, coin.transform.position.x);

        Host.ApplicationPause(false);
        Wait(0.1f);
        Assert.True(Timer.curTimeInSec > time);
        Assert.True(coin.transform.position.x < x);
    }

    // The raptor races in the middle lane (2); the obstacle lies in the lane laneOffset away from it.
    [Theory]
    [InlineData("Wall", 0, true, false)]
    [InlineData("Wall", 1, false, false)]
    [InlineData("DoubleWallBlue", -1, false, true)]
    [InlineData("TripleWallInAir", -1, false, false)]
    [InlineData("TripleWallInAir", -1, true, true)]
    [InlineData("HighWall", 0, true, true)]
    public void CrashRulesByObstacleTypeJumpAndLane(string type, int laneOffset, bool jumping, bool dies)
    {
        StartRace();
        ClearRoad();
        Assert.Equal(2, Lane);
        if (jumping)
        {
            Tap();
            Assert.Equal(LocoState.Jump, Loco.State);
        }
        // Jumping clears a Wall in the raptor's lane; a Wall one lane up is harmless;
        // DoubleWallBlue one lane down still kills; TripleWallInAir one lane down kills only a
        // jumping raptor; HighWall kills even while jumping.
        Drop<Obstacle>("Obstacles/" + type, 2 + laneOffset);
        Assert.Equal(dies, Loco.State == LocoState.Death);
        // An ObstacleHit event is reported exactly when the raptor dies.
        Assert.Equal(dies ? 1 : 0, Events("ObstacleHit").Length);
    }

    [Theory]
    [InlineData(45f, 22.5f)]
    [InlineData(125f, 30f)]
    public void SpeedFollowsItsTimeRangeAndKeepsTheLastSpeedPastTheLastRange(float seconds, float speed)
    {
        StartRace();
        ClearRoad();
        // Waits just long enough to bring the clock to the given second; 45 s reads 22.5, and 125
        // s keeps 30, the last range's speed.
        Wait(seconds - Timer.curTimeInSec);
        Assert.Equal(speed, BackgroundSpeed(), 0.3f);
    }
}
