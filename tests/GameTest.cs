using System;
using System.IO;
using System.Linq;
using Assets.Scripts.View;
using Game.Assets.Scripts.Core;
using Game.Assets.Scripts.View;
using Game.Assets.Scripts.View.Pawns;
using GaltaNo.GameServices;
using mixpanel;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test launches the game from GameEntry on the example's scene, with a profile of its own, and steps frames.
public abstract class GameTest : IDisposable
{
    private readonly string profile = Path.Combine(Path.GetTempPath(), "raptor-race-" + Guid.NewGuid() + ".json");

    protected GameTest()
    {
        Output = Capture();
        Mixpanel.Tracked.Clear();
        GameServices.Achievements.Clear();
        NotificationManager.Scheduled.Clear();
        Ads.VideoAvailable = true;
        Launch();
    }

    protected void Launch()
    {
        Host.Reset();
        LevelGenerator.gameID = 0;
        PlayerPrefs.Path = profile;
        RaptorScene.Build();
        Host.Frame();
    }

    // Quits (the game is destroyed and saves its profile) with no error reported, and launches again.
    protected void Restart()
    {
        UnityEngine.Object.Destroy(GameEntry.Instance.gameObject);
        Assert.Empty(Host.Errors);
        Launch();
    }

    public void Dispose()
    {
        var errors = Host.Errors.ToArray();
        UnityEngine.Object.Destroy(GameEntry.Instance.gameObject);
        Host.Reset();
        UnityEngine.Random.InitState(Environment.TickCount);
        File.Delete(profile);
        Assert.Empty(errors);
    }

    // What the game and the stand-ins printed since the test began or since Capture was last called.
    protected StringWriter Output { get; private set; }

    protected static StringWriter Capture()
    {
        var output = new StringWriter();
        Host.Out = output;
        return output;
    }

    protected static ERProfileStorageManager Profile
    {
        get { return ERProfileStorageManager.Instance; }
    }

    // A player past the first race and the tutorial.
    protected static void Veteran()
    {
        Profile.ReplayRaceCount = 1;
        Profile.BestScore = 15;
        Profile.ShowTutorial = false;
    }

    protected static Loco Loco
    {
        get { return ExtinctionRace.Instance.Loco; }
    }

    protected static void Wait(float seconds)
    {
        Host.Wait(seconds);
    }

    protected static void Click(string name)
    {
        Assert.True(Host.Click(name), "cannot click " + name);
        Host.Frame();
    }

    // Opens the egg shown in the egg window.
    protected static void CrackEgg()
    {
        Click("CrackEggButton");
        Click("CrackEggButton");
        Click("CrackEggButton");
        Wait(2f);
    }

    protected static void Tap()
    {
        Program.Touch(new Vector2(200, 300));
    }

    protected static void Swipe(bool up)
    {
        Program.Touch(new Vector2(200, 300), new Vector2(200, up ? 400 : 200));
    }

    protected static bool Shown(string name)
    {
        return GameObject.Find(name) != null;
    }

    protected static string Text(string name)
    {
        return GameObject.Find(name).GetComponent<Text>().text;
    }

    protected static TrackedEvent[] Events(string name)
    {
        return Mixpanel.Tracked.Where(e => e.Name == name).ToArray();
    }

    protected static int Lane
    {
        get { return Program.RaptorLane(); }
    }

    protected static T Find<T>() where T : UnityEngine.Object
    {
        return UnityEngine.Object.FindObjectOfType<T>();
    }

    // Starts a race from the menu and goes through the tutorial when it is shown; the level then runs.
    protected static void StartRace(string button = "StartButton")
    {
        Click(button);
        if (Shown("TutorialPanel"))
        {
            Swipe(true);
            Tap();
            Wait(1f);
        }
    }

    // Stops the level's own obstacles and coins, so that a test places its own.
    protected static void ClearRoad()
    {
        Find<ObstacleController>().StopObstaclesGeneration();
        Find<CoinsController>().StopCoinsGeneration();
        foreach (var road in UnityEngine.Object.FindObjectsOfType<RoadObject>())
        {
            UnityEngine.Object.Destroy(road.gameObject);
        }
    }

    // Puts a road object of the scene's prefab on the raptor's x in that road lane, without its warning blink.
    protected static T Drop<T>(string prefab, int wayID) where T : RoadObject
    {
        var roadObject = UnityEngine.Object.Instantiate(Resources.Load<T>(prefab));
        RaptorScene.Set(roadObject, "blinkCount", 0);
        var point = new GameObject("DropPoint").transform;
        point.position = new Vector3(RaptorScene.RaptorX, RaptorScene.RoadLaneY(wayID), 0);
        roadObject.Init(point, wayID, true);
        Host.Frame();
        return roadObject;
    }

    protected static void WaitForDeath()
    {
        for (int i = 0; i < 3000 && Loco.State != LocoState.Death; i++)
        {
            Host.Frame();
        }
        Assert.Equal(LocoState.Death, Loco.State);
    }

    // Plays a whole race: start, the raptor stays in its lane until an obstacle kills it, then the replay screen.
    protected static void PlayRace(string button = "StartButton")
    {
        StartRace(button);
        WaitForDeath();
        Wait(2.5f);
    }
}
