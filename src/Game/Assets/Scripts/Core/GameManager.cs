/*
 * A base game lifecycle that owns a state machine, plus a state machine keyed by any type. Each
 * state registers an enter action, which takes data, and an exit action.
 */
using System;
using System.Collections.Generic;

namespace Game.Assets.Scripts.Core
{
    public enum BattletoadsRunGameScenes
    {
        NormalMode
    }

    public abstract class GameManager<TScenes> : IDisposable
    {
        protected StateMachine<TScenes> StateMachine { get; private set; }

        public virtual void Init()
        {
            StateMachine = new StateMachine<TScenes>();
        }

        public virtual void Start()
        {
        }

        public virtual void Dispose()
        {
            StateMachine = null;
        }
    }

    public class StateMachine<TState>
    {
        private readonly Dictionary<TState, Action<object>> enterActions = new Dictionary<TState, Action<object>>();
        private readonly Dictionary<TState, Action> exitActions = new Dictionary<TState, Action>();
        private bool hasState;

        public TState State { get; private set; }

        public void Add(TState state, Action<object> enter, Action exit)
        {
            enterActions[state] = enter;
            exitActions[state] = exit;
        }

        public void SetState(TState state, object data)
        {
            // No exit runs on the first SetState, and setting the current state again runs its
            // exit and then its enter. An unregistered state throws in the enter lookup, after the
            // old state's exit has already run.
            if (hasState)
            {
                exitActions[State]();
            }
            State = state;
            hasState = true;
            enterActions[state](data);
        }
    }
}
