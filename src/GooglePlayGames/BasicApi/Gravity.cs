/*
 * Positions for Play Games popups, passed to SetGravityForPopups on the platform client interface.
 */
namespace GooglePlayGames.BasicApi
{
    public enum Gravity
    {
        /// <summary>
        /// Values are pinned and not sequential, so they must not be renumbered or left to default
        /// by position.
        /// </summary>
        TOP = 48,//Flag indicating that the object should be placed at the top of its container, not changing its size.
        BOTTOM = 80,//Push object to the bottom of its container, not changing its size.
        LEFT = 3,//Push object to the left of its container, not changing its size.
        RIGHT = 5,//Push object to the right of its container, not changing its size.
        CENTER_HORIZONTAL = 1,//Place object in the horizontal center of its container, not changing its size.
    }
}
