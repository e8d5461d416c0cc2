/*
 * Button that runs a supplied boost action once each time it is shown. Init wires the click so
 * that it disables the button and then invokes the action. Show puts the button back at the
 * anchored position captured in Init. Hide disables the button and slides it out to the left over
 * hideTime seconds, then deactivates it and resets its layout.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;


public class DistanceBooster : MonoBehaviour
{
    public static int SCORE = 100;

    [SerializeField] private Button booster;
    [SerializeField] private float hideTime = 0.5f;
    private Vector2 startPosition = Vector2.zero;
    public int startTime;
    private RectTransform boosterRectTransform;

    public void Init(Action boost)
    {
        // Captures the starting anchored position once here, and every later Show restores it.
        boosterRectTransform = booster.transform as RectTransform;
        startPosition = boosterRectTransform.anchoredPosition;
        booster.onClick.AddListener(() =>
        {
            booster.interactable = false;
            boost();
        });
    }

    public void Show()
    {
        boosterRectTransform.anchoredPosition = startPosition;
        booster.interactable = true;
        booster.gameObject.SetActive(true);
    }

    public void Hide()
    {
        booster.interactable = false;
        StartCoroutine(HideAnimation());
    }

    private IEnumerator HideAnimation()
    {
        float currentTime = 0;

        // The world position is saved before the pivot and anchors change and written back
        // afterwards. This keeps the button where it appears on screen while its coordinates
        // switch to the left-middle anchor and the right-edge pivot.
        Vector3 tempPos = boosterRectTransform.position;
        boosterRectTransform.pivot = new Vector2(1.0f, 0.5f);
        boosterRectTransform.anchorMax = new Vector2(0.0f, 0.5f);
        boosterRectTransform.anchorMin = new Vector2(0.0f, 0.5f);

        boosterRectTransform.position = tempPos;

        // The slide starts from the current anchored x plus half the button width. It ends at x 0
        // from the left anchor, where the right-edge pivot places the whole button just off the
        // parent's left side.
        Vector2 position = new Vector2(boosterRectTransform.anchoredPosition.x + boosterRectTransform.rect.width * 0.5f, boosterRectTransform.anchoredPosition.y);
        while (currentTime < hideTime)
        {
            boosterRectTransform.anchoredPosition = Vector2.Lerp(position, new Vector2(0, startPosition.y), currentTime / hideTime);
            currentTime += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }

        booster.gameObject.SetActive(false);
        // Resets to a centred pivot and centred anchors at zero, so the next Show starts from a
        // known layout before startPosition is applied.
        boosterRectTransform.pivot = new Vector2(0.5f, 0.5f);
        boosterRectTransform.anchorMax = new Vector2(0.5f, 0.5f);
        boosterRectTransform.anchorMin = new Vector2(0.5f, 0.5f);
        boosterRectTransform.anchoredPosition = new Vector2(0, 0);
    }
}
