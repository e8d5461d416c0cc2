/*
 * Base for objects placed on the road. Init records the way, sets a sorting order unless the
 * object keeps its own, and starts a blinking coroutine. When blinking ends the object is
 * reparented to its moving point and LateUpdate slides it left at the speed set by OnSetSpeed.
 * Stop halts the movement.
 */
using UnityEngine;
using Game.Assets.Scripts.Common;
using System;
using System.Collections;

public class RoadObject : MonoBehaviour
{
    [SerializeField] private AnimationCurve curve;
    [SerializeField] private int blinkCount = 10;
    [SerializeField] private float blinkingPhasesTime = 0.25f;
    
    [SerializeField] public Ways way;

    protected SpriteRenderer spriteRenderer;
    
    private Transform movingPoint;
    private bool isInMotion;
    private float speed;

    public void OnSetSpeed(float speed)
    {
        // Zero speed drops the sprite to sorting order 10.
        if (speed == 0 && spriteRenderer != null)
            spriteRenderer.sortingOrder = 10;

        this.speed = speed;
    }

    public int WayID { get; private set; }

    public void Init(Transform movingPoint, int wayID, bool selfOrder = true)
    {
        spriteRenderer = GetComponentInChildren<SpriteRenderer>();
        
        WayID = wayID;
        // The tree way gets order 10; other ways get 50 minus 10 per way id, so way 1 is 40 and
        // way 3 is 20, putting lower ids in front.
        if (!selfOrder)
            spriteRenderer.sortingOrder = way == Ways.tree ? 10 : 50 - 10 * WayID;
        
        this.movingPoint = movingPoint;
        StartCoroutine(Blinking(SetAlpha));
    }

    /// <summary>
    /// Each of blinkCount phases fades the alpha through the curve for blinkingPhasesTime,
    /// alternating out and in; the defaults give 10 phases of 0.25 seconds, about 2.5 seconds,
    /// ending visible because the count is even.
    /// </summary>
    IEnumerator Blinking(Action<float> setAlpha)
    {
        bool startIsVisible = true;

        float currentTime = 0;
        
        for (int i = 0; i < blinkCount; i++)
        {
            while (currentTime < blinkingPhasesTime)
            {
                setAlpha(curve.Evaluate(startIsVisible ? 1 - currentTime / blinkingPhasesTime : currentTime / blinkingPhasesTime));
                currentTime += Time.deltaTime;
                yield return new WaitForEndOfFrame();
            }

            currentTime = 0;
            setAlpha(startIsVisible ? 0 : 1);
            startIsVisible = !startIsVisible;
        }

        isInMotion = true;
        // Passing false keeps the local position, so the object lands at the moving point's origin
        // offset by its current local position.
        transform.SetParent(movingPoint, false);

    }


    protected void SetAlpha(float alpha)
    {
        spriteRenderer.color = new Color(spriteRenderer.color.r,
            spriteRenderer.color.g, spriteRenderer.color.b, alpha);
    }

    protected void Stop()
    {
        isInMotion = false;
    }
    
    private void LateUpdate() {
        if (isInMotion) {
            // Translate defaults to local space, so the object moves left relative to its own
            // rotation at speed units per second.
            transform.Translate(speed * Vector3.left * Time.deltaTime);
        }
    }
}
