/*
 * Tests ExtendedNotificationsManger against recorded AndroidJavaObject calls. Each test creates
 * the manager on a GameObject named "Notifications" and calls Init. Schedule builds a notification
 * whose delay lands at a chosen time of day, so the 9:00–21:00 window can be checked: early times
 * move to 9:00 the same day, late times to 9:00 the next day. Further tests cover repeating
 * notifications, action registration and replacement, cancelling, tapped-action handling, and how
 * actions become Android and iOS native actions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRARITEC.ExtendedNotifications;
using DRARITEC.ExtendedNotifications.Android;
using DRARITEC.ExtendedNotifications.iOS;
using UnityEngine;
using Xunit;

namespace Game.Tests.Notifications
{
    public class NotificationsMangerTests : EngineTest
    {
        private const string ActionClass = "net.agasper.unitynotification.NotificationAction";

        private readonly ExtendedNotificationsManger _manager;

        public NotificationsMangerTests()
        {
            // Init reads this identifier as the bundle identifier checked in the first test.
            Application.identifier = "com.example.game";
            _manager = new GameObject("Notifications").AddComponent<ExtendedNotificationsManger>();
            _manager.Init();
        }

        private static AndroidJavaObject.JavaCall[] Native(string method) =>
            AndroidJavaObject.Calls.Where(c => c.Method == method).ToArray();

        /// <summary>A delay that makes the notification fire at the next given time of day (a second late at most).</summary>
        private static int DelayTo(TimeSpan timeOfDay, out DateTime at)
        {
            // For example, at 10:00:00.4 a target of 12:00 gives 7199.6 s, rounded up to 7200. A
            // target less than a minute away moves to the next day.
            var now = DateTime.Now;
            at = now.Date + timeOfDay;
            if (at < now.AddMinutes(1))
                at = at.AddDays(1);
            return (int)Math.Ceiling((at - now).TotalSeconds);
        }

        /// <summary>
        /// Passes null instead of an empty list when no actions are given. The remaining arguments
        /// are fixed so tests can compare them.
        /// </summary>
        private ExtendedLocalNotification Schedule(TimeSpan timeOfDay, out DateTime at, int repeatS = 0, params ExtendedAction[] actions) =>
            _manager.CreateNotification(new ExtendedLocalNotification(DelayTo(timeOfDay, out at), "Title", "Text", Color.black,
                "small", "big", actions.Length > 0 ? actions.ToList() : null, true, true, IosInterval.None, repeatS));

        [Fact]
        public void InitSetsTheHoursAndBundleAndEmptiesTheActionRegistry()
        {
            Schedule(new TimeSpan(12, 0, 0), out _, 0, new ExtendedAction());
            // A second Init clears the action registered by the Schedule call above.
            _manager.Init();

            Assert.Equal(new TimeSpan(9, 0, 0), _manager.TimeA);
            Assert.Equal(new TimeSpan(21, 0, 0), _manager.TimeB);
            Assert.Equal("com.example.game", _manager.bundleIdentifier);
            Assert.Empty(_manager.actions);
        }

        [Fact]
        public void ScheduleGivesIdsAndMovesAnEarlyTimeToNineTheSameDay()
        {
            var notification = Schedule(new TimeSpan(6, 30, 0), out var at);

            // The id is the notification's hash code.
            Assert.Equal(notification.GetHashCode(), notification.id);
            Assert.Equal(at.Date.AddHours(9), notification.fireDate);
            var args = Native("SetNotification").Single().Args;
            Assert.Equal(notification.id, args[0]);
            var untilNine = (at.Date.AddHours(9) - DateTime.Now).TotalMilliseconds;
            // The native delay is in milliseconds and matches the time until 9:00 within a second.
            Assert.InRange((long)args[1], untilNine - 1000, untilNine + 1000);
            // Opaque black is passed as the signed ARGB int 0xFF000000 = −16777216.
            Assert.Equal(new object[] { "Title", "Text", "Text", 1, null, 1, 0, "big", "small", -16777216, "com.example.game", null, null }, args.Skip(2));
        }

        [Fact]
        public void WindowRepeatAndActionRules()
        {
            var late = Schedule(new TimeSpan(22, 15, 0), out var lateAt);
            // 22:15 is after the 21:00 end of the window, so it moves to 9:00 the next day.
            Assert.Equal(lateAt.Date.AddDays(1).AddHours(9), late.fireDate);

            var inside = Schedule(new TimeSpan(12, 0, 0), out var insideAt);
            // Noon is inside the window, so the fire time is kept and the native delay is delayS ×
            // 1000.
            Assert.Equal(insideAt, inside.fireDate, TimeSpan.FromSeconds(1));
            Assert.Equal((long)inside.delayS * 1000, Native("SetNotification").Last().Args[1]);

            Schedule(new TimeSpan(12, 0, 0), out _, 3600);
            var repeating = Native("SetRepeatingNotification").Single().Args;
            // A nonzero repeat switches to SetRepeatingNotification with 16 arguments. The
            // interval at index 5 is 3600 × 1000 ms.
            Assert.Equal(16, repeating.Length);
            Assert.Equal(3600000L, repeating[5]);

            var disposed = new List<string>();
            var first = new ExtendedAction { id = 7, onDispose = () => disposed.Add("first") };
            var second = new ExtendedAction { id = 7, onDispose = () => disposed.Add("second") };
            Schedule(new TimeSpan(12, 0, 0), out _, 0, first);
            Schedule(new TimeSpan(12, 0, 0), out _, 0, second);
            // Both actions use id 7, so the second replaces the first in the registry and only the
            // first is disposed.
            Assert.Equal(new[] { "first" }, disposed);
            Assert.Same(second, _manager.actions[7]);
        }

        [Fact]
        public void CloseAllClearsShowingThenCancelsEachPending()
        {
            _manager.CloseAllNotifications(new[] { 3, 4 });

            // Showing notifications are cleared once, then each given id is cancelled in order.
            Assert.Equal(new[] { "ClearShowingNotifications", "CancelPendingNotification", "CancelPendingNotification" },
                AndroidJavaObject.Calls.Select(c => c.Method));
            Assert.Equal(new object[] { 3, 4 }, Native("CancelPendingNotification").Select(c => c.Args[0]));
        }

        [Fact]
        public void TappedActionRunsItsHandlerAndAnUnknownIdIsOnlyLogged()
        {
            var taps = 0;
            var action = new ExtendedAction { onAction = () => taps++ };
            Schedule(new TimeSpan(12, 0, 0), out _, 0, action);

            // SendMessage reaches the handler by name on the manager's GameObject, passing the
            // action id as a string.
            GameObject.Find("Notifications").SendMessage("ReciveActionNotificationHandler", action.id.ToString());
            GameObject.Find("Notifications").SendMessage("ReciveActionNotificationHandler", (action.id + 1).ToString());

            Assert.Equal(1, taps);
            // The unknown id runs no handler and only logs a warning naming it.
            Assert.Contains(EngineDriver.Log, e => e.Key == LogType.Warning && e.Value.Contains("id=" + (action.id + 1)));
        }

        [Fact]
        public void ActionsBecomeNativeActionsPointingAtTheManager()
        {
            var action = new ExtendedAction { title = "Play", icon = "play", foreGround = true };
            var notification = Schedule(new TimeSpan(12, 0, 0), out _, 0, action);

            // Each native action is set up with its id string, title, icon, foreground flag, the
            // manager's GameObject name and the handler method name.
            Assert.Equal(new object[] { action.id.ToString(), "Play", "play", true, "Notifications", "ReciveActionNotificationHandler" },
                AndroidJavaObject.Calls.Where(c => c.ClassName == ActionClass && c.Method != "<init>").Select(c => c.Args[0]));
            // Argument 14 of SetNotification is the Java list, and the created action object is
            // the one added to it.
            var list = (AndroidJavaObject)Native("SetNotification").Single().Args[14];
            Assert.Same(AndroidJavaObject.Calls.Single(c => c.ClassName == ActionClass && c.Method == "<init>").Target,
                AndroidJavaObject.Calls.Single(c => c.Target == list && c.Method == "add").Args[0]);
            Assert.Same(notification, ExtendedAndroidAction.FromExtendedAction(action).notification);

            var ios = ExtendedIosAction.CreateFrom(action);
            // The iOS action gets an empty GameObject name and "OnAction" as its handler, unlike
            // the Android action.
            Assert.Equal((action.id.ToString(), "Play", true, "", "OnAction"), (ios.Identifier, ios.Title, ios.Foreground, ios.GameObject, ios.HandlerMethod));
        }
    }
}
