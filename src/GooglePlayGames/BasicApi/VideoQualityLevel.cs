/*
 * Capture quality levels: Unknown is -1, so SD is 0, HD is 1, XHD is 2 and FullHD is 3.
 */
using UnityEngine;

namespace GooglePlayGames.BasicApi
{
    public enum VideoQualityLevel
    {
        Unknown = -1,
        SD,
        HD,
        XHD,
        FullHD
    }
}
