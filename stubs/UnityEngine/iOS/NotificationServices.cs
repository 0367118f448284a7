// Stands in for the Unity engine: the device's local notifications (UnityEngine.iOS). There is no device here: the
// notifications scheduled are kept till cancelled.
using System;
using System.Collections.Generic;

namespace UnityEngine.iOS
{
	public enum CalendarUnit
	{
		Day = 16
	}

	public sealed class LocalNotification
	{
		public DateTime fireDate { get; set; }

		public string alertTitle { get; set; }

		public string alertBody { get; set; }

		public CalendarUnit repeatInterval { get; set; }
	}

	public sealed class NotificationServices
	{
		private static readonly List<LocalNotification> scheduled = new List<LocalNotification>();

		public static LocalNotification[] scheduledLocalNotifications
		{
			get { return scheduled.ToArray(); }
		}

		public static void ScheduleLocalNotification(LocalNotification notification)
		{
			scheduled.Add(notification);
		}

		public static void CancelAllLocalNotifications()
		{
			scheduled.Clear();
		}
	}
}
