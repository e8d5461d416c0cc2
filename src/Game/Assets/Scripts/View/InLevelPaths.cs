/*
 * Divides the vertical band between two Y borders into equal lanes and precomputes each lane's
 * centre Y plus sorting orders for ground and air layers. Every setter stores its value and
 * rebuilds all lists through Init, so the lists always match the current settings.
 */
using System;
using System.Collections.Generic;

namespace Game.Assets.Scripts.View
{
    public class InLevelPaths : IDisposable
    {
        public int Count;
        
        public float UpperPathsBorderPositionY;
        
        public float LowerPathsBorderPositionY;

        public List<float> Centers { get; private set; }

        public List<int> GroundOrderInLayer { get; private set; }
        public List<int> AirOrderInLayer { get; private set; }
        public int GroundOrderInLayerStart;
        public int AirOrderInLayerStart;
        public int OrderInLayerStep;

        public float WidthPath { get; private set; }

        public InLevelPaths()
        {
            Count = 3;

            UpperPathsBorderPositionY = -3.5f;
            LowerPathsBorderPositionY = -7.5f;

            GroundOrderInLayerStart = 10;
            AirOrderInLayerStart = 20;
            OrderInLayerStep = 10;

            Init();
        }

        /// <summary>
        /// With the defaults the band is |-3.5 - (-7.5)| = 4, split into 3 lanes of about 1.333.
        /// The centres are -4.167, -5.5 and -6.833, going down from the upper border. Ground orders
        /// are 10, 20, 30 and air orders 20, 30, 40. A Count of 0 leaves all lists empty.
        /// </summary>
        private void Init()
        {
            float wholeWidthPaths = Math.Abs(UpperPathsBorderPositionY - LowerPathsBorderPositionY);
            WidthPath = wholeWidthPaths / Count;

            float halfWidthPath = WidthPath / 2;

            if (Centers != null)
            {
                Centers.Clear();
            }

            if (GroundOrderInLayer != null)
            {
                GroundOrderInLayer.Clear();
            }

            Centers = new List<float>();

            GroundOrderInLayer = new List<int>();
            AirOrderInLayer = new List<int>();

            // Lanes are laid out downward from the upper border, so the upper border must have the
            // larger Y. The width alone comes out the same either way because of Math.Abs.
            float nextWidthPath = UpperPathsBorderPositionY - halfWidthPath;

            int groundNextOrderInLayer = GroundOrderInLayerStart;
            int airNextOrderInLayer = AirOrderInLayerStart;

            for (int i = 0; i < Count; i++)
            {
                Centers.Add(nextWidthPath);

                nextWidthPath -= WidthPath;

                GroundOrderInLayer.Add(groundNextOrderInLayer);
                groundNextOrderInLayer += OrderInLayerStep;

                AirOrderInLayer.Add(airNextOrderInLayer);
                airNextOrderInLayer += OrderInLayerStep;
            }
        }

        public void SetPathCount(int pathCount)
        {
            Count = pathCount;
            Init();
        }

        public void SetUpperPathsBorder(float y)
        {
            UpperPathsBorderPositionY = y;
            Init();
        }

        public void SetLowerPathsBorder(float y)
        {
            LowerPathsBorderPositionY = y;
            Init();
        }

        /// <summary>
        /// Only the ground start and the shared step change here; the air start keeps its value.
        /// </summary>
        public void SetOrderInLayer(int startValue, int stepValue)
        {
            GroundOrderInLayerStart = startValue;
            OrderInLayerStep = stepValue;
            Init();
        }

        public void Dispose()
        {
            if (Centers != null)
            {
                Centers.Clear();
                Centers = null;
            }

            if (GroundOrderInLayer != null)
            {
                GroundOrderInLayer.Clear();
                GroundOrderInLayer = null;
            }
        }
    }
}
