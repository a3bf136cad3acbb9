/*
 * Schedules local reminder notifications taken from configuration and tracks their ids so they can
 * be cancelled together. The constructor initialises the extended manager and then clears, which
 * at that point passes an empty id list. CreateNotifications picks one entry at random from each
 * of five groups of three configured notifications, registers each with the manager and records
 * its id. ClearAllNotifications later closes every recorded id and empties the set.
 */
using System.Collections.Generic;
using System.Linq;
using DRARITEC.ExtendedNotifications;
using UnityEngine;
namespace Meldatra.Notifications
{
    public class NotificationSpawner
    {
        private readonly ExtendedNotificationsManger _extendedManager;
        private readonly ConfigNotifications _configNotifications;
        /// <summary>
        /// Ids of notifications registered by this instance; a HashSet, so an id recorded twice is
        /// stored once.
        /// </summary>
        private readonly HashSet<int> _notificationIds = new HashSet<int>();

        public NotificationSpawner(ExtendedNotificationsManger extendedManager, NotificationListener notificationListener,
            ConfigNotifications configNotifications)
        {
            _extendedManager = extendedManager;
            _configNotifications = configNotifications;

            // Init runs before the first close so the manager is set up when ClearAllNotifications
            // calls into it.
            extendedManager.Init();
            ClearAllNotifications();
        }

        public void ClearAllNotifications()
        {
            // The ids are copied to a list first because the set is cleared right after the
            // manager call.
            var keys = _notificationIds.ToList();
            _extendedManager.CloseAllNotifications(keys);
            _notificationIds.Clear();
        }


        public void CreateNotifications()
        {
            // The notifications are already handed to the manager inside CreateBaseNotifications;
            // this loop records their ids.
            var notifications = CreateBaseNotifications();
            foreach (var notification in notifications)
            {
                ProceedNotifications(notification);
            }
        }

        private List<ExtendedLocalNotification> CreateBaseNotifications()
        {
            // Indexes 0 through 14 are read directly, so the config must hold at least 15 entries
            // or the indexing throws.
            var notifications = _configNotifications.BaseNotifications;
            var lastWeekNotifications = new List<BaseNotification>
            {
                notifications[0],
                notifications[1],
                notifications[2],
            };

            var threeDayForgotten = new List<BaseNotification>
            {
                notifications[3],
                notifications[4],
                notifications[5],
            };

            var weekForgotten = new List<BaseNotification>
            {
                notifications[6],
                notifications[7],
                notifications[8],
            };

            var threeWeekForgotten = new List<BaseNotification>
            {
                notifications[9],
                notifications[10],
                notifications[11],
            };

            var manyWeekForgotten = new List<BaseNotification>
            {
                notifications[12],
                notifications[13],
                notifications[14],
            };

            // Random.Range with int arguments excludes the upper bound, so each pick is index 0, 1
            // or 2 of its three-item group; for example, a roll of 2 here selects
            // notifications[2].
            var instantNotification = lastWeekNotifications[Random.Range(0, lastWeekNotifications.Count)];
            var threeDayForgottenNotification =
                threeDayForgotten[Random.Range(0, threeDayForgotten.Count)];
            var weekForgottenNotification = weekForgotten[Random.Range(0, weekForgotten.Count)];
            var threeWeekForgottenNotification =
                threeWeekForgotten[Random.Range(0, threeWeekForgotten.Count)];
            var manyWeekForgottenNotification =
                manyWeekForgotten[Random.Range(0, manyWeekForgotten.Count)];

            // The five picks are added in group order, from the first group to the last, and the
            // returned list keeps that order.
            var data = new List<BaseNotification>();
            data.Add(instantNotification);
            data.Add(threeDayForgottenNotification);
            data.Add(weekForgottenNotification);
            data.Add(threeWeekForgottenNotification);
            data.Add(manyWeekForgottenNotification);


            var extendedList = new List<ExtendedLocalNotification>();
            foreach (var notification in data)
            {
                var extendedNotification = CreateNotification(notification);
                // Each notification is scheduled here as it is built, before CreateNotifications
                // receives the list.
                _extendedManager.CreateNotification(extendedNotification);
                extendedList.Add(extendedNotification);
            }

            return extendedList;
        }

        private ExtendedLocalNotification CreateNotification(BaseNotification notification)
        {
            // Delay, title, message, icons and repeat settings come straight from the config
            // entry; the id is set afterwards through the initializer, so the configured Id is
            // what ClearAllNotifications later closes.
            var extendedNotification = new ExtendedLocalNotification(notification.DelaySeconds,
                notification.Title, notification.Message, Color.black, notification.SmallIconLink,
                notification.BigIconLink, null, true, true, notification.RepeatIosInterval, notification.RepeatSeconds)
            {
                id = notification.Id
            };
            return extendedNotification;
        }

        private void ProceedNotifications(ExtendedLocalNotification notifications)
        {
            var filteredNotifications = new Dictionary<System.DateTime, ExtendedLocalNotification>();
            var id = notifications.id;
            // Recording the id is what lets ClearAllNotifications close this notification later;
            // an id already in the set is not added again.
            _notificationIds.Add(id);

            var date = notifications.fireDate;
            if (filteredNotifications.ContainsKey(date))
            {
                var filteredId = filteredNotifications[date].id;
                if (id > filteredId) filteredNotifications[date] = notifications;
            }
            else
            {
                filteredNotifications.Add(date, notifications);
            }
        }
        private ExtendedLocalNotification GetPatchedNotification(ExtendedLocalNotification notification)
        {
            notification.delayS = notification.delayS / 60;
            if (notification.repeatS > 0)
                notification.repeatS = notification.repeatS / 60;
            if (notification.repeatTimeIos != default(IosInterval))
                notification.repeatTimeIos = IosInterval.Minute;
            return notification;
        }
    }
}
