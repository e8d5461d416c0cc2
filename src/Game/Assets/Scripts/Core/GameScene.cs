using System;
using UnityEngine;

namespace Game.Assets.Scripts.Core
{
    // A scene of the game. Pausing it stops the game clock, so the race, its timers and its coroutines stand still.
    public abstract class GameScene : IDisposable
    {
        private bool paused;

        public virtual void Init()
        {
        }

        public virtual void Pause()
        {
            paused = true;
            Time.timeScale = 0f;
        }

        public virtual void Resume()
        {
            paused = false;
            Time.timeScale = 1f;
        }

        public virtual void Dispose()
        {
            if (paused)
            {
                Resume();
            }
        }

        protected static T FindObjectOfType<T>() where T : UnityEngine.Object
        {
            return UnityEngine.Object.FindObjectOfType<T>();
        }
    }
}
