// Stand-in for Unity's UnityEngine.iOS namespace (the iOS-only services): Notificator imports it and
// uses nothing from it. A namespace reaches other assemblies only through a type in it, so it holds
// one empty internal marker.
namespace UnityEngine.iOS
{
	internal static class NamespaceMarker
	{
	}
}
