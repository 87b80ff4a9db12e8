// Stand-in for the SmartBeat crash-reporting SDK: there is no crash service here, so it records nothing.
namespace SmartBeat
{
	public static class SmartBeat
	{
		public static void init (string appKey, bool enabled) { }

		public static void onPause (bool pauseStatus) { }
	}
}
