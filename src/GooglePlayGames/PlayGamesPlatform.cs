/*
 * Declares internal Play Games platform hooks: a progress-reporting delegate, and a client
 * interface that fetches player stats, builds the platform configuration, positions popups and
 * creates token clients.
 */
using GooglePlayGames.Android;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Events;
using GooglePlayGames.BasicApi.Multiplayer;
using GooglePlayGames.BasicApi.Nearby;
using GooglePlayGames.BasicApi.SavedGame;
using GooglePlayGames.BasicApi.Video;
using GooglePlayGames.Native;
using GooglePlayGames.Native.PInvoke;
using System;

namespace GooglePlayGames
{
    /// <summary>
    /// Takes an ID and a progress value, and reports success or failure through the bool callback.
    /// </summary>
    internal delegate void ReportProgress(string id, double progress, Action<bool> callback);
    internal interface IClientImpl
    {
        void GetPlayerStats(IntPtr apiClientPtr, Action<CommonStatusCodes, PlayerStats> callback);
        PlatformConfiguration CreatePlatformConfiguration(PlayGamesClientConfiguration clientConfig);
        void SetGravityForPopups(IntPtr apiClient, Gravity gravity);
        TokenClient CreateTokenClient(bool reset);
    }
}
