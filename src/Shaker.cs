/*
 * Shakes a transform by random offsets for a short time and then puts it back. The rest position
 * is captured in Start. StartShaking restarts the coroutine, which jitters the local position once
 * per fixed update until its duration runs out.
 */
using System;
using System.Collections;
using UnityEngine;

public class Shaker : MonoBehaviour
{
    [SerializeField] private Transform objectTransform;
    
    [SerializeField] private float shakeDurationAfterTouch = 0.25f;

    [SerializeField] private float shakeAmount = 0.1f;
    [SerializeField] private float decreaseFactor = 1.0f;

    private Vector3 originalPos;

    private Coroutine currentShakeAnimation;

    void Start()
    {
        originalPos = objectTransform.localPosition;
    }
    
    public void StartShaking()
    {
        StopShaking();
        currentShakeAnimation = StartCoroutine(Shaking());
    }

    /// <summary>
    /// Stopping mid-shake leaves the transform at its last offset, since only a finished shake
    /// restores originalPos.
    /// </summary>
    public void StopShaking()
    {
        if (currentShakeAnimation != null)
        {
            StopCoroutine(currentShakeAnimation);
            currentShakeAnimation = null;
        }
        
    }
    
    IEnumerator Shaking()
    {
        float shakeDuration = shakeDurationAfterTouch;
        
        // Duration falls by deltaTime times decreaseFactor, so the defaults shake for 0.25
        // seconds; a larger factor shortens it.
        while (shakeDuration > 0)
        {
            Vector3 tempShake = originalPos + UnityEngine.Random.insideUnitSphere * shakeAmount;
            // Depth is forced to 0 while shaking and restored only at the end.
            objectTransform.localPosition = new Vector3(tempShake.x, tempShake.y, 0);

            shakeDuration -= Time.deltaTime * decreaseFactor;
            yield return new WaitForFixedUpdate();
        }

        objectTransform.localPosition = originalPos;
        currentShakeAnimation = null;
    }
}
