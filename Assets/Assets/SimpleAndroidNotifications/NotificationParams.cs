using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
	/// <summary>
	/// Describes all parameters of notification.
	/// </summary>
	public class NotificationParams
	{
		/// <summary>
		/// Id of notification. Set unique id if you want to be able to cancel notification after creating a lot of notifications.
		/// </summary>
		public int Id;

		/// <summary>
		/// Delay after which notification should be fired. Set bigger than 0 value to create delayed notification.
		/// </summary>
		public System.TimeSpan Delay;

		/// <summary>
		/// Notification title.
		/// </summary>
		public string Title;

		/// <summary>
		/// Notification message.
		/// </summary>
		public string Message;

		/// <summary>
		/// Notification ticker (appears when panel is shortened so whole message can't be seen)
		/// </summary>
		public string Ticker;

		/// <summary>
		/// Notification small icon.
		/// </summary>
		public NotificationIcon SmallIcon;

		/// <summary>
		/// Notification small icon color. Could be ignored by some device manufacturers.
		/// </summary>
		public Color SmallIconColor;

		/// <summary>
		/// Notification large icon.
		/// </summary>
		public string LargeIcon;

		/// <summary>
		/// Should notification make a sound?
		/// </summary>
		public bool Sound = true;

		/// <summary>
		/// Should notification make device vibrate?
		/// </summary>
		public bool Vibrate = true;

		/// <summary>
		/// Should notification flash indicator light?
		/// </summary>
		public bool Light = true;
	}
}
