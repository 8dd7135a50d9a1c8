// Stand-in for the Facebook Unity SDK (Facebook.Unity) members the game uses: FB.Init, ActivateApp and
// LogInWithReadPermissions, which signs in one fixed test user at once (callbacks run synchronously).
using System.Collections.Generic;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void FacebookDelegate<T>(T result);

    public interface ILoginResult { }

    public class AccessToken
    {
        public const string TestTokenString = "test-facebook-token";

        public static AccessToken CurrentAccessToken { get; internal set; }
        public string TokenString { get; private set; }

        internal AccessToken(string tokenString) { TokenString = tokenString; }
    }

    public static class FB
    {
        class LoginResult : ILoginResult { }

        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

        public static void Init(InitDelegate onInitComplete)
        {
            IsInitialized = true;
            onInitComplete?.Invoke();
        }

        public static void ActivateApp() { }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            AccessToken.CurrentAccessToken = new AccessToken(AccessToken.TestTokenString);
            callback?.Invoke(new LoginResult());
        }
    }
}
