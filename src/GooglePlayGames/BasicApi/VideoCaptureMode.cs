/*
 * Capture modes: Unknown is -1, then File is 0 and Stream is 1.
 */
using UnityEngine;

namespace GooglePlayGames.BasicApi
{
    public enum VideoCaptureMode
    {
        Unknown = -1,
        File,
        Stream
    }
}
