/*
 * Handler for console updates; it receives an IConsoleService argument.
 */
namespace SRDebugger.Services
{
	public delegate void ConsoleUpdatedEventHandler(IConsoleService console);
}
