/*
 * Holds option definitions and offers Scan, which accepts any object.
 */
using System.Collections.Generic;
using SRDebugger.Internal;

namespace SRDebugger.Services
{
	public interface IOptionsService
	{
		ICollection<OptionDefinition> Options { get; }

		void Scan(object obj);
	}
}
