/*
 * Declares the callback that receives a turn-based match and a flag for auto-launching it.
 */
using GooglePlayGames.BasicApi;


namespace GooglePlayGames.BasicApi.Multiplayer
{
    public delegate void MatchDelegate(GooglePlayGames.BasicApi.Multiplayer.TurnBasedMatch match, bool shouldAutoLaunch);
}
