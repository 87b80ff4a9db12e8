/*
 * Sends a bug report; the progress callback is optional, defaulting to null.
 */
using UnityEngine;

namespace SRDebugger.Services
{
	public interface IBugReportService
	{
		void SendBugReport(BugReport report, BugReportCompleteCallback completeHandler, BugReportProgressCallback progressCallback = null);
	}
}
