/*
 * Runs the asset-bundle download step as a component that callers poll through its accessors.
 * Start copies the pending check results from MenuData and clears them there, then waits for
 * StartDownload and invokes the optional notice callback. If a download is needed, it waits for
 * StartDownloadAssetBundle and fetches every listed bundle with up to ten nested
 * DownloadAssetBundle workers at once. After that it records the master version, waits for
 * AssetBundleManager, loads the font and the table bundle, loads all tables and prunes backup
 * entries for bundles no longer listed. IsEnd becomes true on each of Start's closing paths, and
 * IsError with GetErrorText reports a communication failure.
 */
using UnityEngine;
using System;
using System.Threading;
using System.Collections;
using System.Collections.Generic;
using Game;
using Game.Utility;
using Backup;
using PlayData;

namespace Evlalin
{
	public class AssetDownloader : MonoBehaviour
	{
		/// <summary>
		/// Creates a GameObject named "AssetDownloader" carrying this component. Its Start
		/// coroutine copies the check results, then waits for StartDownload before doing anything
		/// further.
		/// </summary>
		public static AssetDownloader MakeAssetDownloaderComponent()
		{
			GameObject go = new GameObject("AssetDownloader");
			AssetDownloader assetDownloader = go.AddComponent<AssetDownloader>();
			return assetDownloader;
		}

		/// <summary>
		/// Same as MakeAssetDownloaderComponent, but returns the GameObject rather than the
		/// component.
		/// </summary>
		public static GameObject MakeAssetDownloader()
		{
			AssetDownloader assetDownloader = MakeAssetDownloaderComponent();
			return assetDownloader.gameObject;
		}

		/// <summary>
		/// Column indexes into each _assetVersion row: bundle name, version string and file size.
		/// </summary>
		private const int indexAssetName = 0;
		private const int indexAssetVersion = 1;
		private const int indexAssetFileSize = 2;

		/// <summary>
		/// Upper bound on DownloadAssetBundle workers running at the same time.
		/// </summary>
		private const int downloadMax = 10;
		/// <summary>
		/// Sizes of finished files accumulate in _assetbundleSaveDownloadSize, and reaching this
		/// value triggers an intermediate BackupData save, so recorded entries are written out
		/// during a long download and not only at its end.
		/// </summary>
		private const uint assetbundleSaveUnitSize = 20000000u;	//!< 20 MBのタイミングでセーブする

		/// <summary>
		/// Names of all bundles in the current version list, filled by DownloadAssetBundles.
		/// DeleteOldAssetBundleInfo drops backup entries whose names are absent here, so it must
		/// run after the download pass.
		/// </summary>
		private List<string> _assetBundleList = new List<string>();

		private string _masterVersion = null;
		/// <summary>
		/// One row per bundle, read with the index constants above. Row 0 is fetched under its
		/// plain name and later rows under a converted ".cryptAsset" path (see GetDownloadURL).
		/// </summary>
		private string[][] _assetVersion = null;
		private bool _active = false;
		private bool _isEnd = false;
		private bool _isNeedDownload = false;
		private bool _isEndNeedDownload = false;
		private bool _downloadActive = false;
		/// <summary>
		/// Counters read by the Get* accessors. Progress bytes grow only when a worker is retired,
		/// and the save counter restarts at zero after each intermediate save.
		/// </summary>
		private uint _totalDownloadSize = 0;
		private uint _progressDownloadSize = 0;
		private uint _assetbundleSaveDownloadSize = 0;
		private uint _downloadFileNum = 0;
		private uint _downloadCompleteFileNum = 0;
		private float _currentDownloadProgress = 0;
		/// <summary>
		/// The worker whose per-file progress GetDownloadingFileProgress reports.
		/// </summary>
		private DownloadAssetBundle _currentDownload = null;

		private MenuData.AssetBundleCheckInfo _assetBundleCheckInfo;
		private ResponseNoticeNeedDownload _responseNoticeNeedDownload = null;

		private bool _isComError = false;
		private string _errorText = null;

		public delegate void ResponseNoticeNeedDownload();

		// --------------------------------------------------------------
		#region public ---------------------------------------------------

		public bool IsActive()
		{
			return _active;
		}

		public bool IsNeedDownloadWindow()
		{
			return _isNeedDownload;
		}

		public void StartDownload()
		{
			_active = true;
		}

