/*
 * Drives a level run: it starts, stops and resumes generation on the coin and obstacle controllers
 * and the scene Timer. Each frame it turns elapsed time into a speed through InLevelGameplay and
 * broadcasts changes to handlers in a static list. It counts one point per passed obstacle while
 * running, pushes the score to the menu panel and raises the saved best score live. The handler
 * lists, the context, the container and the game id are static, so they are shared by all
 * instances and persist until Dispose clears them.
 */
namespace Game.Assets.Scripts.View
{
    using System;
    using System.Collections.Generic;

    using Assets.Scripts.Common;

    using Game.Assets.Scripts.Core;
    using Game.Assets.Scripts.Core.Behaviours;

    using UnityEngine;

    public class LevelGenerator : LoopBehaviour
    {
        /// <summary>
        /// Static, so handlers registered by the scene stay in the list across level restarts until
        /// Dispose clears it.
        /// </summary>
        private static readonly List<Action<float>> SetSpeedHandlers = new List<Action<float>>();
        private static readonly List<Action<float>> SetCreateObstacleTimeHandlers = new List<Action<float>>();
        private static readonly List<Action<float>> SetAppearanceObstacleTimeHandlers = new List<Action<float>>();
        private static readonly List<Action<bool>> SetActiveCreateObstacleHandlers = new List<Action<bool>>();

        private const string LevelContainerName = "Level";

        private MainMenuPanel mainMenuPanel;

        private InLevelGameplayData _curLevelData;
        private ObstacleController obstacleController;
        private CoinsController coinsController;

        public static Transform LevelContainer { get; private set; }

        public static LevelContext LevelContext { get; private set; }

        /// <summary>
        /// Session counter raised by NormalMode.StartSession and attached to analytics events; it
        /// is not reset in the code shown.
        /// </summary>
        public static int gameID { get; set; }

        public float Score { get; private set; }

        /// <summary>
        /// Setting the static context here makes it available to other code through
        /// LevelGenerator.LevelContext as soon as the generator exists.
        /// </summary>
        public LevelGenerator(LevelContext context)
        {
            LevelContext = context;
        }

        public override void Init()
        {
            base.Init();

            mainMenuPanel = UnityEngine.Object.FindObjectOfType<MainMenuPanel>();
            coinsController = UnityEngine.Object.FindObjectOfType<CoinsController>();
            obstacleController = UnityEngine.Object.FindObjectOfType<ObstacleController>();

            obstacleController.ObstaclePassed += IncreaseScore;
            obstacleController.Init();

            LevelContainer = InitLevelContainer(LevelContainerName);

            // Starts inactive, so passed obstacles add no score until StartLevel.
            LoopsActive = false;
        }

        private Transform InitLevelContainer(string name)
        {
            Transform levelContainer = new GameObject(LevelContainerName).transform;
            levelContainer.parent = GameEntry.Instance.transform;
            levelContainer.localPosition = Vector3.zero;
            levelContainer.localRotation = Quaternion.identity;
            levelContainer.localScale = new Vector3(1, 1, 1);

            return levelContainer;
        }

        /// <summary>
        /// Score is set to the given value instead of added to. _curLevelData starts with speed 0,
        /// so the next Update sees a difference and broadcasts the curve speed. Until then the
        /// handlers get the start-way speed.
        /// </summary>
        public void StartLevel(int score = 0, float startTime = 0)
        {
            UnityEngine.Object.FindObjectOfType<Timer>().StartGame(startTime);

            _curLevelData = new InLevelGameplayData();
            Score = score;
            
            LoopsActive = true;

            InvokeSetSpeedHandlers(LevelContext.Gameplay.StartWaySetting.Speed);
            
            coinsController.StartCoinsGeneration();
            obstacleController.StartObstaclesGeneration();

            UpdateScore();
        }

