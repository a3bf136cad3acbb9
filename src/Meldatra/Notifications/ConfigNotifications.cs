/*
 * A ScriptableObject asset that holds the notification entries. The constructor starts the list
 * empty so it is not null before serialized data fills it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Meldatra.Notifications
{
    public class ConfigNotifications : ScriptableObject
    {
        [SerializeField] private List<BaseNotification> _baseNotifications;
        
        public List<BaseNotification> BaseNotifications => _baseNotifications;

        public ConfigNotifications()
        {
            _baseNotifications = new List<BaseNotification>();
        }
    }
}
