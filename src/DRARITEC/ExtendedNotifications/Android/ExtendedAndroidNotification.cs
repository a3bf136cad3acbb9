/*
 * Plain data for one Android notification as handed to the native manager; a repeatMs of 0 makes
 * the manager schedule it once rather than as a repeating notification.
 */
using System.Collections.Generic;

namespace DRARITEC.ExtendedNotifications.Android
{
	public class ExtendedAndroidNotification
	{
		public int id;
		public long delayMs;
		public string title;
		public string message;
		public string ticker;
		public int sound;
		public string soundName;
		public int vibrate;
		public int lights;
		public string largeIconResource;
		public string smallIconResource;
		public int bgColor;
		public string bundle;
		public string channel;
		public long repeatMs;

		public List<ExtendedAndroidAction> actions;
	}
}
