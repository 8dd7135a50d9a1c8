// Stand-in for the Google Play services Java bindings (Com.Google.Android.Gms.*) that the fragment files in src/Com
// name but do not declare (declarations only; nothing calls them), and the namespace they import.
namespace Com.Google.Android.Gms.Common.Api
{
    public class Status { }
    public class PendingResult<R> { }
    public class GoogleApiClient { }
}

namespace Com.Google.Android.Gms.Games.Stats
{
    public interface PlayerStats { }
    public class Stats_LoadPlayerStatsResultObject { }
}

// Imported by src/Com/Google/Android/Gms/Games/Stats/Stats.cs, nothing used.
namespace Com.Google.Android.Gms.Common.Data { internal static class NamespaceMarker { } }
