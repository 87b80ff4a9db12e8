/*
 * Callback reporting whether an action finished, as one success flag.
 */
namespace SRDebugger
{
	public delegate void ActionCompleteCallback(bool success);
}
