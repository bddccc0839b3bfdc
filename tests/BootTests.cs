/*
 * Boots a session from the boot scene and checks that, within one second, main_menu has been
 * loaded and is the active scene.
 */
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
	public class BootTests
	{
		[Fact]
		public void BootLoadsTheMainMenu()
		{
			using (Session game = new Session())
			{
				string shown = game.Do("load boot", "wait 1");
				Assert.Contains("Loaded scene main_menu", shown);
				Assert.Equal("main_menu", SceneManager.GetActiveScene().name);
			}
		}
	}
}
