// Stand-ins for two types of the Google Play Games plugin that the plugin's own interfaces in src/
// name in their signatures; nothing in the game uses them.
namespace GooglePlayGames.BasicApi.Nearby
{
	public struct EndpointDetails
	{
	}
}

namespace GooglePlayGames.BasicApi.SavedGame
{
	public struct SavedGameMetadataUpdate
	{
	}
}
