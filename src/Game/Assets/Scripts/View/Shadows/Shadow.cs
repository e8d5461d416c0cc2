/*
 * Shows a shadow sprite whose look comes from a table entry for its type, and can move the shadow
 * after a target transform each frame. Every Shadow shares one static ShadowModel, created on the
 * first Init. Init builds the sprite from the model and starts not following. StartFollowTarget
 * and StopFollowTarget switch the per-frame tracking done in Update, which copies the whole
 * position or only its x.
 */
using Game.Assets.Scripts.Core.Behaviours;
using Game.Assets.Scripts.Common;
using UnityEngine;

namespace Game.Assets.Scripts.View.Shadows
{
    public class Shadow : ViewBehaviour
    {
        /// <summary>
        /// Static, so it is built once and shared by every Shadow for the life of the program.
        /// </summary>
        static ShadowModel _shadowModel;
        private Transform _bodyTransform;
        private Transform _targetTransform;
        private bool _onlyX;

        /// <summary>
        /// Type must be set before Init, because InitSprite looks it up in the model.
        /// </summary>
        public Shadow(ShadowType type)
        {
            Type = type;
        }

        protected override string TemplatePath
        {
            get { return "Prefabs/Shadow"; }
        }

        protected SpriteRenderer SpriteRenderer { get; private set; }

        public ShadowType Type { get; private set; }


        public bool IsFollowing { get; private set; }

        public override void Init()
        {
            base.Init();

            if (_shadowModel == null)
            {
                _shadowModel = new ShadowModel();
                _shadowModel.Init();
            }

            _bodyTransform = View.GetComponent<Transform>("Body");
            SpriteRenderer = _bodyTransform.gameObject.GetOrAddComponent<SpriteRenderer>();
            
            InitSprite();

            StopFollowTarget();
        }

        void InitSprite()
        {
            // Only types added by ShadowModel.Init have entries; any other type throws here.
            var shadowData = _shadowModel.ShadowContexts[Type];
            
            string path = shadowData.SpritePath;
            Sprite sprite = Resources.Load<Sprite>(path);

            SpriteRenderer.sprite = sprite;
            // Fixed sorting order for every shadow, regardless of lane.
            SpriteRenderer.sortingOrder = 9;

            _bodyTransform.localPosition = shadowData.BodyLocalPosition;
            _bodyTransform.localScale = shadowData.BodyScale;
        }

        public void SetPosition(Vector3 position)
        {
            View.transform.position = position;
        }

        public void StartFollowTarget(Transform target, bool onlyX = false)
        {
            IsFollowing = true;
            _targetTransform = target;
            _onlyX = onlyX;
        }

        public void StopFollowTarget()
        {
            IsFollowing = false;
            _targetTransform = null;
            _onlyX = false;
        }


        protected override void Update()
        {
            if (!IsFollowing)
                return;

            // With onlyX the shadow keeps its own height and depth and follows only horizontally.
            View.transform.position = _onlyX
                ? new Vector3(_targetTransform.position.x, View.transform.position.y, View.transform.position.z)
                : _targetTransform.position;
        }

        public override void Dispose()
        {
            SpriteRenderer = null;
            base.Dispose();
        }
    }
}
