/*
 * Schedules local notifications through NotificationManager: retention reminders at one, three and
 * seven days, re-created on start and whenever the app is paused, plus a free-coins notification
 * tied to a stored timestamp. The timestamp in ERProfileStorageManager is empty while no coin
 * timer runs; StartMoneyTimer fills it only then, and CheckTimer parses it back. Every
 * notification is sent through AndroidNotification with a fixed id per kind.
 */
using System;
using System.Collections;
using UnityEngine;

public class NotificationsManager : MonoBehaviour
{
    /// <summary>
    /// Seconds in one day (24 × 60 × 60).
    /// </summary>
    private const int ONE_DAY_EVENT_TIME = 86400;
    private const int THREE_DAY_EVENT_TIME = ONE_DAY_EVENT_TIME * 3;
    private const int SEVEN_DAY_TIME = ONE_DAY_EVENT_TIME * 7;

    private const int FREE_MONEY_INDEX = 0;
    /// <summary>
    /// Notification ids; the free-coins notification uses 0.
    /// </summary>
    private const int ONE_DAY_EVENT_INDEX = 1;
    private const int THREE_DAY_EVENT_INDEX = 3;
    private const int SEVEN_DAY_INDEX = 7;

    private const string IOS_NOTIFICATION_TITLE = "Raptor Race";
    private const string FREE_COINS_TEXT = "Cash is King! Collect your coins before they go EXTINCT!";
    private const string ONE_DAY_EVENT = "Race new raptors! Available now!";
    private const string THREE_DAY_EVENT = "Ready, Steady, GO ~ APOCALYPSE EVENT!";
    private const string SEVEN_DAY_EVENT = "A new commander has arrived. Check it out!";

    private Coroutine editorNotification;

    void Start()
    {
        RestartRetentionDayNotifications();
    }

    private void OnApplicationPause(bool pauseStatus)
    {
        // Re-creating on each pause restarts the countdowns from the moment the player leaves the
        // app.
        if(pauseStatus)
            RestartRetentionDayNotifications();
    }

    public void RestartRetentionDayNotifications()
    {
        CreateNotification(ONE_DAY_EVENT_TIME, ONE_DAY_EVENT, ONE_DAY_EVENT_INDEX);
        CreateNotification(THREE_DAY_EVENT_TIME, THREE_DAY_EVENT, THREE_DAY_EVENT_INDEX);
        CreateNotification(SEVEN_DAY_TIME, SEVEN_DAY_EVENT, SEVEN_DAY_INDEX);
    }

    public void StartMoneyTimer(int seconds)
    {
        // A timer that is already running is neither restarted nor extended.
        if (ERProfileStorageManager.Instance.RepeatingCoinsTimeStamp.Equals(string.Empty))
        {
            DateTime newTime = DateTime.Now.AddSeconds(seconds);
            ERProfileStorageManager.Instance.RepeatingCoinsTimeStamp = newTime.ToString();
            CreateCoinsNotification(seconds);
        }
    }

    /// <summary>
    /// Call only when TimerIsStarted is true, since DateTime.Parse throws on an empty string.
    /// </summary>
    public DateTime CheckTimer()
    {
        DateTime finalTime = DateTime.Parse(ERProfileStorageManager.Instance.RepeatingCoinsTimeStamp);
        return finalTime;
    }

    public bool TimerIsStarted()
    {
        return !ERProfileStorageManager.Instance.RepeatingCoinsTimeStamp.Equals(string.Empty);
    }

    public void CancelFreeMoneyNotification()
    {
        CancelNotification(FREE_MONEY_INDEX, FREE_COINS_TEXT);
    }

    private void CancelNotification(int index, string alertBody)
    {
        NotificationManager.Cancel(index);
    }

    private void CreateCoinsNotification(int seconds)
    {
        CreateNotification(seconds, FREE_COINS_TEXT, FREE_MONEY_INDEX);
    }

    private void CreateNotification(int seconds, string message, int index)
    {
        AndroidNotification(index, seconds, message);
    }

    /// <summary>
    /// Logs message once endTimeSec seconds of frame time have passed.
    /// </summary>
    private IEnumerator EditorNotification(float endTimeSec, string message)
    {
        var currentTimer = 0f;
        while (endTimeSec > currentTimer)
        {
            currentTimer += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        Debug.Log(message);
        if (editorNotification != null)
        {
            StopCoroutine(editorNotification);
            editorNotification = null;
        }
    }

    private void AndroidNotification(int id, int seconds, string message)
    {
        // Delay counts from the moment the notification is sent.
        NotificationParams notificationParams =
            new NotificationParams {
            Id = id,
            Delay = TimeSpan.FromSeconds(seconds),
            Title = "Raptors",
            Message = message,
            Ticker = string.Empty,
            Sound = true,
            Vibrate = true,
            Light = true,
            SmallIcon = NotificationIcon.Message,
            SmallIconColor = new Color(0,0.5f,0),
            LargeIcon = "app_icon"
        };
        NotificationManager.SendCustom(notificationParams);
    }
}
