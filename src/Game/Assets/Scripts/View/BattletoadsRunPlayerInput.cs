/*
 * Declares the input events that the runner character listens to: a raw move with its manipulator
 * info, vertical swipes up or down with a delta, and a jump. Subclasses raise them through the
 * protected Invoke methods, which skip the call when nothing is subscribed.
 */
using System;
using Game.Assets.Scripts.Core.Behaviours;

namespace Game.Assets.Scripts.View
{
    public abstract class BattletoadsRunPlayerInput : LoopBehaviour
    {
        protected BattletoadsRunPlayerInput()
        {
        }

        public event Action<ManipulatorInfo> MoveHandler;
        public event Action<UnityEngine.Vector2> MoveUpHandler;
        public event Action<UnityEngine.Vector2> MoveDownHandler;
        public event Action JumpHandler;

        /// <summary>
        /// The null check means raising an event before any subscriber attaches is a silent no-op.
        /// </summary>
        protected void InvokeMoveUpHandler(UnityEngine.Vector2 delta)
        {
            if (MoveUpHandler != null) MoveUpHandler(delta);
        }

        protected void InvokeMoveDownHandler(UnityEngine.Vector2 delta)
        {
            if (MoveDownHandler != null) MoveDownHandler(delta);
        }
        
        protected void InvokeJumpHandler()
        {
            if (JumpHandler != null) JumpHandler();
        }

        protected void InvokeMoveHandler(ManipulatorInfo manipulatorInfo)
        {
            if (MoveHandler != null) MoveHandler(manipulatorInfo);
        }
    }
}
