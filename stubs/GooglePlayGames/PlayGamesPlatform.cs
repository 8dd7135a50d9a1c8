// Stand-in for the Google Play Games plugin's platform (GooglePlayGames.PlayGamesPlatform, PlayGamesLocalUser and
// BasicApi.PlayGamesClientConfiguration): Activate makes it Unity's social platform, and Authenticate signs in one
// fixed test user at once (callback synchronously), whose server auth code is TestServerAuthCode.
using System;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public const string TestServerAuthCode = "test-server-auth-code";

        internal bool authenticated;

        public static bool DebugLogEnabled { get; set; }

        public static void InitializeInstance(PlayGamesClientConfiguration configuration) { }

        public static PlayGamesPlatform Activate()
        {
            var platform = new PlayGamesPlatform();
            UnityEngine.Social.localUser = new PlayGamesLocalUser(platform);
            return platform;
        }

        public string GetServerAuthCode() { return authenticated ? TestServerAuthCode : null; }
    }

    public class PlayGamesLocalUser : ILocalUser
    {
        public PlayGamesPlatform mPlatform;

        internal PlayGamesLocalUser(PlayGamesPlatform platform) { mPlatform = platform; }

        public void Authenticate(Action<bool> callback)
        {
            mPlatform.authenticated = true;
            callback?.Invoke(true);
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public struct PlayGamesClientConfiguration
    {
        public class Builder
        {
            public Builder RequestServerAuthCode(bool forceRefresh) { return this; }
            public Builder RequestIdToken() { return this; }
            public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
        }
    }
}
