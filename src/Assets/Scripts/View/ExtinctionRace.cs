/*
 * Game manager that keeps one NormalMode session at a time and runs it through the inherited state
 * machine. Init registers enter and exit callbacks for the NormalMode scene, and Start switches
 * into that scene. Entering the scene builds a fresh session. The session's RestartNormalMode
 * callback points back at CreateNormalModeGame, so a restart disposes the old session before
 * building the next one. Pause, Resume and Dispose pass through to the current session when one
 * exists.
 */
using Game.Assets.Scripts.Core;
using Game.Assets.Scripts.View.GameScenes;
using Game.Assets.Scripts.View.Pawns;
using UnityEngine;

namespace Assets.Scripts.View
{
    public class ExtinctionRace : GameManager<BattletoadsRunGameScenes>
    {
        /// <summary>
        /// Set in the constructor, so it always refers to the most recently constructed manager.
        /// </summary>
        public static ExtinctionRace Instance { get; private set; }

        /// <summary>
        /// Reads through _normalMode, so it can only be used after a session has been created.
        /// </summary>
        public Loco Loco { get { return _normalMode.MainCharacter; } }

        private NormalMode _normalMode;

        public ExtinctionRace()
        {
            Instance = this;
        }

        public override void Init()
        {
            base.Init();
            StateMachine.Add(BattletoadsRunGameScenes.NormalMode, OnEnterNormalMode, OnExitNormalMode);
        }

        public override void Start()
        {
            StateMachine.SetState(BattletoadsRunGameScenes.NormalMode, null);
        }

        private void OnEnterNormalMode(object obj)
        {
            CreateNormalModeGame();
        }

        public void CreateNormalModeGame()
        {
            // A session that is still running is disposed through the exit handler before it is
            // replaced.
            if (_normalMode != null)
            {
                OnExitNormalMode();
            }
            _normalMode = new NormalMode();
            _normalMode.Init();
            _normalMode.RestartNormalMode = CreateNormalModeGame;
        }

        private void OnExitNormalMode()
        {
            _normalMode.Dispose();
        }

        public void Pause()
        {
            if (_normalMode != null)
            {
                _normalMode.Pause();
            }
        }

        public void Resume()
        {
            if (_normalMode != null)
            {
                _normalMode.Resume();
            }
        }

        public override void Dispose()
        {
            if (_normalMode != null)
            {
                _normalMode.Dispose();
            }
            base.Dispose();
        }
    }
}
