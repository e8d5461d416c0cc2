/*
 * The scene's root component. Awake publishes Instance, creates the profile storage and readies
 * analytics; Start creates input handling and then the game; each engine frame drives every loop
 * object; pause events pause or resume the game; and destruction saves the profile and disposes
 * the game and input.
 */
using Assets.Scripts.View;
using Game.Assets.Scripts.Core.Behaviours;
using Game.Assets.Scripts.View;
using GaltaNo.Analytics;
using UnityEngine;

namespace Game.Assets.Scripts.Core
{
    public class GameEntry : MonoBehaviour
    {
        public static GameEntry Instance { get; private set; }

        private ExtinctionRace game;
        private InputManager inputManager;

        private void Awake()
        {
            Instance = this;
            // The new object is not stored here; OnDestroy reaches the profile through
            // ERProfileStorageManager.Instance.
            new ERProfileStorageManager();
            ASMixpanel.Init();
        }

        private void Start()
        {
            inputManager = new InputManager();
            inputManager.Init();

            game = new ExtinctionRace();
            game.Init();
            game.Start();
        }

        private void Update()
        {
            LoopBehaviour.UpdateLoops();
        }

        private void OnApplicationPause(bool pauseStatus)
        {
            if (game == null)
            {
                return;
            }

            if (pauseStatus)
            {
                game.Pause();
            }
            else
            {
                game.Resume();
            }
        }

        private void OnDestroy()
        {
            ERProfileStorageManager.Instance.SaveAll();
            if (game != null)
            {
                game.Dispose();
                inputManager.Dispose();
            }
        }
    }
}
