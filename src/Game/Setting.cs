namespace Game
{
	/// <summary>
	/// Settings of the running client: its version and the web server that asset bundles and the
	/// bridge data backup pages come from. The base URL is set from the service info the server
	/// sends (LoginScene, GameNetworkManager); before that it is the default host's web server.
	/// </summary>
	public static class Setting
	{
		// クライアントのバージョン
		private const string _clientVersion = "1.1.3";

		// アセットダウンロード先のURL(末尾は"/")
		private static string _assetDownloadBaseURL = HostServer._defaultHostServerData.WebServerURL;

		public static string AssetDownloadBaseURL
		{
			get { return _assetDownloadBaseURL; }
		}

		public static string GetClientVersion()
		{
			return _clientVersion;
		}

		/// <summary>
		/// A URL without the closing "/" gets one, since paths are appended to it as they are.
		/// </summary>
		public static void SetAssetDownloadBaseURL( string url )
		{
			_assetDownloadBaseURL = url.EndsWith( "/" ) ? url : url + "/";
		}

		// データ引き継ぎ(更新)ページのURL
		public static string GetBridgeDataBackupUpdateURL( string uuid )
		{
			return _assetDownloadBaseURL + "bridge/backup/update?uuid=" + uuid;
		}

		// データ引き継ぎ(登録)ページのURL
		public static string GetBridgeDataBackupRegistrationURL( string uuid )
		{
			return _assetDownloadBaseURL + "bridge/backup/registration?uuid=" + uuid;
		}
	}
}
