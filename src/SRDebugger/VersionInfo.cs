/*
 * Holds the version string as a compile-time constant.
 */
using System;

namespace SRDebugger
{
	public static class VersionInfo
	{
		public const string Version = "1.4.7";
	}
}
