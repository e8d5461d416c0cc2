/*
 * Loads a ScriptableObject of type T from Resources at FilePath the first time Model is read, and
 * forgets it on Dispose, so the next read loads it again.
 */
using System;
using UnityEngine;

namespace Game.Assets.Scripts.View.ViewModels
{
    public abstract class ViewModelSO<T> : IDisposable where T : ScriptableObject
    {
        private T model;

        protected abstract string FilePath { get; }

        protected T Model
        {
            get
            {
                if (model == null)
                {
                    model = Resources.Load<T>(FilePath);
                }
                return model;
            }
        }

        public virtual void Dispose()
        {
            model = null;
        }
    }
}
