/*
 * Schedules and cancels local Android notifications by integer id. The TimeSpan overload truncates
 * the delay to whole seconds, so 90.7 seconds becomes 90, and forwards to the int overload. That
 * overload treats msg and shortMsg as localization keys, passes the title unchanged and applies a
 * fixed silent, vibrating style.
 */
using System;
using Assets.SimpleAndroidNotifications;
using Battleships;
using UISystem;
using UnityEngine;

public class NotifyController : INotifyController
{
    public void StartNotify(int id, TimeSpan time, string title, string msg, string shortMsg)
    {
        StartNotify(id, (int)time.TotalSeconds, title, msg, shortMsg);
    }

    public void StopNotify(int id)
    {
        NotificationManager.Cancel(id);
    }

    public void StartNotify(int id, int time, string title, string msg, string shortMsg)
    {
        var notificationParams = new NotificationParams
        {
            Id = id,
            Delay = TimeSpan.FromSeconds(time),
            Title = title,
            Message = Localization.instance.Get(msg),
            Ticker = Localization.instance.Get(shortMsg),
            Sound = false,
            Vibrate = true,
            Light = true,
            SmallIcon = NotificationIcon.Event,
            SmallIconColor = new Color(0, 0.5f, 0),
            LargeIcon = "app_icon"
        };
        NotificationManager.SendCustom(notificationParams);
    }
}
