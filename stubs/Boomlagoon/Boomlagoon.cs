// Stand-in for the Boomlagoon.JSON library: src/ opens the namespace (HomeProxy.cs) but calls nothing in it, so only the namespace is needed.
namespace Boomlagoon.JSON
{
	internal static class NamespaceMarker
	{
	}
}
