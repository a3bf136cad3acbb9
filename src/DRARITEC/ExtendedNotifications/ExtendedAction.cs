using System;

namespace DRARITEC.ExtendedNotifications
{
	/// <summary>
	/// A button on a notification. An id of -1 means "unassigned"; the manager gives it one.
	/// </summary>
	public class ExtendedAction
	{
		public int id = -1;
		public string title;
		public string icon;
		public bool foreGround;
		public ExtendedLocalNotification notification;

		public Action onAction;
		public Action onDispose;
	}
}
