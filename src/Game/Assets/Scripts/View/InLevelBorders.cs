/*
 * Holds three axis-aligned world-space rectangles, one each for the character, obstacles and
 * backgrounds, plus an X position used for highlighting obstacles. Each rectangle is stored as an
 * upper-left and a bottom-right corner, and the Min/Max properties read X and Y from whichever
 * corner holds them.
 */
using System;

using UnityEngine;

namespace Game.Assets.Scripts.View
{
    public class InLevelBorders : IDisposable
    {
        public Borders LocoBorders;
        public Borders ObstaclesBorders;
        public Borders BacksBorders;

        /// <summary>
        /// Default of 12; LevelContext sets it to 5 for portrait mode.
        /// </summary>
        public float HighlightObstaclePositionX = 12;
        
        public InLevelBorders()
        {
            LocoBorders = new Borders();
            ObstaclesBorders = new Borders();
            BacksBorders = new Borders();
        }

        public void Dispose()
        {
            LocoBorders = null;
            BacksBorders = null;
            ObstaclesBorders = null;
        }
    }
    
    public class Borders
    {
        public Vector2 UpperLeftCorner;
        public Vector2 BottomRightCorner;

        public Borders()
        {
            UpperLeftCorner = new Vector2();
            BottomRightCorner = new Vector2();
        }

        /// <summary>
        /// Vector2 is a struct, so the copy gets its own corner values, and later changes to either
        /// object do not affect the other.
        /// </summary>
        public Borders(Borders borders)
        {
            UpperLeftCorner = borders.UpperLeftCorner;
            BottomRightCorner = borders.BottomRightCorner;
        }

        public float MinX
        {
            get { return UpperLeftCorner.x; }
        }

        public float MaxX
        {
            get { return BottomRightCorner.x; }
        }


        /// <summary>
        /// MinY comes from the bottom-right corner and MaxY from the upper-left one, so
        /// UpperLeftCorner.y must be the larger value for the names to hold.
        /// </summary>
        public float MinY
        {
            get { return BottomRightCorner.y; }
        }

        public float MaxY
        {
            get { return UpperLeftCorner.y; }
        }
    }
}
