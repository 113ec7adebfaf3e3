// Stand-in for the Simple Android Notifications plug-in, a device service: it keeps the
// notifications that the game schedules and prints them, as the device would show them later.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    public enum NotificationIcon
    {
        Skull
    }

    public enum NotificationExecuteMode
    {
        Exact
    }

    public class NotificationParams
    {
        public int Id;
        public TimeSpan Delay, RepeatInterval;
        public string Title, Message, Ticker, LargeIcon;
        public bool Sound, Vibrate, Light, Repeat;
        public int[] Vibration;
        public int LightOnMs, LightOffMs;
        public Color LightColor, SmallIconColor;
        public NotificationIcon SmallIcon;
        public NotificationExecuteMode ExecuteMode;
    }

    public static class NotificationIdHandler
    {
        private static int last;

        public static int GetNotificationId() => ++last;
    }

    public static class NotificationManager
    {
        public static readonly List<NotificationParams> scheduled = new List<NotificationParams>();

        /// <summary>
        /// Unlike the plug-in, which hands the notification to Android to show after its Delay,
        /// this stub only keeps it in scheduled and prints it.
        /// </summary>
        public static void SendCustom(NotificationParams notification)
        {
            scheduled.Add(notification);
            Console.WriteLine($"Notification {notification.Id}: \"{notification.Title}\" \"{notification.Message}\" in {notification.Delay}" + (notification.Repeat ? $", every {notification.RepeatInterval}" : ""));
        }

        public static void CancelAll() => scheduled.Clear();
    }
}
