/*
 * Holds the display settings for each shadow type, keyed by type. Init fills in sprite path, scale
 * and local offset for the Loco and TripleWallInAir shadows, and Shadow reads these entries when
 * it builds its sprite. Dispose empties the table.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game.Assets.Scripts.View.Shadows
{
    public class ShadowModel: IDisposable
    {
        public readonly Dictionary<ShadowType, ViewModelControlledShadow> ShadowContexts;

        public ShadowModel()
        {
            ShadowContexts = new Dictionary<ShadowType, ViewModelControlledShadow>();
        }
        
        /// <summary>
        /// Uses Dictionary.Add, so a second Init on the same instance throws on the duplicate keys.
        /// </summary>
        public void Init()
        {
            var viewModelData = new ViewModelControlledShadow
            {
                SpritePath = "Textures/Characters/Shadow",
                BodyScale = new Vector3(8, 8, 1),
                BodyLocalPosition = new Vector3(0, 0, 0)
            };
            ShadowContexts.Add(ShadowType.Loco, viewModelData);
            
            viewModelData = new ViewModelControlledShadow
            {
                SpritePath = "Textures/Obstacles/obstacle_wall_top_trpl_shadow-copy",
                BodyScale = new Vector3(8, 9, 1),
                BodyLocalPosition = new Vector3(0, -1.3f, 0)
            };
            ShadowContexts.Add(ShadowType.TripleWallInAir, viewModelData);
        }

        public void Dispose()
        {
            ShadowContexts.Clear();
        }
    }

    public class ViewModelControlledShadow
    {
        public string SpritePath;
        public Vector3 BodyLocalPosition;
        public Vector3 BodyScale;
        public ShadowType Type;
    }
}
