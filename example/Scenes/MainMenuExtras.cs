using UnityEngine;

namespace Example
{
	/// <summary>Placeholder: menu2 fills the settings, language, controls, premium and developers screens here.</summary>
	public static class MainMenuExtras
	{
		public static void Create(Transform canvas)
		{
		}
	}
}
