// Stand-in for the Simple Android Notifications plug-in: scheduled notifications are kept in a list; schedules and cancels are logged.
using System.Collections.Generic;
using UnityEngine;

namespace SimpleAndroidNotifications
{
	public static class NotificationManager
	{
		public static List<NotificationParams> scheduled = new List<NotificationParams>();

		public static int SendCustom(NotificationParams notificationParams)
		{
			scheduled.Add(notificationParams);
			Debug.Log("Notification " + notificationParams.Id + " in " + notificationParams.Delay + ": " + notificationParams.Title + " " + notificationParams.Message);
			return notificationParams.Id;
		}

		public static void CancelAll()
		{
			Debug.Log("Notifications cancelled: " + scheduled.Count);
			scheduled.Clear();
		}
	}
}
