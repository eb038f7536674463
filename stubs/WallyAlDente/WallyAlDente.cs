// Stand-in for the WallyAlDente.Json library: src/ opens the namespace (the Castle* files) but calls nothing in it, so only the namespace is needed.
namespace WallyAlDente.Json
{
	internal static class NamespaceMarker
	{
	}
}
