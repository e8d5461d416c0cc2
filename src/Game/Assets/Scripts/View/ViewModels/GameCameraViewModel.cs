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
            var node1 = data.GetNode("originalPosition", '/');
            var x1 = node1.GetFloat("x");
            var y1 = node1.GetFloat("y");
            var z1 = node1.GetFloat("z");

            OriginalPosition = new Vector3(x1, y1, z1);

            var node2 = data.GetNode("originalRotation", '/');
            var x2 = node2.GetFloat("x");
            var y2 = node2.GetFloat("y");
            var z2 = node2.GetFloat("z");

            OriginalRotation = new Vector3(x2, y2, z2);

            float min, max;

            var node3 = data.GetNode("fovSize", '/');
            min = node3.GetFloat("Min");
            max = node3.GetFloat("Max");

            FOVSize = new MinMaxValue(min, max);

            var node4 = data.GetNode("positionXForFOVSizeMax", '/');
            min = node4.GetFloat("Min");
            max = node4.GetFloat("Max");

            PositionXForFOVSizeMax = new MinMaxValue(min, max);

            var node5 = data.GetNode("positionYForFOVSizeMax", '/');
            min = node5.GetFloat("Min");
            max = node5.GetFloat("Max");

            PositionYForFOVSizeMax = new MinMaxValue(min, max);

            SpeedZoom = data.GetFloat("speedZoom");
            SpeedMove = data.GetFloat("speedMove");
            FarClipPlane = data.GetFloat("farClipPlane");

            var node6 = data.GetNode("backgroundLocalPosition", '/');
            var x3 = node6.GetFloat("x");
            var y3 = node6.GetFloat("y");
            var z3 = node6.GetFloat("z");

            BackgroundLocalPosition = new Vector3(x3, y3, z3);

            var node7 = data.GetNode("backgroundLocalRotation", '/');
            var x4 = node7.GetFloat("x");
            var y4 = node7.GetFloat("y");
            var z4 = node7.GetFloat("z");

            BackgroundLocalRotation = new Vector3(x4, y4, z4);

            var node8 = data.GetNode("backgroundLocalScale", '/');
            var x5 = node8.GetFloat("x");
            var y5 = node8.GetFloat("y");
            var z5 = node8.GetFloat("z");

            BackgroundLocalScale = new Vector3(x5, y5, z5);

            DecodeFieldModeSetting(data.GetNode("FieldMode12x8", '/'), ref FieldMode12x8FovSize, ref FieldMode12x8OriginalPosition, ref FieldMode12x8OriginalRotation);
            DecodeFieldModeSetting(data.GetNode("FieldMode10x6", '/'), ref FieldMode10x6FovSize, ref FieldMode10x6OriginalPosition, ref FieldMode10x6OriginalRotation);
            DecodeFieldModeSetting(data.GetNode("FieldMode8x4", '/'), ref FieldMode8x4FovSize, ref FieldMode8x4OriginalPosition, ref FieldMode8x4OriginalRotation);
            DecodeFieldModeSetting(data.GetNode("FieldMode6x2", '/'), ref FieldMode6x2FovSize, ref FieldMode6x2OriginalPosition, ref FieldMode6x2OriginalRotation);

            Debug.Log(string.Format("GameCameraViewModel :: FieldMode12x8 :: FieldMode12x8OriginalPosition = {0}, FieldMode12x8OriginalRotation = {1}", FieldMode12x8OriginalPosition, FieldMode12x8OriginalRotation));
            Debug.Log(string.Format("GameCameraViewModel :: FieldMode10x6 :: FieldMode10x6OriginalPosition = {0}, FieldMode10x6OriginalRotation = {1}", FieldMode10x6OriginalPosition, FieldMode10x6OriginalRotation));
            Debug.Log(string.Format("GameCameraViewModel :: FieldMode8x4 :: FieldMode8x4OriginalPosition = {0}, FieldMode8x4OriginalRotation = {1}", FieldMode8x4OriginalPosition, FieldMode8x4OriginalRotation));
        }
    }
}
