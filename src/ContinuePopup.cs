/*
 * Continue offer with a countdown. Show opens the panel and starts the countdown. Tapping the
 * video button while an ad video is available stops the countdown, hides the popup and calls
 * ContinueGame. If the countdown runs out instead, the popup hides itself and calls RestartGame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ContinuePopup : MonoBehaviour
{
    [SerializeField] private GameObject panel;
    [SerializeField] private Button videoButton;
    [SerializeField] private Image fill;
    [SerializeField] private Text timerValue;

    [SerializeField] private int beforeClosingTime = 10;

    public Action ContinueGame;
    public Action RestartGame;

    private Coroutine waitTimer;

    private Image transparencyBG;

    private void Start()
    {
        // Show and Hide use this background image, so Start has to run before they are called.
        transparencyBG = GetComponent<Image>();

        Hide();
        videoButton.onClick.AddListener(() =>
        {
            // When no video is available the tap is ignored and the countdown keeps running.
            if(!Ads.IsVideoAvailable())
            {
                return;
            }

            if (ContinueGame != null)
            {
                if (waitTimer != null)
                {
                    StopCoroutine(waitTimer);
                }
                Hide();
                ContinueGame();
            }
        });
    }

    public void Show()
    {
        transparencyBG.enabled = true;

        panel.SetActive(true);

        UpdateTimerView(0);

        // Stopping the old coroutine means that showing the popup again restarts the countdown
        // from full.
        if (waitTimer != null)
        {
            StopCoroutine(waitTimer);
        }
        waitTimer = StartCoroutine(CloseTimer());
    }

    public void Hide()
    {
        transparencyBG.enabled = false;

        panel.SetActive(false);

        if (waitTimer != null)
        { 
            StopCoroutine(waitTimer);
        }
    }

    private IEnumerator CloseTimer()
    {
        float currentTime = 0;

        // With beforeClosingTime 10, after 2.5 seconds the value is 0.25. That gives a fill of
        // 0.75 and a label of 10 - 2 = "8 sec".
        while (currentTime < beforeClosingTime)
        {
            UpdateTimerView(currentTime / beforeClosingTime);
            currentTime += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        UpdateTimerView(1);
        waitTimer = null;
        Hide();
        // Called without a null check, so RestartGame has to be assigned before the countdown can
        // finish.
        RestartGame();
    }

    private void UpdateTimerView(float value)
    {
        fill.fillAmount = 1.0f - value;
        timerValue.text = (beforeClosingTime - (int)(beforeClosingTime * value)).ToString() + " sec";
    }
}
