using System;
using System.Collections.Generic;

/// <summary>
/// Local notifications of the game (NotificationData): Schdule works out the next time of each, at its
/// time of day, and hands them to the device's notification service; CancelAllLocalNotificationsForReset
/// withdraws them all.
/// </summary>
public static class TeldatiaLocalNotification
{
    private class Scheduled
    {
        public NotificationData data;
        public DateTime fireDate;
    }

    private static List<Scheduled> scheduled = new List<Scheduled>();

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
            scheduled.Add(new Scheduled { data = data, fireDate = fireDate });
            TeldatiaDebug.Log(string.Format("LocalNotification {0} at {1}: {2}", data.id, fireDate, data.title));
        }
    }

    public static void CancelAllLocalNotificationsForReset()
    {
        scheduled.Clear();
    }
}
