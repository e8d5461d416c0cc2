/*
 * Bundles the settings a level needs: fixed portrait-mode borders, the default three-lane layout,
 * and the gameplay speed data. LevelGenerator keeps the instance in a static property so other
 * code can reach it.
 */
using System;

using UnityEngine;

using Game.Assets.Scripts.View.ViewModels;

namespace Game.Assets.Scripts.View
{
    public class LevelContext : IDisposable
    {
        public InLevelBorders PortraitModeBorder;
        public InLevelPaths Paths;
        public InLevelGameplay Gameplay;

        public LevelContext()
        {
            PortraitModeBorder = new InLevelBorders
            {
                LocoBorders =
                {
                    UpperLeftCorner = new Vector2(-3.5f, 0),
                    BottomRightCorner = new Vector2(-3.5f, 0)
                },
                ObstaclesBorders =
                {
                    UpperLeftCorner = new Vector2(-30f, 90f),
                    BottomRightCorner = new Vector2(40f, -90f)
                },
                BacksBorders =
                {
                    UpperLeftCorner = new Vector2(-30f, 90f),
                    BottomRightCorner = new Vector2(30f, -90f)
                },
                HighlightObstaclePositionX = 5
            };

            Paths = new InLevelPaths();

            Gameplay = new InLevelGameplay();
        }

        public void Dispose()
        {
            Gameplay.Dispose();
        }
    }
}
