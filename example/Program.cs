// The host's part: builds the scene, runs frames of fixed length, and reads commands from standard input, one a
// line. The end of input quits: the game is destroyed and its profile saved.
using System;
using System.IO;
using System.Linq;
using Assets.Scripts.View;
using Game.Assets.Scripts.Core;
using Game.Assets.Scripts.View;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    private static readonly Vector2 TouchPoint = new Vector2(200, 300);

    public static void Main(string[] args)
    {
        PlayerPrefs.Path = args.Length > 0 ? args[0]
            : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".raptor-race", "profile.json");
        RaptorScene.Build();
        Host.Frame();

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Run(line.Trim());
        }
        UnityEngine.Object.Destroy(GameEntry.Instance.gameObject);
    }

    private static void Run(string command)
    {
        var words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float seconds;
        if (words.Length == 0)
        {
            return;
        }
        else if (words[0] == "wait" && words.Length == 2 && float.TryParse(words[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out seconds))
        {
            Host.Wait(seconds);
        }
        else if (words[0] == "click" && words.Length == 2)
        {
            if (!Host.Click(words[1]))
            {
                Host.Print("Nothing to click: " + words[1]);
            }
            Host.Frame();
        }
        else if (command == "tap")
        {
            Touch(TouchPoint);
        }
        else if (command == "swipe up" || command == "swipe down")
        {
            Touch(TouchPoint, TouchPoint + new Vector2(0, words[1] == "up" ? 100 : -100));
        }
        else if (command == "pause")
        {
            Host.ApplicationPause(true);
            Host.ApplicationFocus(false);
        }
        else if (command == "resume")
        {
            Host.ApplicationFocus(true);
            Host.ApplicationPause(false);
        }
        else if (command == "screen")
        {
            Screen();
        }
        else
        {
            Host.Print("Commands: wait SECONDS, click NAME, tap, swipe up, swipe down, pause, resume, screen");
        }
    }

    // Presses the pointer at the first point, moves it through the others, and releases it, a frame each.
    public static void Touch(params Vector2[] points)
    {
        foreach (var point in points)
        {
            Host.SetPointer(true, point);
            Host.Frame();
        }
        Host.SetPointer(false, points.Last());
        Host.Frame();
    }

    // The score's digits as the screen shows them; empty while the score is hidden.
    public static string ScoreShown()
    {
        var score = GameObject.Find("Score");
        return score == null ? "" : string.Concat(score.transform.GetComponentsInChildren<Image>()
            .Where(i => i.gameObject.activeInHierarchy && i.sprite != null).Select(i => i.sprite.name));
    }

    // The road lane (1 bottom to 3 top) nearest to the raptor.
    public static int RaptorLane()
    {
        var y = ExtinctionRace.Instance.Loco.View.transform.position.y;
        return Enumerable.Range(1, 3).OrderBy(i => Math.Abs(RaptorScene.RoadLaneY(i) - y)).First();
    }

    // What the screen shows: texts, buttons, the score's digits, the raptor and the road objects.
    private static void Screen()
    {
        foreach (var text in UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.enabled && t.text != ""))
        {
            Host.Print("Text " + text.name + ": " + text.text);
        }
        foreach (var button in UnityEngine.Object.FindObjectsOfType<Button>())
        {
            Host.Print("Button " + button.name + (button.interactable && button.image.raycastTarget ? "" : " (not clickable)"));
        }
        var digits = ScoreShown();
        if (digits != "")
        {
            Host.Print("Score: " + digits);
        }
        var loco = ExtinctionRace.Instance.Loco;
        Host.Print("Raptor: lane " + RaptorLane() + ", " + loco.State + ", x " + loco.View.transform.position.x.ToString("0.00"));
        foreach (var road in UnityEngine.Object.FindObjectsOfType<RoadObject>())
        {
            var kind = road is Obstacle ? ((Obstacle)road).GetObstacleType().ToString() : "Coin";
            Host.Print("Road: " + kind + " lane " + road.WayID + (road.way == Ways.one ? "" : " covering " + ((int)road.way + 1)) + ", x " + road.transform.position.x.ToString("0.00"));
        }
    }
}
