/*
 * A serializable notification entry that is edited in the inspector and kept in
 * ConfigNotifications' list. It stores its timing in seconds, an iOS repeat interval, localization
 * keys, icon links and an id. Title and Message look up their keys through Localization on every
 * read, so they follow the current language instead of holding fixed text.
 */
using DRARITEC.ExtendedNotifications;
using UnityEngine;
using UnityUi.Localization;

namespace Meldatra.Notifications
{
	[System.Serializable]
	public class BaseNotification
	{
		public const int MinsInHour = 60;
		/// <summary>
		/// MinsInHour squared gives seconds per hour, 60 * 60 = 3600, which is right only because
		/// minutes per hour and seconds per minute are both 60.
		/// </summary>
		private const int SecondsInHour = MinsInHour * MinsInHour;

		[SerializeField] private NotificationsType _type;

		[SerializeField] private int _delaySeconds;
		[SerializeField] private int _repeatSeconds;

		[SerializeField] private IosInterval _repeatIosInterval;

		[SerializeField] private string _titleLocKey;
		[SerializeField] private string _messageLocKey;

		[SerializeField] private string _smallIconLink;
		[SerializeField] private string _bigIconLink;

		[SerializeField] private int _id;

		public string Title => Localization.Get(_titleLocKey);
		public string Message => Localization.Get(_messageLocKey);

		public int DelaySeconds => _delaySeconds;
		public int RepeatSeconds => _repeatSeconds;

		public NotificationsType Type
		{
			get { return _type;  }
			set { _type = value; }
		}

		public int DelayHours
		{
			// Integer division truncates, so 5400 seconds reads as 1 hour, and writing that value
			// back drops the extra half hour.
			get { return _delaySeconds / SecondsInHour;  }
			// Setting hours overwrites the seconds field, so 2 becomes 7200. Values above about
			// 596523 hours overflow int.
			set { _delaySeconds = value * SecondsInHour; }
		}

		public int RepeatHours
		{
			get { return _repeatSeconds / SecondsInHour; }
			set { _repeatSeconds = value * SecondsInHour; }
		}

		public IosInterval RepeatIosInterval
		{
			get { return _repeatIosInterval;  }
			set { _repeatIosInterval = value; }
		}

		public string TitleLocKey
		{
			get { return _titleLocKey;  }
			set { _titleLocKey = value; }
		}

		public string MessageLocKey
		{
			get { return _messageLocKey; }
			set { _messageLocKey = value; }
		}

		public string SmallIconLink
		{
			get { return _smallIconLink;  }
			set { _smallIconLink = value; }
		}

		public string BigIconLink
		{
			get { return _bigIconLink;  }
			set { _bigIconLink = value; }
		}

		public int Id
		{
			get { return _id; }
			set { _id = value; }
		}
	}
}
