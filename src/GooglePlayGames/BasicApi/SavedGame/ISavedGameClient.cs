/*
 * Declares the saved-game operations: open a file with automatic or manual conflict handling, read
 * its bytes, commit changes, list or pick saves, and delete. Every call except Delete reports back
 * through a callback that carries a status. Read, commit and delete each take the
 * ISavedGameMetadata that identifies the save.
 */
using System;
using System.Collections.Generic;

namespace GooglePlayGames.BasicApi.SavedGame
{
    public interface ISavedGameClient
    {
        void OpenWithAutomaticConflictResolution(string filename, DataSource source,
            ConflictResolutionStrategy resolutionStrategy,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback);

        void OpenWithManualConflictResolution(string filename,
            DataSource source, bool prefetchDataOnConflict,
            ConflictCallback conflictCallback,
            Action<SavedGameRequestStatus, ISavedGameMetadata> completedCallback);

        void ReadBinaryData(ISavedGameMetadata metadata,
            Action<SavedGameRequestStatus, byte[]> completedCallback);

        /// <summary>
        /// maxDisplayedSavedGames is uint, so a negative count cannot be passed.
        /// </summary>
        void ShowSelectSavedGameUI(string uiTitle,
            uint maxDisplayedSavedGames,
            bool showCreateSaveUI,
            bool showDeleteSaveUI,
            Action<SelectUIStatus, ISavedGameMetadata> callback);

        /// <summary>
        /// Applies the metadata update and the new bytes in one call.
        /// </summary>
        void CommitUpdate(ISavedGameMetadata metadata,
            SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback);

        void FetchAllSavedGames(DataSource source,
            Action<SavedGameRequestStatus, List<ISavedGameMetadata>> callback);

        // Delete is synchonous.  It will remove the file if it exists, prior to
        // the next update call. (or closing if not updated).
        void Delete(ISavedGameMetadata metadata);
    }
}
