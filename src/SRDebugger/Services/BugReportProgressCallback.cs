/*
 * Callback receiving bug report progress as a single float value.
 */
namespace SRDebugger.Services
{
	public delegate void BugReportProgressCallback(float progress);
}
