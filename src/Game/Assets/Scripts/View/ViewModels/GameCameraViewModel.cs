/*
 * Reads camera and background settings from a JSON node into read-only fields. These cover the
 * start position and rotation, a field-of-view range with matching X and Y position ranges, the
 * zoom and move speeds, the far clip distance and the background transform. There is also a
 * separate field-of-view range, position and rotation for each of four field modes. Nested values
 * are fetched by name with '/' as the path separator and decoded by DecodeVector3 and
 * DecodeMinMaxValue, and the base constructor stores the node key as Id before any of this runs.
 */
using Game.Assets.Scripts.Core.Json;
using UnityEngine;

namespace Game.Assets.Scripts.View.ViewModels
{
    public partial class GameCameraViewModel : ViewModel
    {
        public readonly Vector3 OriginalPosition;
        public readonly Vector3 OriginalRotation;
        public readonly  MinMaxValue FOVSize;
        public readonly  MinMaxValue PositionXForFOVSizeMax;
        public readonly  MinMaxValue PositionYForFOVSizeMax;
        public readonly  float SpeedZoom;
        public readonly  float SpeedMove;
        public readonly  float FarClipPlane;
        public readonly  Vector3 BackgroundLocalPosition;
        public readonly  Vector3 BackgroundLocalRotation;
        public readonly  Vector3 BackgroundLocalScale;

        /// <summary>
        /// Each field mode, named by its grid size, has its own field-of-view range, position and
        /// rotation, all set in the constructor.
        /// </summary>
        public readonly MinMaxValue FieldMode12x8FovSize;
        public readonly Vector3 FieldMode12x8OriginalPosition;
        public readonly Vector3 FieldMode12x8OriginalRotation;

        public readonly MinMaxValue FieldMode10x6FovSize;
        public readonly Vector3 FieldMode10x6OriginalPosition;
        public readonly Vector3 FieldMode10x6OriginalRotation;

        public readonly MinMaxValue FieldMode8x4FovSize;
        public readonly Vector3 FieldMode8x4OriginalPosition;
        public readonly Vector3 FieldMode8x4OriginalRotation;
        
        public readonly MinMaxValue FieldMode6x2FovSize;
        public readonly Vector3 FieldMode6x2OriginalPosition;
        public readonly Vector3 FieldMode6x2OriginalRotation;
        
        public GameCameraViewModel(JsonData data) : base(data)
        {
            OriginalPosition = DecodeVector3(data.GetNode("originalPosition", '/'));
            OriginalRotation = DecodeVector3(data.GetNode("originalRotation", '/'));

            FOVSize = DecodeMinMaxValue(data.GetNode("fovSize", '/'));
            PositionXForFOVSizeMax = DecodeMinMaxValue(data.GetNode("positionXForFOVSizeMax", '/'));
            PositionYForFOVSizeMax = DecodeMinMaxValue(data.GetNode("positionYForFOVSizeMax", '/'));

            // Plain numbers are read directly from the top level of the node.
            SpeedZoom = data.GetFloat("speedZoom");
            SpeedMove = data.GetFloat("speedMove");
            FarClipPlane = data.GetFloat("farClipPlane");

            BackgroundLocalPosition = DecodeVector3(data.GetNode("backgroundLocalPosition", '/'));
            BackgroundLocalRotation = DecodeVector3(data.GetNode("backgroundLocalRotation", '/'));
            BackgroundLocalScale = DecodeVector3(data.GetNode("backgroundLocalScale", '/'));

            // DecodeFieldModeSetting fills three read-only fields through ref, which C# allows
            // only inside the constructor, so these calls cannot be moved into another method.
            DecodeFieldModeSetting(data.GetNode("FieldMode12x8", '/'), ref FieldMode12x8FovSize, ref FieldMode12x8OriginalPosition, ref FieldMode12x8OriginalRotation);
            DecodeFieldModeSetting(data.GetNode("FieldMode10x6", '/'), ref FieldMode10x6FovSize, ref FieldMode10x6OriginalPosition, ref FieldMode10x6OriginalRotation);
            DecodeFieldModeSetting(data.GetNode("FieldMode8x4", '/'), ref FieldMode8x4FovSize, ref FieldMode8x4OriginalPosition, ref FieldMode8x4OriginalRotation);
            DecodeFieldModeSetting(data.GetNode("FieldMode6x2", '/'), ref FieldMode6x2FovSize, ref FieldMode6x2OriginalPosition, ref FieldMode6x2OriginalRotation);

            // Writes the decoded 12x8, 10x6 and 8x4 positions and rotations to the Unity console
            // each time a model is built.
            Debug.Log(string.Format("GameCameraViewModel :: FieldMode12x8 :: FieldMode12x8OriginalPosition = {0}, FieldMode12x8OriginalRotation = {1}", FieldMode12x8OriginalPosition, FieldMode12x8OriginalRotation));
            Debug.Log(string.Format("GameCameraViewModel :: FieldMode10x6 :: FieldMode10x6OriginalPosition = {0}, FieldMode10x6OriginalRotation = {1}", FieldMode10x6OriginalPosition, FieldMode10x6OriginalRotation));
            Debug.Log(string.Format("GameCameraViewModel :: FieldMode8x4 :: FieldMode8x4OriginalPosition = {0}, FieldMode8x4OriginalRotation = {1}", FieldMode8x4OriginalPosition, FieldMode8x4OriginalRotation));
        }
    }
}
