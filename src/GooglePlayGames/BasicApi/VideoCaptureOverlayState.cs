/*
 * Overlay states: Unknown is -1 and Shown is pinned to 1, so Started is 2, Stopped is 3 and
 * Dismissed is 4.
 */
namespace GooglePlayGames.BasicApi
{
    public enum VideoCaptureOverlayState
    {
        Unknown = -1,
        Shown = 1,
        Started,
        Stopped,
        Dismissed,
    }
}
