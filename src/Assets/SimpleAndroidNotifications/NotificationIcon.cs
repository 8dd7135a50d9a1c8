/*
 * Lists the small icon choices a notification can use.
 */
namespace Assets.SimpleAndroidNotifications
{
    /// <summary>
    /// Values are explicit from 0 to 5, so each icon keeps its integer if members are reordered.
    /// </summary>
    public enum NotificationIcon
    {
        //
        // Summary:
        //     Small bell icon.
        Bell = 0,
        //
        // Summary:
        //     Small clock icon.
        Clock = 1,
        //
        // Summary:
        //     Small calendar icon.
        Event = 2,
        //
        // Summary:
        //     Small heart icon.
        Heart = 3,
        //
        // Summary:
        //     Small chat bubble icon.
        Message = 4,
        //
        // Summary:
        //     Small star icon.
        Star = 5
    }
}
