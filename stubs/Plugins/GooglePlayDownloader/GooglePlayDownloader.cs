// Stand-in for the Google Play OBB downloader plugin. This host is not Android: there is no external storage
// and no expansion file to fetch.
public static class GooglePlayDownloader
{
	public static bool RunningOnAndroid () { return false; }

	public static string GetExpansionFilePath () { return null; }

	public static string GetMainOBBPath (string expansionFilePath) { return null; }

	public static string GetPatchOBBPath (string expansionFilePath) { return null; }

	public static void FetchOBB () { }
}