		/// <summary>
		/// Releases Start's wait when a download is required. Before that it clears the loading
		/// screen's banner atlas, unloads every loaded bundle and calls
		/// ResetLoadAssetBundlesRestaurant.
		/// </summary>
		public void StartDownloadAssetBundle()
		{
			if (SceneManager.GetInstance().GetLoadingClass() != null)
			{
				SceneManager.GetInstance().GetLoadingClass().ClearBannerAtlas();
			}

			AssetBundleManager.UnloadAssetBundleAll();
			DynamicInitializeAssetBundleLoad.ResetLoadAssetBundlesRestaurant();
			_downloadActive = true;
		}

		public bool IsEnd()
		{
			return _isEnd;
		}

		public bool IsError()
		{
			return _isComError;
		}

		public string GetErrorText()
		{
			return _errorText;
		}

		#endregion // --------------------------------------------------

		private IEnumerator Start()
		{
			// The values are copied into fields before being cleared in MenuData, so the clearing
			// below does not affect this run.
			_assetBundleCheckInfo = MenuData.GetAssetBundleCheckInfo();
			_totalDownloadSize = _assetBundleCheckInfo.totalDownloadSize;
			_downloadFileNum = _assetBundleCheckInfo.downloadFileNum;
			_masterVersion = _assetBundleCheckInfo.masterVersion;
			_assetVersion = _assetBundleCheckInfo.assetVersion;
			_isNeedDownload = _assetBundleCheckInfo.isNeedDownload;

			_progressDownloadSize			= 0;
			_assetbundleSaveDownloadSize	= 0;
			_downloadCompleteFileNum		= 0;
			_currentDownloadProgress		= 0.0f;

			_assetBundleCheckInfo.totalDownloadSize = 0;
			_assetBundleCheckInfo.downloadFileNum = 0;

			_assetBundleCheckInfo.assetVersion = null;
			_assetBundleCheckInfo.masterVersion = null;
			_assetBundleCheckInfo.isNeedDownload = false;

			MenuData.SetAssetBundleCheckInfo(_assetBundleCheckInfo);

			// Polls once per fixed step until StartDownload sets _active.
			while (_active == false)
			{
				yield return new WaitForFixedUpdate();
			}

			_isEndNeedDownload = true;
			// The body runs only once because of the unconditional break. The callback must be
			// registered before StartDownload is called, or this point passes without invoking it.
			while (_isEndNeedDownload)
			{
				if (_responseNoticeNeedDownload != null)
				{
					_responseNoticeNeedDownload();
				}
				break;
			}

			// When a download is required, waits until StartDownloadAssetBundle has been called.
			while (_isNeedDownload && !_downloadActive)
			{
				yield return new WaitForFixedUpdate();
			}

			if (_isNeedDownload)
			{
				yield return StartCoroutine(DownloadAssetBundles());

				// This runs even when a worker reported a communication error during the download
				// pass.
				BackupData.assetbundleInfo.SetAssetMasterVersion(_masterVersion);
				BackupData.assetbundleInfo.Save();

				//	ダウンロード終わったら初期化
				if (!AssetBundleManager.IsInitialized())
				{
					AssetBundleManager.Initialize();
				}

				// Initialization is polled rather than assumed finished when Initialize returns.
				while (!AssetBundleManager.IsInitialized())
				{
					yield return new WaitForFixedUpdate();
				}
				yield return StartCoroutine(LoginScene.Root.LoadFont());

				// The table bundle is requested by path and polled each fixed step until a bundle
				// object comes back.
				AssetBundleManager.StartLoadingAssetBundle("assets/resources/_crypt/table");
				string errorTxt = null;

				while (true)
				{
					var assetBundle = AssetBundleManager.GetLoadedAssetBundle("assets/resources/_crypt/table", out errorTxt);

					if (assetBundle != null)
					{
						//	ダウンロード失敗した場合は _crypt/table の情報取れない
						if (errorTxt != null)
						{
							//	テーブルのアセットバンドルダウンロードに失敗した
							_isComError	= true;
							_errorText	= errorTxt;
						}
						break;
					}

					yield return new WaitForFixedUpdate();
				}

				// _isComError can also come from a download worker, so a failed file download ends
				// the run here even if the table bundle loaded.
				if (_isComError)
				{
					_active		= false;
					_isEnd		= true;
				}
				else
				{
					// Tables are read while the table bundle is still loaded, and the bundle is
					// unloaded only afterwards.
					TableLoad.LoadAllTable(true);
					DynamicInitializeAssetBundleLoad.LoadAssetBundles();
					AssetBundleManager.UnloadAssetBundle("assets/resources/_crypt/table", false);
					yield return new WaitForFixedUpdate();

					// Pruning old entries and setting the initial-download flag happen only on the
					// success path.
					DeleteOldAssetBundleInfo();
					BackupData.assetbundleInfo.SetInitialDownloadEndFlag(true);
					BackupData.assetbundleInfo.Save();

					_active = false;
					_isEnd = true;
				}
			}
			else
			{
				_active = false;
				_isEnd = true;
			}
		}

