/*
 * Two notification events, OpenMainMenu and OpenShop, valued 0 and 1.
 */
namespace MainPlayerData.Notifications
{
    public enum NotificationEvent
    {
        OpenMainMenu,
        OpenShop,
    }
}
