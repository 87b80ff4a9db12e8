// Stand-in for Prime31's P31RestKit library: the game imports its namespace and uses nothing from it.
namespace P31RestKit
{
	internal static class P31RestKitNamespace { }
}
