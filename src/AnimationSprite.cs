/*
 * Plays frame-by-frame sprite animations on a UI Image, driven by one coroutine at a time.
 * PlayAnimation stops any running coroutine, stores the optional end callback and starts the
 * coroutine for the set whose animationID matches the name. Looping sets cycle their frames until
 * stopped; other sets show each frame once, invoke the end callback and finish. With selfInit set,
 * the first set in the list plays on Start.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class AnimationSprite : MonoBehaviour
{
    [SerializeField]
    private List<AnimationSet> animationSetsList = new List<AnimationSet>();

    [SerializeField]
    private bool selfInit;
    public Action animationEndEvent;

    private Coroutine currentAnimation;

    private Image image;

    private void Start()
    {
        if (!selfInit)
        {
            return;
        }
        var id = animationSetsList[0].animationID;
        PlayAnimation(id);
    }

    public void PlayAnimation(string animationName, Action animationEndEvent = null)
    {
        // StopAnimation clears animationEndEvent, so the new callback has to be assigned after
        // this call or it would be wiped.
        StopAnimation();
        this.animationEndEvent = animationEndEvent;
        var animationSet = animationSetsList.Find((AnimationSet item) => item.animationID == animationName);
        currentAnimation = StartCoroutine(Animation(animationSet));
    }

    private IEnumerator Animation(AnimationSet animationSet)
    {
        image = image ?? GetComponent<Image>();
        var currentFrame = 0;
        while (true)
        {
            if (animationSet.isLoop)
            {
                var frame = animationSet.frames[currentFrame];
                image.overrideSprite = frame.GetSprite();
                yield return new WaitForSeconds(frame.GetDelay());
                // Mathf.Repeat wraps the index: with 4 frames, frame 3 is followed by frame 0.
                currentFrame = (int)Mathf.Repeat(currentFrame + 1, animationSet.frames.Length);
                continue;
            }

            if (currentFrame < animationSet.frames.Length)
            {
                var frame = animationSet.frames[currentFrame];
                image.overrideSprite = frame.GetSprite();
                yield return new WaitForSeconds(frame.GetDelay());
                currentFrame++;
                continue;
            }

            // Reached only by non-looping sets, after the last frame's delay has elapsed.
            if (animationEndEvent != null)
            {
                animationEndEvent();
            }

            yield break;
        }
    }

    public void StopAnimation()
    {
        if (currentAnimation != null)
        {
            StopCoroutine(currentAnimation);
        }
        animationEndEvent = null;
    }
}
