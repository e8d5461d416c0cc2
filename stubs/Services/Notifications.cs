// Stand-in for the local notifications plug-in (not its code): nothing reaches a device; what is scheduled is
// kept by id in Scheduled, and each schedule and cancel is printed.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum NotificationIcon
{
    Message
}

public class NotificationParams
{
    public int Id;
    public TimeSpan Delay;
    public string Title;
    public string Message;
    public string Ticker;
    public bool Sound;
    public bool Vibrate;
    public bool Light;
    public NotificationIcon SmallIcon;
    public Color SmallIconColor;
    public string LargeIcon;
}

public static class NotificationManager
{
    public static readonly Dictionary<int, NotificationParams> Scheduled = new Dictionary<int, NotificationParams>();

    public static void SendCustom(NotificationParams notificationParams)
    {
        Scheduled[notificationParams.Id] = notificationParams;
        Host.Print("Notification " + notificationParams.Id + " in " + notificationParams.Delay + ": " + notificationParams.Message);
    }

    public static void Cancel(int id)
    {
        Scheduled.Remove(id);
        Host.Print("Notification " + id + " cancelled");
    }
}
