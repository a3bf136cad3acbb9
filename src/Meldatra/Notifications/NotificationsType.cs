/*
 * Notification kinds: single or repeated.
 */
namespace Meldatra.Notifications
{
    public enum NotificationsType
    {
        Single,
        Repeated,
    }
}
