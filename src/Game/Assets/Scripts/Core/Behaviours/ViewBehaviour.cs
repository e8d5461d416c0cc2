/*
 * A loop object that owns a scene object, instantiated during Init from the Resources prefab at
 * TemplatePath and destroyed on Dispose.
 */
using UnityEngine;

namespace Game.Assets.Scripts.Core.Behaviours
{
    public abstract class ViewBehaviour : LoopBehaviour
    {
        protected abstract string TemplatePath { get; }

        public GameObject View { get; private set; }

        public override void Init()
        {
            base.Init();
            View = Object.Instantiate(Resources.Load<GameObject>(TemplatePath));
            // Runs after View is assigned, so subclasses can set the view up here.
            InitView();
        }

        protected virtual void InitView()
        {
        }

        public override void Dispose()
        {
            if (View != null)
            {
                Object.Destroy(View);
            }
            View = null;
            base.Dispose();
        }
    }
}
