/*
 * Schedules local notifications on Android and routes their action buttons back to managed code.
 * Init must run first: it sets the allowed hour window and creates the action registry that
 * CreateNotification and the callback both use. CreateNotification assigns ids, registers every
 * action in that shared dictionary, moves the fire time into the window, converts the notification
 * and passes it to a native manager class through Unity's Java bridge. Each native action carries
 * this component's GameObject name and ReciveActionNotificationHandler's name, and that handler
 * looks the action id up and runs onAction. CloseAllNotifications clears shown notifications, then
 * cancels pending ones by id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DRARITEC.ExtendedNotifications.Android;


namespace DRARITEC.ExtendedNotifications
{
	public class ExtendedNotificationsManger : MonoBehaviour
	{
        private const string ANDROID_NATIVE_MANGER_CLASS = "net.agasper.unitynotification.UnityNotificationManager";
        private const string ANDROID_NATIVE_ACTION_CLASS = "net.agasper.unitynotification.NotificationAction";

        /// <summary>
        /// Start and end time of day of the allowed window, built from the whole hours in
        /// _startHour and _endHour by Init.
        /// </summary>
        public TimeSpan TimeA;
        public TimeSpan TimeB;
        public string bundleIdentifier;
        /// <summary>
        /// Registry of action id to action across all created notifications; a reused id replaces
        /// the old entry after its onDispose has run.
        /// </summary>
        public Dictionary<int, ExtendedAction> actions;

        [SerializeField]
        [Header("Notifications' available hours:")]
        int _startHour = 9;
        [SerializeField]
        int _endHour = 21;

		/// <summary>
		/// Must run before CreateNotification: actions stays null until here, and PrepareActions
		/// adds to it.
		/// </summary>
		public void Init()
        {
            TimeA = new TimeSpan(_startHour, 0, 0);
            TimeB = new TimeSpan(_endHour, 0, 0);
            
            bundleIdentifier = Application.identifier;
            actions = new Dictionary<int, ExtendedAction>();

            actions = new Dictionary<int, ExtendedAction>();
        }

        public ExtendedLocalNotification CreateNotification(ExtendedLocalNotification extendedLocalNotification)
        {
            // PrepareId writes the id back onto the notification, so the log lines from
            // PrepareActions already show the final id.
            int id = PrepareId(extendedLocalNotification);
            PrepareActions(extendedLocalNotification);

            extendedLocalNotification.id = id;
            extendedLocalNotification.Evalute();

            // A fire time before TimeA moves to TimeA on the same day. Example: with _startHour 9,
            // a 06:30 fire date, or one at midnight, becomes 09:00 that day.
            if (extendedLocalNotification.fireDate.TimeOfDay >= new TimeSpan(0, 0, 0) && extendedLocalNotification.fireDate.TimeOfDay < TimeA)
            {
                // Subtracting TimeOfDay gives that day's midnight, so adding TimeA lands on the
                // window start; a time exactly at TimeA or exactly at TimeB matches neither test
                // and is kept.
                extendedLocalNotification.fireDate = (extendedLocalNotification.fireDate - extendedLocalNotification.fireDate.TimeOfDay) + TimeA;
            }
            else if (extendedLocalNotification.fireDate.TimeOfDay > TimeB && extendedLocalNotification.fireDate.TimeOfDay < new TimeSpan(1, 0, 0, 0))
            {
                // A fire time after TimeB moves to TimeA on the following day. Example: with hours
                // 9 and 21, 22:15, or 23:59:59.5, becomes 09:00 the next day.
                extendedLocalNotification.fireDate = (extendedLocalNotification.fireDate - extendedLocalNotification.fireDate.TimeOfDay) + TimeA;
                extendedLocalNotification.fireDate = extendedLocalNotification.fireDate.AddDays(1d);
            }

            extendedLocalNotification.OnCreate();

            // The explicit conversion carries the moved fireDate as delayMs.
            CreateAndroidNotification((ExtendedAndroidNotification) extendedLocalNotification);

            return extendedLocalNotification;
        }

        /// <summary>
        /// An id of -1 means unset: the object's hash code becomes the id and is stored back, so
        /// the same object keeps that id on later calls.
        /// </summary>
        private int PrepareId(ExtendedLocalNotification extendedLocalNotification)
        {
            int id = extendedLocalNotification.id;

            if (id == -1)
            {
                id = extendedLocalNotification.GetHashCode();
                extendedLocalNotification.id = id;
            }

            return id;
        }

        /// <summary>
        /// Replaces the notification's action list with a new list of the same action objects, each
        /// registered under its id; an id of -1 is first replaced by the action's hash code.
        /// </summary>
        private List<ExtendedAction> PrepareActions(ExtendedLocalNotification extendedLocalNotification)
        {
            return extendedLocalNotification.actions = extendedLocalNotification.actions.ConvertAll(item =>
            {
                if (item.id == -1)
                {
                    item.id = item.GetHashCode();
                }

                // Removing first keeps Dictionary.Add from throwing on an id that is already
                // registered, and it runs the displaced action's onDispose.
                RemoveAction(item.id);
                actions.Add(item.id, item);

                Debug.LogFormat("Action id={0} from notification id={1}", item.id, extendedLocalNotification.id);
                return item;
            }).ToList();
        }

        /// <summary>
        /// The bundle is set to the app identifier here, overwriting whatever the conversion
        /// produced; with no actions, null is passed as the native action list.
        /// </summary>
        private void CreateAndroidNotification(ExtendedAndroidNotification extendedAndroidNotification)
        {
            extendedAndroidNotification.bundle = bundleIdentifier;

            var notificationManager = new AndroidJavaClass(ANDROID_NATIVE_MANGER_CLASS);

            if (notificationManager != null)
            {
                AndroidJavaObject nativeActionsList = null;
                if (extendedAndroidNotification.actions.Count > 0)
                {
                    //Transform action from the managed object to native one
                    nativeActionsList = new AndroidJavaObject("java.util.ArrayList");

                    extendedAndroidNotification.actions.ConvertAll(item =>
                    {
                        // Every action is pointed back at this component and its handler just
                        // before conversion, because ToNativeAction dereferences both.
                        item.handlerObject = gameObject;
                        item.handlerMethod = ReciveActionNotificationHandler;
                        Debug.LogFormat("Action Before ToNative id = {0}", item.id);

                        return item.ToNativeAction(ANDROID_NATIVE_ACTION_CLASS);
                    }).ForEach(item =>
                    {
                        nativeActionsList.Call<bool>("add", item);
                        // Only the managed handle is released; the ArrayList still references the
                        // Java action.
                        item.Dispose();
                    });
                }

                // Zero selects the one-shot call; any other value, negative included, goes to the
                // repeating call, whose argument list is the same except that repeatMs comes after
                // ticker, so both orders must match the Java signatures.
                if(extendedAndroidNotification.repeatMs == 0)
                {
                    notificationManager.CallStatic("SetNotification",
                            extendedAndroidNotification.id,
                            extendedAndroidNotification.delayMs,
                            extendedAndroidNotification.title,
                            extendedAndroidNotification.message,
                            extendedAndroidNotification.ticker,
                            extendedAndroidNotification.sound,
                            extendedAndroidNotification.soundName,
                            extendedAndroidNotification.vibrate,
                            extendedAndroidNotification.lights,
                            extendedAndroidNotification.largeIconResource,
                            extendedAndroidNotification.smallIconResource,
                            extendedAndroidNotification.bgColor,
                            extendedAndroidNotification.bundle,
                            extendedAndroidNotification.channel,
                            nativeActionsList);
                }
                else
                {
                    notificationManager.CallStatic("SetRepeatingNotification",
                            extendedAndroidNotification.id,
                            extendedAndroidNotification.delayMs,
                            extendedAndroidNotification.title,
                            extendedAndroidNotification.message,
                            extendedAndroidNotification.ticker,
                            extendedAndroidNotification.repeatMs,
                            extendedAndroidNotification.sound,
                            extendedAndroidNotification.soundName,
                            extendedAndroidNotification.vibrate,
                            extendedAndroidNotification.lights,
                            extendedAndroidNotification.largeIconResource,
                            extendedAndroidNotification.smallIconResource,
                            extendedAndroidNotification.bgColor,
                            extendedAndroidNotification.bundle,
                            extendedAndroidNotification.channel,
                            nativeActionsList);
                }

                // The native list holds its own references, so the local handles are released now.
                if (nativeActionsList != null)
                {
                    nativeActionsList.Dispose();
                }
                notificationManager.Dispose();
            }
        }

        /// <summary>
        /// Shown notifications are cleared whatever ids are passed, and each listed id is then
        /// cancelled as pending.
        /// </summary>
        public void CloseAllNotifications(IEnumerable<int> notificationIds)
        {
            Debug.LogFormat("Closing all notifications...");

            CloseAllAndroidNotification(notificationIds);
        }

        private void RemoveAction(ExtendedAction action)
        {
            RemoveAction(action.id);
        }

        /// <summary>
        /// Unknown ids are ignored; the entry is removed before onDispose runs, so the callback
        /// sees a registry without it.
        /// </summary>
        private void RemoveAction(int actionId)
        {
            if (!actions.ContainsKey(actionId))
            {
                return;
            }

            var action = actions[actionId];

            actions.Remove(actionId);

            if (action.onDispose != null)
            {
                action.onDispose();
            }
        }

        private void CloseAndroidNotification(int id)
        {
            var notificationManager = new AndroidJavaClass(ANDROID_NATIVE_MANGER_CLASS);
            if (notificationManager != null)
            {
                notificationManager.CallStatic("CancelPendingNotification", id);
            }
        }

        /// <summary>
        /// The clear call runs once even for an empty id sequence; each id then gets its own
        /// AndroidJavaClass through CloseAndroidNotification.
        /// </summary>
        private void CloseAllAndroidNotification(IEnumerable<int> notificationIds)
        {
            var notificationManager = new AndroidJavaClass(ANDROID_NATIVE_MANGER_CLASS);
            if (notificationManager != null)
            {
                notificationManager.CallStatic("ClearShowingNotifications");
            }

            foreach (var notificationId in notificationIds)
            {
                CloseAndroidNotification(notificationId);
            }
        }

        /// <summary>
        /// int.Parse throws FormatException on a non-numeric string; ids not in actions are logged
        /// and ignored. The action stays registered after onAction runs, so a repeated tap runs it
        /// again.
        /// </summary>
        public void ReciveActionNotificationHandler(string actionIdStr)
        {
            var actionId = int.Parse(actionIdStr);
            if (!actions.ContainsKey(actionId))
            {
                Debug.LogWarningFormat("Getted recive from action id={0}<{1}> but not registred", actionId, actionIdStr);

                return;
            }

            var action = actions[actionId];

            if (action.onAction != null)
            {
                action.onAction();
            }
        }
    }
}
