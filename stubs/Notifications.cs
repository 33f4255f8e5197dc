// Stand-in for the Simple Android Notifications plugin (Assets.SimpleAndroidNotifications),
// device notifications: it keeps and prints what is scheduled.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    public enum NotificationIcon { Bell }

    public static class NotificationManager
    {
        /// <summary>The notifications scheduled and not cancelled: when, title and message.</summary>
        public static readonly List<(DateTime at, string title, string message)> Scheduled = new List<(DateTime, string, string)>();
        static int _id;

        public static int SendWithAppIcon(TimeSpan delay, string title, string message, Color smallIconColor, NotificationIcon smallIcon = NotificationIcon.Bell)
        {
            DateTime at = DateTime.Now + delay;
            Scheduled.Add((at, title, message));
            Debug.Log($"Notification at {at:yyyy-MM-dd HH:mm}: {title}: {message}");
            return ++_id;
        }

        public static void CancelAll()
        {
            Scheduled.Clear();
            Debug.Log("Notifications: all cancelled");
        }
    }
}
