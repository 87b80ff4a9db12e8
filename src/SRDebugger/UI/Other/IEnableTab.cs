/*
 * Lets a tab report whether it is enabled, through one read-only flag.
 */
using SRDebugger.Internal;

namespace SRDebugger.UI.Other
{
	public interface IEnableTab
	{
		bool IsEnabled { get; }
	}
}
