/*
 * Passed to conflict callbacks. ChooseMetadata takes only the chosen metadata, while
 * ResolveConflict also takes a metadata update and replacement data.
 */
using System.Runtime.CompilerServices;

namespace GooglePlayGames.BasicApi.SavedGame
{
    public interface IConflictResolver 
    {
        void ChooseMetadata(ISavedGameMetadata chosenMetadata);

        void ResolveConflict(ISavedGameMetadata chosenMetadata, SavedGameMetadataUpdate metadataUpdate, byte[] updatedData);
    }
}
