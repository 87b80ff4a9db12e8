/*
 * Lists info per category and builds a two-level string-keyed report; includePrivate defaults to
 * false.
 */
using System.Collections.Generic;

namespace SRDebugger.Services
{
	public interface ISystemInformationService
	{
		IEnumerable<string> GetCategories();

		IList<ISystemInfo> GetInfo(string category);

		Dictionary<string, Dictionary<string, object>> CreateReport(bool includePrivate = false);
	}
}
