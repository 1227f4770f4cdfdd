// Stand-in for the Simple Android Notifications plugin's NotificationManager and NotificationIcon (Game.csproj compiles it
// with the plugin's NotificationParams of 005): no device to notify, so a notification is only written to the log.
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
	public enum NotificationIcon { Event }

	public static class NotificationManager
	{
		public static void SendCustom(NotificationParams notificationParams)
		{
			Debug.Log("Notification " + notificationParams.Id + " in " + notificationParams.Delay + ": " + notificationParams.Title + " / " + notificationParams.Message);
		}

		public static void Cancel(int id)
		{
			Debug.Log("Notification " + id + " cancelled");
		}
	}
}
