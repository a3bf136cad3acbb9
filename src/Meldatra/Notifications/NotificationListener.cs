/*
 * Scene component that reschedules local notifications when the app regains focus, pauses, or
 * quits. Awake builds a NotificationSpawner from the manager and config assigned in the inspector.
 * Each callback clears every pending notification and schedules them again only when the user's
 * settings turn notifications on. The injector sets UserState through the Dependency attribute,
 * and this must happen before any callback reads it.
 */
using DRARITEC.Zenratia;
using DRARITEC.ExtendedNotifications;
using UnityDI;
using UnityDI.SceneObjectBinding;
using UnityDI.SceneObjectBinding.Installers;
using UnityEngine;

namespace Meldatra.Notifications
{
    public class NotificationListener : SceneObject
    {
        [SerializeField] private ExtendedNotificationsManger _extendedNotificationsManger;
        [SerializeField] private ConfigNotifications         _configNotifications;

        private NotificationSpawner _notificationSpawner;
        private Gameplay           _gameplay;

        [Dependency]
        public UserState UserState { get; set; }

        public override void Awake()
        {
            base.Awake();

            _notificationSpawner = new NotificationSpawner(_extendedNotificationsManger,this, _configNotifications);
        }

        private void OnApplicationFocus(bool hasFocus)
        {
            // The spawner stays null until Awake runs, so this early return stops callbacks that
            // arrive earlier from dereferencing it.
            if (_notificationSpawner == null)
            {
                return;
            }
            if (hasFocus)
            {
                // Clearing happens before the settings check, so when notifications are turned off
                // nothing is left scheduled.
                _notificationSpawner.ClearAllNotifications();
                if (UserState.SettingsState.Notifications)
                {
                    _notificationSpawner.CreateNotifications();
                }
            }
        }

        private void OnApplicationPause(bool pauseStatus)
        {
            if (_notificationSpawner == null)
            {
                return;
            }
            // Only the move into pause reschedules; resuming does nothing here.
            if (pauseStatus)
            {
                _notificationSpawner.ClearAllNotifications();
                if (UserState.SettingsState.Notifications)
                {
                    _notificationSpawner.CreateNotifications();
                }
            }
        }

        private void OnApplicationQuit()
        {
            if (_notificationSpawner == null)
            {
                return;
            }
            _notificationSpawner.ClearAllNotifications();
            if (UserState.SettingsState.Notifications)
            {
                _notificationSpawner.CreateNotifications();
            }
        }
    }
}
