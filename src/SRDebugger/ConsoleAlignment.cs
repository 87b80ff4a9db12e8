/*
 * Two alignments, Top 0 and Bottom 1, with no Max member.
 */
namespace SRDebugger
{
	public enum ConsoleAlignment
	{
		Top,
		Bottom
	}
}
