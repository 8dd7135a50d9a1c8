/*
 * Read-only description of one saved game: its name, description, cover image link, play time and
 * last change.
 */
using System;

namespace GooglePlayGames.BasicApi.SavedGame
{
    /// <summary>
    /// Meta data information about a Saved Game.
    /// </summary>
    public interface ISavedGameMetadata
    {
        /// <summary>
        /// Only getters are declared, so metadata cannot be altered through this interface; changes
        /// go through a SavedGameMetadataUpdate passed to a commit.
        /// </summary>
        bool IsOpen { get; }

        string Filename { get; }
        string Description { get; }
        string CoverImageURL { get; }
        TimeSpan TotalTimePlayed { get; }
        DateTime LastModifiedTimestamp { get; }
    }
}
