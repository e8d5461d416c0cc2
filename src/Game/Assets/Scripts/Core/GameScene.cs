/*
 * Base scene with empty lifecycle hooks; by default Pause freezes game time by setting
 * Time.timeScale to 0, and Resume sets it back to 1.
 */
using System;
using UnityEngine;

namespace Game.Assets.Scripts.Core
{
    public abstract class GameScene : IDisposable
    {
        public virtual void Init()
        {
        }

        public virtual void Pause()
        {
            Time.timeScale = 0f;
        }

        public virtual void Resume()
        {
            Time.timeScale = 1f;
        }

        public virtual void Dispose()
        {
        }

        protected static T FindObjectOfType<T>() where T : UnityEngine.Object
        {
            return UnityEngine.Object.FindObjectOfType<T>();
        }
    }
}
