// Stand-in for Unity's social platform API (UnityEngine.Social, UnityEngine.SocialPlatforms.ILocalUser), only as far
// as Google Play Games plugs into it: PlayGamesPlatform.Activate sets the local user.
using System;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine
{
    public static class Social
    {
        public static SocialPlatforms.ILocalUser localUser { get; internal set; }
    }
}