		public uint GetTotalDownloadSize()
		{
			return _totalDownloadSize;
		}

		public uint GetProgressDownloadSize()
		{
			return _progressDownloadSize;
		}

		public float GetDownloadingFileProgress()
		{
			return _currentDownloadProgress;
		}

		public uint GetDownloadTotalFileNum()
		{
			return _downloadFileNum;
		}

		public uint GetDownloadCompleteFileNum()
		{
			return _downloadCompleteFileNum;
		}

		public void SetResponseNoticeNeedDownloadCallback(ResponseNoticeNeedDownload method)
		{
			_responseNoticeNeedDownload = method;
		}

		/// <summary>
		/// Schedules every row of _assetVersion across at most downloadMax workers. Each fixed step
		/// it retires the workers that have stopped, adding their sizes and counting files, then
		/// starts new workers up to the limit, then copies the tracked worker's progress. It
		/// returns once every row has started and every worker has finished. An error from a worker
		/// is kept, but the remaining downloads still run.
		/// </summary>
		private IEnumerator DownloadAssetBundles()
		{
			Plugin.NetworkIndicatorVisible();

			while (!Caching.ready)
			{
				yield return new WaitForFixedUpdate();
			}

			List<DownloadAssetBundle> downloadList	= new List<DownloadAssetBundle>();
			// workCnt is the next row to start. For example, with 25 rows the first step starts
			// rows 0 to 9, and later steps refill free slots until workCnt reaches 25.
			int downloadCnt							= _assetVersion.GetLength(0);
			int workCnt								= 0;
			while (true)
			{
				List<DownloadAssetBundle> downloadEndList = downloadList.FindAll(down => down.downloading == false);

				foreach (var download in downloadEndList)
				{
					if (download.downloaded)
					{
						_downloadCompleteFileNum++;
						_progressDownloadSize += download.downloadSize;

						_assetbundleSaveDownloadSize += download.downloadSize;
						//	_assetbundleSaveDownloadSize が 20 MBより大きいときにセーブ
						if (_assetbundleSaveDownloadSize >= assetbundleSaveUnitSize)
						{
							_assetbundleSaveDownloadSize = 0u;
							BackupData.assetbundleInfo.Save();
						}
					}

					if (download.isComError)
					{
						_isComError = download.isComError;
						_errorText	= download.errorText;
					}

					// When the tracked worker stops, tracking moves to the next worker started by
					// the refill loop. Once no rows remain to start, it moves to the last entry
					// still in downloadList instead.
					if (download == _currentDownload)
					{
						_currentDownload = null;

						if (workCnt >= downloadCnt)
						{
							_currentDownload = downloadList[downloadList.Count - 1];
						}
					}
					downloadList.Remove(download);
				}
				
				while (downloadList.Count < downloadMax)
				{
					if (workCnt >= downloadCnt)
					{
						break;
					}

					// A name listed on more than one row is recorded only once.
					if (!_assetBundleList.Contains(_assetVersion[workCnt][indexAssetName]))
					{
						_assetBundleList.Add(_assetVersion[workCnt][indexAssetName]);
					}

					// Worker coroutines run on this component, so they stop if it is destroyed.
					DownloadAssetBundle download = new DownloadAssetBundle(workCnt, _assetVersion[workCnt], this);
					StartCoroutine(download.Download());

					downloadList.Add(download);

					if (_currentDownload == null)
					{
						_currentDownload = download;
					}
					workCnt++;
				}

				if ( _currentDownload != null )
				{
					_currentDownloadProgress = _currentDownload.downloadProgress;
				}

				// After the refill step, an empty list means every row has been started and
				// finished.
				if (downloadList.Count == 0)
				{
					break;
				}
				yield return new WaitForFixedUpdate();
			}
			Plugin.NetworkIndicatorInvisible();

			BackupData.assetbundleInfo.Save();
		}

