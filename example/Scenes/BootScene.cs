using static Example.Build;

namespace Example
{
	/// <summary>The first scene: AndroidOBBManager loads the main menu as it wakes.</summary>
	public static class BootScene
	{
		public static void Create()
		{
			Add<AndroidOBBManager>(Obj("AndroidOBBManager"));
		}
	}
}
