// Stand-in for the Google Play Games plugin types that the plugin's fragment files in src/GooglePlayGames name but do
// not declare (declarations only; nothing calls them), and the plugin namespaces those files import.
namespace GooglePlayGames
{
    public interface TokenClient { }
}

namespace GooglePlayGames.BasicApi
{
    public enum CommonStatusCodes { Success = 0, NetworkError = 7, InternalError = 8 }
    public enum ResponseStatus { Success = 1, InternalError = -2, Timeout = -5 }
    public class PlayerStats { }
}

namespace GooglePlayGames.BasicApi.Events
{
    public interface IEvent { }
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
    public class Invitation { }
    public class TurnBasedMatch { }
}

namespace GooglePlayGames.BasicApi.Nearby
{
    public struct EndpointDetails { }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
    public struct SavedGameMetadataUpdate { }
    public enum SelectUIStatus { SavedGameSelected = 1, UserClosedUI = 2, InternalError = -1 }
}

namespace GooglePlayGames.Native.PInvoke
{
    public class PlatformConfiguration { }
}

// Imported by src/GooglePlayGames/PlayGamesPlatform.cs, nothing used. A type is needed for the namespace to exist for src.
namespace GooglePlayGames.BasicApi.Video { internal static class NamespaceMarker { } }
namespace GooglePlayGames.Android { internal static class NamespaceMarker { } }
namespace GooglePlayGames.Native { internal static class NamespaceMarker { } }
