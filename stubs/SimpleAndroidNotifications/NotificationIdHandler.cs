// Stand-in for the Simple Android Notifications plug-in: hands out notification ids.
namespace SimpleAndroidNotifications
{
	public static class NotificationIdHandler
	{
		static int _lastId;

		public static int GetNotificationId()
		{
			return ++_lastId;
		}
	}
}