        /// <summary>
        /// Resumes the timer and generation without touching score or stored speed, which is how a
        /// continue keeps the run's progress.
        /// </summary>
        public void ContinueLevel()
        {
            UnityEngine.Object.FindObjectOfType<Timer>().Continue();

            coinsController.StartCoinsGeneration();
            obstacleController.StartObstaclesGeneration();

            LoopsActive = true;
        }

        /// <summary>
        /// Broadcasting 0 halts all speed listeners. The timer is stopped last, after generation
        /// has ended.
        /// </summary>
        public void StopLevel()
        {
            LoopsActive = false;
            InvokeSetSpeedHandlers(0);

            coinsController.StopCoinsGeneration();
            obstacleController.StopObstaclesGeneration();

            UnityEngine.Object.FindObjectOfType<Timer>().StopGame();
        }

        /// <summary>
        /// Broadcasts the speed the curve gives at 0.1 time units, so listeners return to the
        /// early-run speed after a death. If no window covers that time, nothing is sent.
        /// </summary>
        public void EndGameCS()
        {
            InLevelGameplayData levelSettings = LevelContext.Gameplay.GetData(0.1f);
            if (levelSettings == null)
            {
                return;
            }

            InvokeSetSpeedHandlers(levelSettings.Speed);
        }

        void IncreaseScore()
        {
            if (LoopsActive)
                ForceIncreaseScore();
        }

        /// <summary>
        /// Adds a point even while loops are inactive; NormalMode uses this for the boost count-up
        /// animation.
        /// </summary>
        public void ForceIncreaseScore()
        {
            Score++;
            UpdateScore();
        }

        public void ResetScore()
        {
            Score = 0;
        }

        /// <summary>
        /// BestScore is raised during the run, not only at game over, so a score is kept even if
        /// the session ends abruptly.
        /// </summary>
        private void UpdateScore()
        {
            mainMenuPanel.Show(MainMenuPanelState.InGame, (int)Score);
            if (ERProfileStorageManager.Instance.BestScore < (int)Score)
            {
                ERProfileStorageManager.Instance.BestScore = (int)Score;
            }
        }

        /// <summary>
        /// When the current time falls outside every window, the last speed is broadcast again each
        /// frame. Otherwise it is broadcast only when it changes, and Mathf.Approximately keeps
        /// float noise from counting as a change.
        /// </summary>
        protected override void Update()
        {
            base.Update();
            
            InLevelGameplayData levelSettings = LevelContext.Gameplay.GetData(Timer.curTimeInSec);
            if (levelSettings == null)
            {
                InvokeSetSpeedHandlers(_curLevelData.Speed);

                return;
            }
            if (!Mathf.Approximately(_curLevelData.Speed, levelSettings.Speed))
            {
                _curLevelData.Speed = levelSettings.Speed;
                InvokeSetSpeedHandlers(_curLevelData.Speed);
            }
        }

        #region Speed

        public static void AddSetSpeedHandler(Action<float> action)
        {
            Utilities.AddHandlerToIEnumerable(SetSpeedHandlers, action);
        }

        public static void RemoveSetSpeedHandler(Action<float> action)
        {
            Utilities.RemoveHandlerToIEnumerable(SetSpeedHandlers, action);
        }

        void InvokeSetSpeedHandlers(float speed)
        {
            Utilities.InvokeHandlers(SetSpeedHandlers, speed);
        }

        #endregion


        /// <summary>
        /// Stops the level first, while the controllers are still in place. It then clears every
        /// static handler list so callbacks from this scene do not outlive it, destroys the shared
        /// container and disposes the context.
        /// </summary>
        public override void Dispose()
        {
            StopLevel();
            obstacleController.ObstaclePassed -= IncreaseScore;

            SetSpeedHandlers.Clear();
            SetCreateObstacleTimeHandlers.Clear();
            SetAppearanceObstacleTimeHandlers.Clear();
            SetActiveCreateObstacleHandlers.Clear();

            GameObject.Destroy(LevelContainer.gameObject);
            LevelContainer = null;

            LevelContext.Dispose();
            LevelContext = null;
            
            base.Dispose();
        }
    }
}
