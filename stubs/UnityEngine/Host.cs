// Stand-in for the Unity engine (not Unity's code): the host side that Unity's player would be. The example and
// the tests call it to build prefabs, run frames, feed the pointer, click UI objects and send application events.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Host
    {
        public const float FrameTime = 0.02f;

        public static int FrameCount { get; private set; }

        // Every Debug line and every stand-in's print goes here, one a line.
        public static TextWriter Out = Console.Out;

        // Exceptions that the game's code threw inside a message, a coroutine or a click (Unity logs them and goes on).
        public static readonly List<Exception> Errors = new List<Exception>();

        public static void Print(string line)
        {
            Out.WriteLine(line);
            Out.Flush();
        }

        internal static void Report(Exception e)
        {
            Errors.Add(e);
            Print("Exception: " + e.GetType().Name + ": " + e.Message);
        }

        // Objects made inside build are assets (prefabs): they get no messages and are not in the scene.
        public static void Prefab(string path, Func<GameObject> build)
        {
            Scene.BuildingAsset = true;
            try
            {
                Resources.Registered[path] = build();
            }
            finally
            {
                Scene.BuildingAsset = false;
            }
        }

        // One frame: Start for new behaviours, Update, coroutines and invokes, LateUpdate, triggers, OnGUI.
        public static void Frame()
        {
            FrameCount++;
            Time.Advance(FrameTime);
            Scene.RunStarts();
            Scene.SendAll("Update");
            Scene.RunCoroutines();
            Scene.SendAll("LateUpdate");
            Scene.RunTriggers();
            Scene.SendAll("OnGUI");
            Input.EndFrame();
        }

        public static void Wait(float seconds)
        {
            for (float t = 0; t < seconds - FrameTime / 2; t += FrameTime)
            {
                Frame();
            }
        }

        public static void SetPointer(bool pressed, Vector2 position)
        {
            Input.pressed = pressed;
            Input.mousePosition = position;
        }

        // Clicks the active UI object of that name: pointer handlers, then Button.onClick when interactable.
        // Answers false when no such object can be clicked.
        public static bool Click(string name)
        {
            // The event system answers a click in its Update, after the Start of what became active.
            Scene.RunStarts();
            var go = GameObject.Find(name);
            if (go == null)
            {
                return false;
            }
            var graphic = go.GetComponent<Graphic>();
            if (graphic != null && (!graphic.raycastTarget || !graphic.enabled))
            {
                return false;
            }
            var data = new PointerEventData();
            Each<IPointerEnterHandler>(go, h => h.OnPointerEnter(data));
            Each<IPointerDownHandler>(go, h => h.OnPointerDown(data));
            Each<IPointerUpHandler>(go, h => h.OnPointerUp(data));
            var button = go.GetComponent<Button>();
            if (button != null && button.enabled && button.interactable)
            {
                Guard(() => button.onClick.Invoke());
            }
            Each<IPointerExitHandler>(go, h => h.OnPointerExit(data));
            return true;
        }

        private static void Each<T>(GameObject go, Action<T> call)
        {
            foreach (var h in go.components.OfType<T>().ToArray())
            {
                Guard(() => call(h));
            }
        }

        internal static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Report(e);
            }
        }

        public static void ApplicationPause(bool paused)
        {
            Scene.SendAll("OnApplicationPause", paused);
        }

        public static void ApplicationFocus(bool focused)
        {
            Scene.SendAll("OnApplicationFocus", focused);
        }

        // Clears the scene, the prefabs, the saved preferences and the clock.
        public static void Reset()
        {
            Scene.Clear();
            Resources.Registered.Clear();
            PlayerPrefs.DeleteAll();
            Time.Reset();
            Input.pressed = false;
            Input.EndFrame();
            Errors.Clear();
            FrameCount = 0;
        }
    }
}
