using System;
using System.Collections.Generic;
using UnityEngine;
using DRARITEC.ExtendedNotifications.Android;

namespace DRARITEC.ExtendedNotifications
{
	/// <summary>
	/// A platform-neutral local notification. delayS and repeatS are in seconds, and a repeatS of 0
	/// means it fires once. An id of -1 means "unassigned"; the manager gives it one.
	/// </summary>
	public class ExtendedLocalNotification
	{
		public int id = -1;
		public int delayS;
		public int repeatS;
		public IosInterval repeatTimeIos;
		public string title;
		public string message;
		public Color bgColor;
		public string smallIcon;
		public string bigIcon;
		public bool sound;
		public bool vibrate;
		public List<ExtendedAction> actions;
		public DateTime fireDate;

		private DateTime _evaluatedAt;

		public ExtendedLocalNotification(int delayS, string title, string message, Color bgColor, string smallIcon,
			string bigIcon, List<ExtendedAction> actions = null, bool sound = true, bool vibrate = true,
			IosInterval repeatTimeIos = IosInterval.None, int repeatS = 0)
		{
			this.delayS = delayS;
			this.title = title;
			this.message = message;
			this.bgColor = bgColor;
			this.smallIcon = smallIcon;
			this.bigIcon = bigIcon;
			this.actions = actions ?? new List<ExtendedAction>();
			this.sound = sound;
			this.vibrate = vibrate;
			this.repeatTimeIos = repeatTimeIos;
			this.repeatS = repeatS;
		}

		/// <summary>
		/// Sets fireDate to now plus the delay and ties each action to this notification.
		/// </summary>
		public void Evalute()
		{
			_evaluatedAt = DateTime.Now;
			fireDate = _evaluatedAt.AddSeconds(delayS);
			actions.ForEach(action => action.notification = this);
		}

		/// <summary>
		/// Runs once fireDate is final, so delayS matches a fireDate the manager has moved.
		/// </summary>
		public void OnCreate()
		{
			delayS = (int)(fireDate - _evaluatedAt).TotalSeconds;
		}

		public static explicit operator ExtendedAndroidNotification(ExtendedLocalNotification notification)
		{
			return new ExtendedAndroidNotification()
			{
				id = notification.id,
				delayMs = (long)(notification.fireDate - notification._evaluatedAt).TotalMilliseconds,
				title = notification.title,
				message = notification.message,
				ticker = notification.message,
				sound = notification.sound ? 1 : 0,
				vibrate = notification.vibrate ? 1 : 0,
				largeIconResource = notification.bigIcon,
				smallIconResource = notification.smallIcon,
				bgColor = ToArgb(notification.bgColor),
				repeatMs = notification.repeatS * 1000L,
				actions = notification.actions.ConvertAll(ExtendedAndroidAction.FromExtendedAction)
			};
		}

		private static int ToArgb(Color color)
		{
			return (int)(color.a * 255) << 24 | (int)(color.r * 255) << 16 | (int)(color.g * 255) << 8 | (int)(color.b * 255);
		}
	}
}
