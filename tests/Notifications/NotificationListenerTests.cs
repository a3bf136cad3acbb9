/*
 * Tests how the game's notification listener replaces its reminders when pause, focus and quit
 * messages arrive. It reads the recorded AndroidJavaObject calls and checks the order of native
 * methods and their arguments. Each replacement clears showing notifications, cancels the ids set
 * last time, and schedules five new reminders. The choice of reminders, their repeat interval,
 * their localized title, and the behaviour with notifications turned off are checked from the same
 * call log.
 */
using System.Linq;
using Game.Tests.Game;
using Meldatra.Notifications;
using UnityEngine;
using UnityUi.Localization;
using Xunit;

namespace Game.Tests.Notifications
{
    /// <summary>The reminders of MainScene's NotificationListener as the OS's lifecycle messages reach it.</summary>
    public class NotificationListenerTests : GameTest
    {
        public NotificationListenerTests() : base(null)
        {
            // The call log is static, so it is emptied for each test to hold only that test's
            // calls.
            AndroidJavaObject.Calls.Clear();
        }

        private static object[][] Native(string method) =>
            AndroidJavaObject.Calls.Where(c => c.Method == method).Select(c => c.Args).ToArray();

        /// <summary>
        /// For example, cancelled = 5 gives one clear, five cancels and five SetNotification calls,
        /// eleven names in all.
        /// </summary>
        private static string[] ClearThenSchedule(int cancelled) =>
            new[] { "ClearShowingNotifications" }.Concat(Enumerable.Repeat("CancelPendingNotification", cancelled))
                .Concat(Enumerable.Repeat("SetNotification", 5)).ToArray();

        [Fact]
        public void PauseFocusAndQuitEachReplaceTheReminders()
        {
            // On the first pause no reminders exist yet, so nothing is cancelled.
            EngineDriver.SendApplicationPause(true);
            var scheduled = Native("SetNotification").Select(a => a[0]).ToArray();
            Assert.Equal(ClearThenSchedule(0), AndroidJavaObject.Calls.Select(c => c.Method));

            AndroidJavaObject.Calls.Clear();
            EngineDriver.SendApplicationFocus(true);
            Assert.Equal(ClearThenSchedule(5), AndroidJavaObject.Calls.Select(c => c.Method));
            // Focus cancels exactly the five ids the pause scheduled.
            Assert.Equal(scheduled, Native("CancelPendingNotification").Select(a => a[0]));

            AndroidJavaObject.Calls.Clear();
            EngineDriver.Quit();
            Assert.Equal(ClearThenSchedule(5), AndroidJavaObject.Calls.Select(c => c.Method));
        }

        [Fact]
        public void PicksOneReminderOfEachTierInTierOrder()
        {
            var config = Resources.Load<ConfigNotifications>("Config/Notifications").BaseNotifications;
            // The seed makes the random picks repeatable.
            Random.InitState(1);
            for (var pause = 0; pause < 20; pause++)
                EngineDriver.SendApplicationPause(true);

            var scheduled = Native("SetNotification");
            // Twenty pauses × five reminders gives 100 SetNotification calls.
            Assert.Equal(100, scheduled.Length);
            for (var i = 0; i < scheduled.Length; i++)
            {
                var picked = config.Single(n => n.Id == (int)scheduled[i][0]);
                // Slot i % 5 picks from config entries 3k..3k+2 with k = i % 5. For example, i = 7
                // is slot 2, which must come from entries 6..8.
                Assert.InRange(config.IndexOf(picked), i % 5 * 3, i % 5 * 3 + 2);
                Assert.Equal(picked.Message, scheduled[i][3]);
            }
            // Over the twenty rounds all fifteen reminder ids appear.
            Assert.Equal(15, scheduled.Select(a => a[0]).Distinct().Count());
        }

        [Fact]
        public void RemindersTakeTheirRepeatHoursAndTheCurrentLanguage()
        {
            var config = Resources.Load<ConfigNotifications>("Config/Notifications").BaseNotifications;
            // Entries 3 to 5 form the second tier, so exactly one scheduled reminder becomes a
            // repeating one.
            config.Skip(3).Take(3).ToList().ForEach(n => n.RepeatHours = 2);
            Localization.SetLanguage("Russian");
            EngineDriver.SendApplicationPause(true);

            var repeating = Native("SetRepeatingNotification").Single();
            // Two hours is 2 × 3600 × 1000 = 7200000 ms.
            Assert.Equal(7200000L, repeating[5]);
            // The title argument follows the language set above.
            Assert.Equal("Возвращайтесь!", repeating[2]);
            Assert.Equal(config.Single(n => n.Id == (int)repeating[0]).Message, repeating[3]);
            Assert.Equal("Три дня без вас! Заходите поиграть.", config[3].Message);
            Assert.Equal(72, config[3].DelayHours);
        }

        [Fact]
        public void WithNotificationsOffOnlyClearsAndLosingFocusOrResumingDoesNothing()
        {
            // This pause schedules five reminders before notifications are turned off.
            EngineDriver.SendApplicationPause(true);
            UserState.SettingsState.Notifications = false;
            AndroidJavaObject.Calls.Clear();

            EngineDriver.SendApplicationFocus(false);
            EngineDriver.SendApplicationPause(false);
            // Losing focus and resuming produce no native calls.
            Assert.Empty(AndroidJavaObject.Calls);

            EngineDriver.SendApplicationPause(true);
            EngineDriver.SendApplicationFocus(true);
            EngineDriver.Quit();
            // The pause still clears and cancels the five reminders set earlier, then schedules
            // nothing. Focus and quit each only clear.
            Assert.Equal(new[] { "ClearShowingNotifications" }.Concat(Enumerable.Repeat("CancelPendingNotification", 5))
                .Concat(new[] { "ClearShowingNotifications", "ClearShowingNotifications" }), AndroidJavaObject.Calls.Select(c => c.Method));
        }
    }
}
