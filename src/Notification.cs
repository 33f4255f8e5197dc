/*
 * On start, clears all scheduled local notifications and schedules two: one at the next 9:00 and
 * one at 9:00 three days after it. SetHourlyGift schedules another for a time it is given.
 */
using System;
using UnityEngine;
using Assets.SimpleAndroidNotifications;

public class Notification : MonoBehaviour
{
    void Start()
    {
        NotificationManager.CancelAll();
        DateTime dt = CompareDate(DateTime.Now, 9, 0, 0);
        NotificationManager.SendWithAppIcon(System.TimeSpan.FromSeconds(
            (new DateTime(dt.Year, dt.Month, dt.Day, 9, 0, 0) - DateTime.Now).TotalSeconds),
            "Stickman Racer",
            "News! A mount of money are waiting for you.",
            Color.white, NotificationIcon.Bell);

        dt = dt.AddDays(3);
        NotificationManager.SendWithAppIcon(System.TimeSpan.FromSeconds(
            (new DateTime(dt.Year, dt.Month, dt.Day, 9, 0, 0) - DateTime.Now).TotalSeconds),
            "Stickman Racer",
            "Zombies are attack everything, including the cat.",
            Color.white, NotificationIcon.Bell);
    }

    public void SetHourlyGift(DateTime dt)
    {
        NotificationManager.SendWithAppIcon(System.TimeSpan.FromSeconds(
            (dt - DateTime.Now).TotalSeconds),
            "Stickman Racer",
            "News! A mount of money are waiting for you.",
            Color.white, NotificationIcon.Bell);
    }

    DateTime CompareDate(DateTime dt, int hour, int minute, int second)
    {
        // With minute and second 0 this test reduces to hour >= 9. At 14:30 it returns tomorrow,
        // giving a delay of about 18.5 hours; at 08:15 it keeps today and fires in 45 minutes.
        if (dt.Hour >= hour && dt.Minute >= minute && dt.Second >= second)
        {
            return dt.AddDays(1);
        }
        return dt;
    }
}
