// Stand-in for XUPorter's JSON library (MiniJSON): the game imports its namespace and uses nothing from it.
namespace XUPorterJSON
{
	internal static class MiniJSONNamespace { }
}
