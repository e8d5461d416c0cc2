/*
 * Runs a two-step onboarding over the player's input. A swipe up or down finishes the first step
 * and switches the panel to a tap hint, and a jump after that finishes the second step and ends
 * the tutorial. Init must be called before Start, because Start subscribes to the input that Init
 * creates, and Start creates the panel before any step shows a hint. Each finished step sends an
 * analytics event with the seconds since that step began, and the end hides the panel and raises
 * IsComplete. Dispose removes the panel, detaches the handlers and disposes the input.
 */
using System;
using GaltaNo.Analytics;
using GaltaNo.GameServices;
using UnityEngine;

namespace Game.Assets.Scripts.View
{
    public class Tutorial : IDisposable
    {
        /// <summary>
        /// Reset at the start of each step, so timeSpent measures that step alone.
        /// </summary>
        private DateTime timeStepStarted;

        private TutorialPanel _tutorialPanel;
        private BattletoadsRunPlayerInput _input;
        /// <summary>
        /// Lets step one send its event only once however many moves arrive, and keeps jumps from
        /// counting until it is set.
        /// </summary>
        private bool _firstStepIsDone;

        public event Action IsComplete;

        public Tutorial()
        {

        }

        private void OnMoveUpInput(Vector2 obj)
        {
            CompleteTutorialStep01();
        }

        private void OnMoveDownInput(Vector2 obj)
        {
            CompleteTutorialStep01();
        }

        private void OnMoveInput(ManipulatorInfo obj)
        {
            CompleteTutorialStep01();
        }

        private void CompleteTutorialStep01()
        {
            if (_firstStepIsDone)
                return;

            _firstStepIsDone = true;

            Analytics.SendEvent("TutorialStepCompleted", new System.Collections.Generic.Dictionary<string, object> { { "gameID", LevelGenerator.gameID }, { "timeSpent", (DateTime.Now - timeStepStarted).TotalSeconds }, { "tutorialStepID", "step01" } }, EnumPriority.High);

            SecondStep();
        }

        private void CompleteTutorialStep02()
        {
            Analytics.SendEvent("TutorialStepCompleted", new System.Collections.Generic.Dictionary<string, object> { { "gameID", LevelGenerator.gameID }, { "timeSpent", (DateTime.Now - timeStepStarted).TotalSeconds }, { "tutorialStepID", "step02" } }, EnumPriority.High);

            Stop();
        }

        private void OnJumpInput()
        {
            if (!_firstStepIsDone)
                return;

            CompleteTutorialStep02();
        }

        public void Init()
        {
            var swipeRadius = 0.1f;
            _input = new ScreenMoveJumpPlayerInput(swipeRadius);
            _input.Init();
        }

        public void Start()
        {
            ShowTutorialPanel();
            FirstStep();

            _input.JumpHandler += OnJumpInput;
            _input.MoveDownHandler += OnMoveDownInput;
            _input.MoveUpHandler += OnMoveUpInput;

            Analytics.SendEvent("TutorialStarted", EnumPriority.Medium);
            // Start reports 1 to the tutorial achievement and Stop later reports 10.
            GameServices.ReportAchievementProgress(
                "ACHIEVEMENT_ID_TUTORIAL",
                1.0f
            );
        }

        private void FirstStep()
        {
            timeStepStarted = DateTime.Now;
            _tutorialPanel.ShowSwipe();
        }

        private void SecondStep()
        {
            timeStepStarted = DateTime.Now;
            _tutorialPanel.ShowTap();
        }

        private void Stop()
        {
            Analytics.SendEvent("TutorialCompleted", EnumPriority.Medium);
            GameServices.ReportAchievementProgress(
                "ACHIEVEMENT_ID_TUTORIAL",
                10.0f
            );

            HideTutorialPanel();
            InvokeIsComplete();
        }

        private void ShowTutorialPanel()
        {
            if (_tutorialPanel != null)
                return;

            var canvas = GameObject.Find("TutorialPanelContainer");

            // The panel is loaded from Resources and placed under the object named
            // TutorialPanelContainer, which must be present in the scene.
            var tutorialPanelPrefab = Resources.Load("Prefabs/GUI/TutorialPanel") as GameObject;
            var prefabRt = tutorialPanelPrefab.transform as RectTransform;
            var tutorialPanelClone = GameObject.Instantiate(tutorialPanelPrefab, canvas.transform);

            _tutorialPanel = tutorialPanelClone.GetComponent<TutorialPanel>();
            _tutorialPanel.name = "TutorialPanel";

            var tutorialPanelCloneRt = _tutorialPanel.transform as RectTransform;
            // Copying the prefab's offsets and scale keeps the clone's layout as designed under
            // its new parent.
            tutorialPanelCloneRt.offsetMin = prefabRt.offsetMin;
            tutorialPanelCloneRt.offsetMax = prefabRt.offsetMax;
            tutorialPanelCloneRt.localScale = prefabRt.localScale;
        }

        private void HideTutorialPanel()
        {
            if (_tutorialPanel == null)
                return;

            GameObject.Destroy(_tutorialPanel.gameObject);
            _tutorialPanel = null;
        }

        protected void InvokeIsComplete()
        {
            // Copying the delegate to a local first means a handler removed between the check and
            // the call cannot leave a null to invoke.
            var handler = IsComplete;
            if (handler != null)
                handler();
        }

        public void Dispose()
        {
            HideTutorialPanel();

            _input.JumpHandler -= OnJumpInput;
            _input.MoveHandler -= OnMoveInput;
            _input.MoveDownHandler -= OnMoveDownInput;
            _input.MoveUpHandler -= OnMoveUpInput;
            _input.Dispose();
            _input = null;
        }
    }
}
