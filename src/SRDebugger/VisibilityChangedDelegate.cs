/*
 * Delegate receiving the new visibility state as a single bool.
 */
namespace SRDebugger
{
	public delegate void VisibilityChangedDelegate(bool isVisible);
}
