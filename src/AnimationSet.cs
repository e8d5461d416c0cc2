/*
 * A serializable animation description: an ID, a loop flag and an ordered array of frames, each
 * pairing a sprite with how long it is held.
 */
using System;
using UnityEngine;

[Serializable]
public class AnimationSet
{
    public string animationID;
    public bool isLoop;
    public AnimationFrame[] frames;

    [Serializable]
    public class AnimationFrame
    {
        public Sprite sprite;
        public float delay;

        public Sprite GetSprite()
        {
            return sprite;
        }

        public float GetDelay()
        {
            return delay;
        }
    }
}
