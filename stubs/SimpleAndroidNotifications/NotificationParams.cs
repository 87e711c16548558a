// Stand-in for the Simple Android Notifications plug-in: the settings of one notification.
using System;

namespace SimpleAndroidNotifications
{
	public class NotificationParams
	{
		public int Id;
		public TimeSpan Delay;
		public string Title;
		public string Message;
		public bool Sound;
		public bool Vibrate;
		public bool Light;
		public NotificationIcon SmallIcon;
		public string LargeIcon;
		public NotificationExecuteMode ExecuteMode;
	}
}
