/*
 * Finish-screen offer of a free Gold egg, gated by a countdown that the NotificationsManager
 * keeps. State 0 shows the remaining time with the button disabled, and state 1 enables the button
 * to collect. The ButtonTimer coroutine polls the manager once a second and updates the label
 * until the stored time stamp passes; it then switches to state 1 and sets timeIsOver. Collecting
 * grants a golden egg worth the stored NotifiactionCoins, clears the repeating time stamp,
 * increments FreeGiftCounter and starts the next timer, whose length is taken from
 * timeIntervalsInSeconds by that counter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Game.Assets.Scripts.View;
using GaltaNo.Analytics;
using UnityEngine;
using UnityEngine.UI;

public class FreeCoinsBanner : FinishGameScreen.Banner
{
    [SerializeField]
    private EggShopController eggShopController = null;
    [SerializeField]
    private int[] timeIntervalsInSeconds;

    private Text value;

    private NotificationsManager notificationManager;

    private bool timeIsOver;

    private Coroutine buttonTimerCoroutine;

    protected override void OnShow()
    {
        base.OnShow();

        // Stopping first leaves only one countdown coroutine running when the banner is shown
        // again.
        StopTimer();
        buttonTimerCoroutine = StartCoroutine(ButtonTimer());
    }

    public override float GetProbability()
    {
        // Indexed directly by state, so probability needs one entry for the waiting state (0) and
        // one for the ready state (1).
        return probability[state];
    }

    protected override void OnInit()
    {
        value = content[0].GetComponent<Text>();
        notificationManager = FindObjectOfType<NotificationsManager>();
        // A running timer resumes the countdown. With no timer and no gift collected yet, the
        // first gift is offered at once and its coin amount is fixed now.
        if (notificationManager.TimerIsStarted())
        {
            StopTimer();
            buttonTimerCoroutine = StartCoroutine(ButtonTimer());
        }
        else if (ERProfileStorageManager.Instance.FreeGiftCounter == 0)
        {
            ERProfileStorageManager.Instance.NotifiactionCoins = eggShopController.GetGoldenCoins();
            SetGetButtonTitle();
            timeIsOver = true;
        }
    }

    protected override void OnSelected()
    {
        Analytics.SendEvent("FinishOfferSelected", new Dictionary<string, object>()
        {
            {"gameID", LevelGenerator.gameID},
            {"offerID", GetType().ToString()},
            { "slotIndex", slotIndex}
        }, EnumPriority.High);
        if (timeIsOver)
        {
            Analytics.SendEvent("ChestCollected", new Dictionary<string, object>()
            {
                {"gameID", LevelGenerator.gameID},
                {"chestType", EggsTypes.Gold.ToString()},
                {"reason", GetType().ToString()},
            }, EnumPriority.Medium);
            eggShopController.GetGoldenEgg(ERProfileStorageManager.Instance.NotifiactionCoins);
            StopTimer();
            ERProfileStorageManager.Instance.RepeatingCoinsTimeStamp = string.Empty;
            timeIsOver = false;
            ERProfileStorageManager.Instance.FreeGiftCounter++;
            StartCoinsTimer();
            UpdateFinishScreen.Invoke();
        }
        else if (ERProfileStorageManager.Instance.FreeGiftCounter == 0)
        {
            StartCoinsTimer();
        }
    }

    private void StopTimer()
    {
        if (buttonTimerCoroutine != null)
        {
            StopCoroutine(buttonTimerCoroutine);
            buttonTimerCoroutine = null;
        }
    }

    private IEnumerator ButtonTimer()
    {
        while (true)
        {
            if (!notificationManager.TimerIsStarted())
            {
                yield break;
            }

            var timeStamp = notificationManager.CheckTimer();

            // Once the stored time has passed, the coroutine clears its own handle before ending,
            // so StopTimer has no finished coroutine to stop.
            if (timeStamp < DateTime.Now)
            {
                SetGetButtonTitle();
                timeIsOver = true;
                buttonTimerCoroutine = null;
                yield break;
            }

            button.interactable = false;
            state = 0;
            ShowContent(state);
            var span = timeStamp - DateTime.Now;
            value.text = ToReadableString(span);
            if (span.TotalSeconds <= 1)
            {
                notificationManager.CancelFreeMoneyNotification();
            }
            yield return new WaitForSeconds(1f);
        }
    }

    private void StartCoinsTimer()
    {
        // Example: with intervals {60, 300, 900}, a counter of 1 picks 300, and any counter of 3
        // or more reuses the last value, 900.
        int time = timeIntervalsInSeconds[timeIntervalsInSeconds.Length - 1];
        if (ERProfileStorageManager.Instance.FreeGiftCounter < timeIntervalsInSeconds.Length)
        {
            time = timeIntervalsInSeconds[ERProfileStorageManager.Instance.FreeGiftCounter];
        }
        ERProfileStorageManager.Instance.NotifiactionCoins = eggShopController.GetGoldenCoins();
        notificationManager.StartMoneyTimer(time);
        // The countdown coroutine starts only if the manager reports that the timer is running.
        if (notificationManager.TimerIsStarted())
        {
            buttonTimerCoroutine = StartCoroutine(ButtonTimer());
        }
    }

    private void SetGetButtonTitle()
    {
        button.interactable = true;
        state = 1;
        ShowContent(state);
    }

    private string ToReadableString(TimeSpan span)
    {
        // Only the largest non-zero unit is shown, as two digits: 1 h 20 m reads "01 h" and 45 s
        // reads "45 s". Duration() tests the absolute value, while the printed part keeps the
        // span's sign.
        var formatted = string.Format("{0}", span.Duration().Hours > 0 ? string.Format("{0:00} h", span.Hours) :
                                                span.Duration().Minutes > 0 ? string.Format("{0:00} m", span.Minutes) :
                                                span.Duration().Seconds > 0 ? string.Format("{0:00} s", span.Seconds) :
                                                string.Empty);

        if (formatted.EndsWith(", "))
        {
            formatted = formatted.Substring(0, formatted.Length - 2);
        }
        // A span under one second produces no text, so "0 s" is shown instead.
        if (string.IsNullOrEmpty(formatted))
        {
            formatted = "0 s";
        }
        return formatted;
    }
}
