/*
 * Restarts the game to check what persists: the first launch shows the intro, a relaunch after a
 * race shows PressStart, and launch count, replay count, best score and coins carry over.
 */
using System.Linq;
using Game.Assets.Scripts.View;
using UnityEngine;
using Xunit;

public class RaceTests : GameTest
{
    [Fact]
    public void LaunchShowsTheIntroFirstAndPressStartOnceTheTutorialIsDoneAndKeepsTheProfile()
    {
        Assert.True(Shown("IntroName"));
        Assert.False(Shown("PressStart"));
        Assert.Equal(1, Profile.LaunchAppCount);

        PlayRace();
        int best = Profile.BestScore;
        Profile.Coins = 42;
        Restart();

        Assert.True(Shown("PressStart"));
        Assert.False(Shown("IntroName"));
        Assert.Equal(2, Profile.LaunchAppCount);
        Assert.Equal(best, Profile.BestScore);
        Assert.Equal(42, Profile.Coins);
        Assert.Equal(1, Profile.ReplayRaceCount);
    }

    [Fact]
    public void QuittingDuringTheFirstTutorialKeepsTheProfile()
    {
        Click("StartButton");
        Assert.True(Shown("TutorialPanel"));
        Profile.Coins = 7;
        // Restarting mid-tutorial still keeps coins and counts the launch.
        Restart();

        Assert.Equal(2, Profile.LaunchAppCount);
        Assert.Equal(7, Profile.Coins);
    }
}
