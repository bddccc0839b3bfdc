/*
 * A conflict callback receives metadata and bytes for both the original and the unmerged save,
 * plus a resolver whose ChooseMetadata picks the winner.
 */
namespace GooglePlayGames.BasicApi.SavedGame
{
    public delegate void ConflictCallback(
        IConflictResolver resolver,
        ISavedGameMetadata original,
        byte[] originalData,
        ISavedGameMetadata unmerged,
        byte[] unmergedData);

    public interface IConflictResolver
    {
        void ChooseMetadata(ISavedGameMetadata chosenMetadata);
    }
}
