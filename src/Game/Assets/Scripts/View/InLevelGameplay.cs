/*
 * Defines the level tuning data: a list of time windows, each mapping elapsed run time to a speed
 * range, stored in a ScriptableObject. InLevelGameplay exposes that asset through its view-model
 * base and turns a time into a speed for the level generator. GetData finds the first window
 * containing the time and interpolates inside it. It returns null when no window matches, which
 * the caller must handle.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Game.Assets.Scripts.Common;
using Game.Assets.Scripts.View.ViewModels;

namespace Game.Assets.Scripts.View
{
    [Serializable]
    public class InLevelGameplayModel
    {
        /// <summary>
        /// Window of elapsed run time, in the units of the caller's timer, that this entry covers.
        /// </summary>
        public MinMaxValue Time;
        /// <summary>
        /// Speed range crossed as time moves from Time.Min to Time.Max.
        /// </summary>
        public MinMaxValue Speed;

        public InLevelGameplayModel()
        {
            Time = new MinMaxValue();
            Speed = new MinMaxValue();
        }
    }

    [Serializable]
    public class InLevelGameplayData
    {
        public float Speed;
        public float AppearanceObstacleTime;
        public float AddObstacleTime;
        public int ObstaclePresentedOnTrackCount;
    }

    public class LevelModel : UnityEngine.ScriptableObject
    {
        public float ScoreMultiplier;
        public InLevelGameplayData StartWaySetting;
        public List<InLevelGameplayModel> WaySetting;
        public int ObstaclePresentedOnTrackCount;

        /// <summary>
        /// Smallest Time.Min across all windows, and 0 for an empty list. The first window's value
        /// is already part of the set, so adding it again through Concat does not change the
        /// result.
        /// </summary>
        public float GetWayMinTime()
        {
            if (WaySetting.Count == 0)
            {
                return 0;
            }

            float startVal = WaySetting.First().Time.Min;
            return WaySetting.Select(inLevelGameplayModel => inLevelGameplayModel.Time.Min).Concat(new[] { startVal }).Min();
        }

        /// <summary>
        /// Largest Time.Max across all windows, and 0 for an empty list.
        /// </summary>
        public float GetWayMaxTime()
        {
            if (WaySetting.Count == 0)
            {
                return 0;
            }

            float startVal = WaySetting.First().Time.Max;
            return WaySetting.Select(inLevelGameplayModel => inLevelGameplayModel.Time.Max).Concat(new[] { startVal }).Max();
        }

        public MinMaxValue GetWayTime()
        {
            return new MinMaxValue(GetWayMinTime(), GetWayMaxTime());
        }

        public void Dispose()
        {
            StartWaySetting = null;
            if (WaySetting != null)
            {
                WaySetting.Clear();
            }
            WaySetting = null;
        }
    }

    public class InLevelGameplay : ViewModelSO<LevelModel>
    {
        /// <summary>
        /// Setting name handed to the base class to locate the LevelModel asset.
        /// </summary>
        protected override string FilePath
        {
            get { return Dictionaries.LevelSettingName; }
        }

        public float ScoreMultiplier
        {
            get { return Model.ScoreMultiplier; }
        }

        public InLevelGameplayData StartWaySetting
        {
            get { return Model.StartWaySetting; }
        }


        /// <summary>
        /// Windows are checked in list order, and the first one whose range holds curTime decides
        /// the result, so overlapping windows resolve to the earlier one. Only Speed is filled in;
        /// the other fields stay 0. Null means no window covers curTime.
        /// </summary>
        public InLevelGameplayData GetData(float curTime)
        {
            foreach (InLevelGameplayModel ways in Model.WaySetting)
            {
                if (Utilities.CheckNumberInRange(curTime, ways.Time.Min, ways.Time.Max))
                {
                    float progress = Utilities.GetProgresValue(curTime, ways.Time.Min, ways.Time.Max);
                    InLevelGameplayData inLevelGameplayData = new InLevelGameplayData
                    {
                        Speed = Utilities.GetCurSpeed(progress, ways.Speed.Min, ways.Speed.Max)
                    };
                    return inLevelGameplayData;
                }
            }
            return null;
        }
    }
}
