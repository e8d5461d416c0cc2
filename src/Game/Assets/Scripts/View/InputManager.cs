/*
 * Turns the primary mouse button into down, move and tap events for handlers kept in static lists.
 * As a loop object it polls every frame: a press sends down and remembers the point, dragging
 * sends move, and a release near the press point sends tap. Handlers are shared by all instances
 * and cleared by Dispose.
 */
using System;
using System.Collections.Generic;
using Game.Assets.Scripts.Common;
using Game.Assets.Scripts.Core.Behaviours;
using UnityEngine;

namespace Game.Assets.Scripts.View
{
    public class ManipulatorInfo
    {
        public Vector2 ScreenPosition { get; private set; }
        public Vector2 DeltaScreenPosition { get; private set; }

        public ManipulatorInfo(Vector2 screenPosition, Vector2 deltaScreenPosition)
        {
            ScreenPosition = screenPosition;
            DeltaScreenPosition = deltaScreenPosition;
        }
    }

    public class InputManager : LoopBehaviour
    {
        /// <summary>
        /// The largest distance, in screen pixels, between press and release that still counts as a
        /// tap.
        /// </summary>
        private const float TapDistance = 10f;

        private static readonly List<Action<ManipulatorInfo>> TapHandlers = new List<Action<ManipulatorInfo>>();
        private static readonly List<Action<ManipulatorInfo>> MoveHandlers = new List<Action<ManipulatorInfo>>();
        private static readonly List<Action<ManipulatorInfo>> DownHandlers = new List<Action<ManipulatorInfo>>();

        private Vector2 downPosition;
        private Vector2 lastPosition;

        public static void AddFreeTapHandler(Action<ManipulatorInfo> handler)
        {
            Utilities.AddHandlerToIEnumerable(TapHandlers, handler);
        }

        public static void AddFreeMoveHandler(Action<ManipulatorInfo> handler)
        {
            Utilities.AddHandlerToIEnumerable(MoveHandlers, handler);
        }

        public static void AddFreeDownHandler(Action<ManipulatorInfo> handler)
        {
            Utilities.AddHandlerToIEnumerable(DownHandlers, handler);
        }

        protected override void Update()
        {
            Vector2 position = Input.mousePosition;

            if (Input.GetMouseButtonDown(0))
            {
                downPosition = position;
                lastPosition = position;
                Utilities.InvokeHandlers(DownHandlers, new ManipulatorInfo(position, Vector2.zero));
            }
            else if (Input.GetMouseButton(0) && position != lastPosition)
            {
                // The delta is measured from the last reported position, not from the press, so a
                // drag reports a series of small steps.
                var delta = position - lastPosition;
                lastPosition = position;
                Utilities.InvokeHandlers(MoveHandlers, new ManipulatorInfo(position, delta));
            }
            else if (Input.GetMouseButtonUp(0) && (position - downPosition).magnitude < TapDistance)
            {
                Utilities.InvokeHandlers(TapHandlers, new ManipulatorInfo(position, Vector2.zero));
            }
        }

        public override void Dispose()
        {
            TapHandlers.Clear();
            MoveHandlers.Clear();
            DownHandlers.Clear();
            base.Dispose();
        }
    }
}
