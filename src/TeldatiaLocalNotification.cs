using System;
using UnityEngine.iOS;

/// <summary>
/// Local notifications of the game (NotificationData): Schdule works out the next time of each, at its
/// time of day, and hands them to the device's notification service; CancelAllLocalNotificationsForReset
/// withdraws them all.
/// </summary>
public static class TeldatiaLocalNotification
{
    /// <summary>Replaces what was scheduled before with the notifications of the master data.</summary>
    public static void Schdule()
    {
        CancelAllLocalNotificationsForReset();

        DataModule dataModule = TeldatiaModuleManager.dataModule;
        NotificationData[] datas = dataModule == null ? null : dataModule.LoadSourceData<NotificationData>();
        if (datas == null)
        {
            return;
        }

        DateTime now = DateTime.Now;
        foreach (NotificationData data in datas)
        {
            TimeSpan timeOfDay;
            if (!TimeSpan.TryParse(data.time, out timeOfDay))
            {
                continue;
            }

            DateTime fireDate = now.Date + timeOfDay;
            if (fireDate <= now)
            {
                fireDate = fireDate.AddDays(1);
            }
            // repeat 1: again every day at its time.
            NotificationServices.ScheduleLocalNotification(new LocalNotification { fireDate = fireDate, alertTitle = data.title, alertBody = data.message, repeatInterval = data.repeat == 1 ? CalendarUnit.Day : 0 });
            TeldatiaDebug.Log(string.Format("LocalNotification {0} at {1}: {2}", data.id, fireDate, data.title));
        }
    }

    public static void CancelAllLocalNotificationsForReset()
    {
        NotificationServices.CancelAllLocalNotifications();
    }
}
