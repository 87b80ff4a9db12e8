/*
 * Five tab choices valued 0 to 4, with no Max member.
 */
namespace SRDebugger
{
	public enum DefaultTabs
	{
		SystemInformation,
		Options,
		Console,
		Profiler,
		BugReporter
	}
}
