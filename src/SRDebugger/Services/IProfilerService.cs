/*
 * Reports average and last frame times plus a circular buffer of ProfilerFrame samples.
 */
using SRDebugger;
using CircularBuffer;

namespace SRDebugger.Services
{
	public interface IProfilerService
	{
		float AverageFrameTime { get; }

		float LastFrameTime { get; }

		CircularBuffer<ProfilerFrame> FrameBuffer { get; }
	}
}