		/// <summary>
		/// Removes from BackupData every bundle entry whose name is not in _assetBundleList. Names
		/// are collected first so the collection behind Keys is not changed while it is being
		/// enumerated.
		/// </summary>
		private void DeleteOldAssetBundleInfo()
		{
			List<string> deleteList = new List<string>();

			foreach (var key in BackupData.assetbundleInfo.GetAssetBundleList().Keys)
			{
				bool deleteFlag = !_assetBundleList.Contains(key);
				if (deleteFlag)
				{
					deleteList.Add(key);
				}
			}

			foreach (string name in deleteList)
			{
				BackupData.assetbundleInfo.RemoveAssetBundleItem(name);
			}

			BackupData.assetbundleInfo.Save();
		}

		/// <summary>
		/// Fetches one version row into Unity's cache, retrying when progress stalls. On a 404 from
		/// the cache host, it retries once from the host with ".static." in its name. Each success
		/// is recorded in BackupData, and the fields below are read by the owner's scheduling loop.
		/// </summary>
		public class DownloadAssetBundle
		{
			string[] _assetVersion				= null;
			bool _downloading					= false;
			int _workCnt						= 0;
			MonoBehaviour _monoBehaviour		= null;
			/// <summary>
			/// _filesDownloadSize holds the exact size of completed files. _progressDownloadSize is
			/// a running estimate that only increases.
			/// </summary>
			uint _filesDownloadSize				= 0;
			uint _progressDownloadSize			= 0;
			float _progress						= 0;

			bool _isComError					= false;
			string _errorText					= null;
			public int workCnt
			{
				get { return _workCnt; }
			}

			public bool downloading
			{
				get { return _downloading; }
			}

			/// <summary>
			/// Set true when Download starts, and cleared only when IsNeedDownloadAssetBundle finds
			/// the current version already cached.
			/// </summary>
			public bool downloaded
			{
				get; set;
			}

			public uint downloadSize
			{
				get { return _progressDownloadSize; }
			}

			public float downloadProgress
			{
                get { return _progress; }
			}

			public bool isComError
			{
				get { return _isComError; }
			}

			public string errorText
			{
				get { return _errorText; }
			}

			public DownloadAssetBundle(int workCnt, string[] assetVersion, MonoBehaviour monoBehaviour)
			{
				_downloading		= false;
				_workCnt			= workCnt;
				_monoBehaviour		= monoBehaviour;
				_filesDownloadSize	= 0;
				_progressDownloadSize	= 0;
				_progress				= 0;
				_isComError				= false;
				_errorText				= null;
				_assetVersion			= assetVersion;
				downloaded				= false;
			}

			public IEnumerator Download()
			{
                bool isCDNCacheGet = true;
				_downloading = true;
				downloaded = true;

				// Each pass is one attempt. continue retries after a stall, a 404 from the cache
				// host or a missing bundle; break ends after success, an error or a cache hit.
				while (true)
				{
					string downloadURL = GetDownloadURL(_workCnt, isCDNCacheGet);

					if (!IsNeedDownloadAssetBundle(downloadURL))
					{
						downloaded = false;
						break;
					}

					//	アセットバンドルのバージョンを有効にする為
					string strVersion	= _assetVersion[1].Substring(2);	//	2桁する v0001
					// Example from the comment above: "v0001".Substring(2) is "001", which parses
					// to 1. A non-numeric remainder makes int.Parse throw.
					int version			= int.Parse(strVersion);

					using ( var www = WWW.LoadFromCacheOrDownload( downloadURL, version ) )
					{
						int size = int.Parse(_assetVersion[2]);
						
						float downloadTime	= 0;
						bool isTimeOut		= false;

						while (!www.isDone)
						{
							_progress = www.progress;

							uint prevSize = _progressDownloadSize;

							// Example: with size 1,000,000, progress 0.4 and no completed files,
							// the estimate becomes 400,000. A lower reading never reduces it.
							if (_progressDownloadSize < (uint)(_filesDownloadSize + (size * www.progress)))
							{
								_progressDownloadSize = (uint)(_filesDownloadSize + (size * www.progress));
							}

							// downloadTime accumulates Time.deltaTime while the estimate stays
							// unchanged, and resets when it moves. Going over 10 seconds ends the
							// wait as a timeout.
							if (prevSize == _progressDownloadSize)
							{
								downloadTime += Time.deltaTime;
							}
							else
							{
								downloadTime = 0;
							}

							if (downloadTime > 10)
							{
								Debug.Log("Time Out.");
								isTimeOut = true;
								break;
							}

							yield return new WaitForFixedUpdate();
						}

						if (isTimeOut)
						{
							// After a stall, the WWW is disposed on a background thread, and this
							// waits for that to finish before the attempt repeats with the same
							// host flag.
							yield return _monoBehaviour.StartCoroutine(DisposeWWWInBackground(www));

							Debug.Log("continue");
							continue;
						}

						_progress = www.progress;

						if (www.error != null)
						{
                            // CDNキャッシュが見当たらなくてエラーになった場合に本家から取得し直す
                            if ( www.error.Contains( "404" ) && isCDNCacheGet )
                            {
                                // The flag is cleared, so a second 404 from the fallback host is
                                // treated as an error.
                                isCDNCacheGet = false;
                                continue;
                            }

							_isComError = true;
							_errorText	= www.error;
						}

						AssetBundle bundle = www.assetBundle;

						// With no bundle and no error, the whole attempt is repeated.
						if (bundle == null)
						{
							if (_isComError)
							{
								break;
							}
							continue;
						}

						// Unload(false) releases the bundle without destroying assets loaded from
						// it. The downloaded file stays in the cache.
						bundle.Unload(false);

						// Recording name and version lets IsNeedDownloadAssetBundle skip this
						// bundle on a later run.
						BackupData.assetbundleInfo.SetAssetBundleItem(_assetVersion[indexAssetName], _assetVersion[indexAssetVersion]);

						// Example: if the estimate stopped at 900,000 for a 1,000,000-byte file,
						// the lines below raise it to 1,000,000.
						_filesDownloadSize += uint.Parse(_assetVersion[indexAssetFileSize]);
						
						//低速な回線状況の対策
						if( _progressDownloadSize < _filesDownloadSize )
						{
							_progressDownloadSize = _filesDownloadSize;
						}
						
						break;
					}
				}

				// Cleared last, so the owner reads final sizes and error state once it sees the
				// worker stopped.
				_downloading = false;
			}

