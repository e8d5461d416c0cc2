/*
 * Shared view-model types: an ID interface, an empty container base, a serializable min/max pair,
 * and JSON decoders for a camera's field-mode settings.
 */
using System;
using Game.Assets.Scripts.Core.Json;
using UnityEngine;

namespace Game.Assets.Scripts.View.ViewModels
{
    public interface IHasId
    {
        string Id { get; }
    }

    public abstract class ChildrenContainer
    {
    }

    [Serializable]
    public class MinMaxValue
    {
        public float Min;
        public float Max;

        public MinMaxValue()
        {
        }

        public MinMaxValue(float min, float max)
        {
            Min = min;
            Max = max;
        }
    }

    public partial class GameCameraViewModel
    {
        /// <summary>
        /// Reads the child objects fovSize, originalPosition and originalRotation in that order. A
        /// missing child throws, and any ref arguments assigned before it keep their new values.
        /// </summary>
        private static void DecodeFieldModeSetting(JsonData node, ref MinMaxValue fovSize, ref Vector3 originalPosition, ref Vector3 originalRotation)
        {
            fovSize = DecodeMinMaxValue(node.GetNode("fovSize", '/'));
            originalPosition = DecodeVector3(node.GetNode("originalPosition", '/'));
            originalRotation = DecodeVector3(node.GetNode("originalRotation", '/'));
        }

        private static MinMaxValue DecodeMinMaxValue(JsonData node)
        {
            return new MinMaxValue(node.GetFloat("Min"), node.GetFloat("Max"));
        }

        /// <summary>
        /// Expects numeric x, y and z fields.
        /// </summary>
        private static Vector3 DecodeVector3(JsonData node)
        {
            return new Vector3(node.GetFloat("x"), node.GetFloat("y"), node.GetFloat("z"));
        }
    }
}
