using System;

namespace GooglePlayGames.BasicApi.SavedGame
{
    /// <summary>
    /// Instances come back through ISavedGameClient callbacks and are passed into its
    /// ReadBinaryData, CommitUpdate and Delete.
    /// </summary>
    public interface ISavedGameMetadata
    {
        /// <summary>
        /// Is open for modifications.  This means either created or fetched with Open.
        /// </summary>
        bool IsOpen { get; }

        /// <summary>
        /// File name.
        /// </summary>
        string Filename { get; }

        /// <summary>
        /// User-provided description
        /// </summary>
        string Description { get; }

        /// <summary>
        /// Gets image URL.
        /// </summary>
        /// <return>Image URL.</return>
        string CoverImageURL { get; }

        /// <summary>
        /// Total time that this file has been played.
        /// </summary>
        TimeSpan TotalTimePlayed { get; }

        /// <summary>
        /// Last modified time.
        /// </summary>
        DateTime LastModifiedTimestamp { get; }
    }
}