			/// <summary>
			/// Builds base URL + platform folder + "/" + version + "/" + path. When isCacheFlag is
			/// false and the base contains ".cache.", that part is replaced with ".static.". Row 0
			/// uses the plain bundle name; other rows pass name + ".cryptAsset" to
			/// Plugin.PzKLyEJdm6YcwBHARuevCVcxbre2DpRf.
			/// </summary>
			private string GetDownloadURL(int workCnt, bool isCacheFlag)
			{
				string downloadURL;

				string baseURL = Setting.AssetDownloadBaseURL;
				if ( !isCacheFlag && baseURL.Contains( ".cache." ) )
				{
					baseURL = baseURL.Replace( ".cache.", ".static." );
				}

				string path;
				if (workCnt == 0)
				{
					path = _assetVersion[indexAssetName];
				}
				else
				{
					path = Plugin.PzKLyEJdm6YcwBHARuevCVcxbre2DpRf(_assetVersion[indexAssetName] + ".cryptAsset");
				}

				downloadURL = baseURL + AssetBundleManager.GetPlatformFolderForAssetBundles(Application.platform) + "/" + _assetVersion[indexAssetVersion] + "/" + path;
				return downloadURL;
			}
			
			/// <summary>
			/// Returns false only when the backup holds the same version string for this name and
			/// Unity's cache has the given URL at the parsed version number.
			/// </summary>
			private bool IsNeedDownloadAssetBundle(string url)
			{
				bool isNeedDownload = true;
				string version		= BackupData.assetbundleInfo.GetAssetBundleVersion(_assetVersion[indexAssetName]);
				if (version != null && version == _assetVersion[indexAssetVersion])
				{
					string strVersion	= _assetVersion[1].Substring(2);	//	2桁する v0001
					int versionInt		= int.Parse(strVersion);

					if (Caching.IsVersionCached(url, versionInt))
					{
						isNeedDownload = false;
					}
				}

				return isNeedDownload;
			}

			/// <summary>
			/// Dispose runs on a new thread while this coroutine polls IsAlive each fixed step, so
			/// a caller yielding on it resumes only after disposal has finished.
			/// </summary>
			private IEnumerator DisposeWWWInBackground(WWW www)
			{
				Thread thread = new Thread(delegate()
				{
					Debug.Log("WWW dispose started in background thread.");
					www.Dispose();

					Debug.Log("WWW dispose finished.");
				});

				thread.Start();

				while (thread.IsAlive)
				{
					yield return new WaitForFixedUpdate();
				}
			}
		}
	}
}
