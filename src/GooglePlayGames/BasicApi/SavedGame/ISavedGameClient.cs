/*
 * Declares the cloud saved-game client, which callers use in a fixed cycle: open a save by
 * filename, read its bytes, then commit new metadata and data. Each step reports back through a
 * callback rather than a return value. Opening takes a DataSource, which allows or forbids cached
 * reads, and either a ConflictResolutionStrategy or a ConflictCallback; the callback receives an
 * IConflictResolver plus the metadata and bytes of both versions. Listing, deleting and the
 * selection UI work on the same ISavedGameMetadata handles, so every operation after opening
 * depends on a handle returned by an earlier call.
 */
using System;
using System.Collections.Generic;

namespace GooglePlayGames.BasicApi.SavedGame
{
    /// <summary>
    /// A Success status from either open method can still carry null metadata while a conflict
    /// remains, so callers must check the metadata as well as the status before reading or
    /// committing. Statuses are SavedGameRequestStatus values in which only Success is positive; a
    /// timeout, for example, reports -1. ShowSelectSavedGameUI takes its display limit as an
    /// unsigned count, so a negative limit cannot be passed. The list from FetchAllSavedGames may
    /// leave out conflicted saves, so it is not a full inventory.
    /// </summary>
    public interface ISavedGameClient
    {
        /// <summary>
        /// Opens a saved game for the currently authenticated user.
        /// </summary>
        /// <remarks>
        /// The resolution strategy specifies how conflicts should be handled if more
        /// than one version of the same saved game are found. Note that if there are indeed
        /// multiple conflicting saves, this method will immediately return a status code
        /// of SavedGameRequestStatus.Success, but a null saved game meta data handle.
        /// Please see the other hasConflict method for details on
        /// how to resolve conflicts using strategies other than merging.
        /// If an update fails due to a conflict, no information is sent to the server. 
        /// Further attempts should occur once a consistent resolution has been found.</remarks>
        void OpenWithAutomaticConflictResolution(string filename, DataSource source,
            ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus,
            ISavedGameMetadata> callback);

        /// <summary>
        /// Opens a saved game for the currently authenticated user.  This method will given
        /// the caller an opportunity to intervene if conflicts are encountered when opening the save.
        /// </summary>
        /// <description>
        /// The app will be given the current saved game, the conflicting saved game,
        /// and the server version of the saved game (if different than the original or conflicting versions).
        /// The app must call the resolve callback once it has the information necessary to resolve the
        /// conflict.  Normal data coversion checks will be applied to the revolved saved game
        /// (size limits, etc).  If the saved game still has a conflict after the resolver method
        /// has been called, this method will return with a
        /// SavedGameRequestStatus.Succes, with a null saved game being passed to the connection.
        /// </description>  
        void OpenWithManualConflictResolution(string filename, DataSource source,
            bool prefetchDataOnConflict, ConflictCallback conflictCallback,
            Action<SavedGameRequestStatus, ISavedGameMetadata> completedCallback);

        /// <summary>
        /// Reads the saved game binary data.
        /// </summary>
        void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);

        /// <summary>
        /// Shows the select saved game UI.
        /// </summary>
        void ShowSelectSavedGameUI(string uiTitle, uint maxDisplayedSavedGames,
            bool showCreateSaveUI, bool showDeleteSaveUI,
            Action<SelectUIStatus, ISavedGameMetadata> callback);

        /// <summary>
        /// Updates the metadata and the saved game binary data in the cloud.
        /// Should only be called with a handle that is return via an Open operation.
        /// If committing the new metadata would create a conflict for the saved game,
        /// this call will return the SavedGameRequestStatus.Conflict response.If an update fails
        /// due to a conflict, no information is sent to the server.
        /// Further attempts should occur once a consistent resolution has been found.
        /// </summary>
        void CommitUpdate(ISavedGameMetadata metadata,
            SavedGameMetadataUpdate updateForMetadata,
            byte[] updatedBinaryData,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback);

        /// <summary>
        /// Fetches all saved games for the currently
        /// signed in application.  Note that the list of saved games returned here
        /// may not include saves with conflicts.Returns a list of ISavedGameMetadata.
        /// </summary>
        void FetchAllSavedGames(DataSource source,
            Action<SavedGameRequestStatus, List<ISavedGameMetadata>> callback);

        /// <summary>
        /// Deletes the specified SavedGame.
        /// </summary>
        void Delete(ISavedGameMetadata metadata);
    }
}
