/*
 * Console store with error, warning and info counts, two entry lists and Clear; Updated handlers
 * receive an IConsoleService.
 */
using System.Collections.Generic;

namespace SRDebugger.Services
{
	public interface IConsoleService
	{
		event ConsoleUpdatedEventHandler Updated;

		int ErrorCount { get; }

		int WarningCount { get; }

		int InfoCount { get; }

		IList<ConsoleEntry> Entries { get; }

		IList<ConsoleEntry> AllEntries { get; }

		void Clear();
	}
}
