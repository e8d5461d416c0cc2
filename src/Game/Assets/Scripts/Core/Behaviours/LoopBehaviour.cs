/*
 * Base for objects updated from a shared static list instead of by the engine: Init registers an
 * object once, Dispose removes it, and UpdateLoops calls Update on each registered object whose
 * LoopsActive is set.
 */
using System;
using System.Collections.Generic;

namespace Game.Assets.Scripts.Core.Behaviours
{
    public abstract class LoopBehaviour : IDisposable
    {
        private static readonly List<LoopBehaviour> Running = new List<LoopBehaviour>();

        public bool LoopsActive { get; set; }

        protected LoopBehaviour()
        {
            LoopsActive = true;
        }

        public virtual void Init()
        {
            if (!Running.Contains(this))
            {
                Running.Add(this);
            }
        }

        protected virtual void Update()
        {
        }

        public virtual void Dispose()
        {
            Running.Remove(this);
        }

        public static void UpdateLoops()
        {
            // A snapshot is walked and Contains is checked again, so an object disposed by an
            // earlier Update in the same pass is skipped.
            foreach (var loop in Running.ToArray())
            {
                if (loop.LoopsActive && Running.Contains(loop))
                {
                    loop.Update();
                }
            }
        }

        protected static T FindObjectOfType<T>() where T : UnityEngine.Object
        {
            return UnityEngine.Object.FindObjectOfType<T>();
        }
    }
}
