// Stand-in for the debug console's (SRDebugger's) internals that its service interfaces name; nothing uses them.
namespace SRDebugger
{
	public enum PinAlignment { TopLeft, TopRight, BottomLeft, BottomRight, CenterLeft, CenterRight, TopCenter, BottomCenter }
}

namespace SRDebugger.Internal
{
	public class OptionDefinition { }
}

namespace SRDebugger.Services
{
	public class ConsoleEntry { }

	public class BugReport { }
}

namespace CircularBuffer
{
	public class CircularBuffer<T> { }
}
