/*
 * Small helpers for duplicate-free handler lists, handler invocation, half-open range checks and
 * progress-based speed interpolation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Game.Assets.Scripts.Common
{
    public static class Utilities
    {
        public static void AddHandlerToIEnumerable<T>(ICollection<T> handlers, T handler)
        {
            if (!handlers.Contains(handler))
            {
                handlers.Add(handler);
            }
        }

        public static void RemoveHandlerToIEnumerable<T>(ICollection<T> handlers, T handler)
        {
            handlers.Remove(handler);
        }

        public static void InvokeHandlers<T>(IEnumerable<Action<T>> handlers, T value)
        {
            // Iterates over a copy, so a handler may add or remove handlers while the list is
            // being invoked.
            foreach (var handler in handlers.ToArray())
            {
                handler(value);
            }
        }

        /// <summary>
        /// The range is half-open: a value equal to max falls outside it.
        /// </summary>
        public static bool CheckNumberInRange(float value, float min, float max)
        {
            return value >= min && value < max;
        }

        public static float GetProgresValue(float value, float min, float max)
        {
            // Gives the fraction of the way from min to max, without clamping: 15 in [10, 20]
            // gives 0.5 and 25 gives 1.5. A range where max is not above min returns 1.
            return max > min ? (value - min) / (max - min) : 1f;
        }

        public static float GetCurSpeed(float progress, float minSpeed, float maxSpeed)
        {
            return Mathf.Lerp(minSpeed, maxSpeed, progress);
        }
    }
}
