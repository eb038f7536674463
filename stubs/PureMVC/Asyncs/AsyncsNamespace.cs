// Stand-in for PureMVC's Asyncs namespace: src/HomeProxy.cs imports it but uses none of its types; this keeps the namespace present.
namespace PureMVC.Asyncs
{
	internal static class AsyncsNamespace
	{
	}
}
