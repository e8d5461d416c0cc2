/*
 * Turns free touch input into runner commands: a tap raises Jump, and a drag is converted to world
 * space and raises at most one MoveUp or MoveDown per touch. OnBegun resets the once-per-touch
 * flag when a new touch goes down, and OnSwipe forwards every drag sample as a raw Move before
 * testing it against the threshold.
 */
using Game.Assets.Scripts.Core.Behaviours;
using UnityEngine;

namespace Game.Assets.Scripts.View {
    public class ScreenMoveJumpPlayerInput : BattletoadsRunPlayerInput {
        private readonly float _threshold = -1;
        /// <summary>
        /// Set after the first lane-change event of a touch and cleared on the next touch-down, so
        /// one drag yields one lane change.
        /// </summary>
        private bool _oneswipe;
        
        public ScreenMoveJumpPlayerInput(float threshold) {
            _threshold = threshold;
        }

        public override void Init() {
            base.Init();

            InputManager.AddFreeTapHandler(OnTap);
            InputManager.AddFreeMoveHandler(OnSwipe);
            InputManager.AddFreeDownHandler(OnBegun);
        }

        protected override void Update() {
            base.Update();
        }

        private void OnSwipe(ManipulatorInfo manipulatorInfo) {
            InvokeMoveHandler(manipulatorInfo);

            // Steps back by the frame's screen delta to get the drag position one sample earlier.
            var prevScreenPosition = (manipulatorInfo.ScreenPosition - manipulatorInfo.DeltaScreenPosition);

            var prevWorld = Camera.main.ScreenToWorldPoint(prevScreenPosition);
            var newWorld = Camera.main.ScreenToWorldPoint(manipulatorInfo.ScreenPosition);

            // Only y is a true world delta here; OnMove reads nothing but y, so the absolute x and
            // z carried over from newWorld do not matter.
            var worldDelta = newWorld - new Vector3(0, prevWorld.y, 0);

            OnMove(worldDelta);
        }

        void OnBegun(ManipulatorInfo manipulatorInfo) {
            _oneswipe = false;
        }

        void OnMove(Vector2 delta) {
            // The threshold applies to each drag sample, not the total drag; with 0.1, a sample
            // moving 0.05 world units is ignored and one moving -0.2 raises MoveDown once.
            if (Mathf.Abs(delta.y) < _threshold) return;
            if (delta.y < 0) {
                if (!_oneswipe) {
                    _oneswipe = true;
                    InvokeMoveDownHandler(delta);
                }
            } else {
                if (!_oneswipe) {
                    _oneswipe = true;
                    InvokeMoveUpHandler(delta);
                }
            }
        }
        
        void OnTap(ManipulatorInfo manipulatorInfo) {
            InvokeJumpHandler();
        }
    }
}
