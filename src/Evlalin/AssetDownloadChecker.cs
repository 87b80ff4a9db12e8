/*
 * Decides whether asset bundles need downloading. After StartAssetDowloadCheck, the Start
 * coroutine asks the server for the master version and fetches AssetVersion.csv for it, from the
 * cache host first and from the static host on a 404. It counts each row whose version or Unity
 * cache entry does not match what is already held. The counts, total size, version table and a
 * changed-master flag go to MenuData, after which IsEnd turns true; IsError and GetErrorText
 * report a failed CSV fetch.
 */
using UnityEngine;
using System.Collections;
using Backup;
using Game;
using Game.Utility;
using PlayData;
using GameNetworkCommand = Game.GameNetworkCommand;

namespace Evlalin
{
    public class AssetDownloadChecker : MonoBehaviour
    {
        /// <summary>
        /// Column positions in each AssetVersion.csv row: bundle name, version string, file size.
        /// </summary>
        private const int indexAssetName = 0;
        private const int indexAssetVersion = 1;
        private const int indexAssetFileSize = 2;
        private bool _active;
        private bool _isEnd;
        /// <summary>
        /// Collects the result; reset at the start of Start and passed to MenuData at the end.
        /// </summary>
        private MenuData.AssetBundleCheckInfo _assetBundleCheckInfo;
        /// <summary>
        /// Set while the GetAssetVersion request is pending; the callback clears it.
        /// </summary>
        private bool _waitResponse = false;

        //--エラー関連-----------------------------
        private bool	_isComError = false;
        private	string	_errorText = null;

        /// <summary>
        /// アクティブかどうか確認
        /// </summary>
        /// <returns></returns>
        public bool IsActive()
        {
            return _active;
        }
        
        /// <summary>
        /// チェック開始
        /// </summary>
        public void StartAssetDowloadCheck()
        {
            _active = true;
        }

        /// <summary>
        /// 終了したかどうか
        /// </summary>
        public bool IsEnd()
        {
            return _isEnd;
        }
        
        /// <summary>
        /// エラーが起きているかどうか
        /// </summary>
        public bool IsError()
        {
            return _isComError;
        }
        
        public string GetErrorText()
        {
            return _errorText;
        }

        /// <summary>
        /// Waits, one fixed step at a time, until StartAssetDowloadCheck sets _active.
        /// </summary>
        IEnumerator Start()
        {
            _assetBundleCheckInfo.isNeedDownload = false;
            _assetBundleCheckInfo.downloadFileNum = 0;
            _assetBundleCheckInfo.totalDownloadSize = 0;
            _assetBundleCheckInfo.assetVersion = null;
            _assetBundleCheckInfo.masterVersion = null;
            while (_active == false)
            {
                yield return new WaitForFixedUpdate();
            }

			//インジケータ起動
			Game.Utility.Plugin.NetworkIndicatorVisible();
			
			//マスターバージョン情報取得
            yield return StartCoroutine(DownloadMasterVersion());

            //MasterVersionをバックアップから取得しておく
            string backupMasterVersion = BackupData.assetbundleInfo.GetAssetMasterVersion();


            //アセットバージョン情報取得
            yield return StartCoroutine(DownloadAndSetupAssetVersion());

            // Any difference counts, including a null backup value, so a master version change
            // forces a download even when every file is cached.
            if (backupMasterVersion != _assetBundleCheckInfo.masterVersion)
            {
                //Masterが更新されている場合はダウンロードが必要
                _assetBundleCheckInfo.isNeedDownload = true;
            }



            // Stored whether or not the CSV fetch failed; IsError tells the two cases apart.
            MenuData.SetAssetBundleCheckInfo (_assetBundleCheckInfo);
			
			//インジケータ終了
			Game.Utility.Plugin.NetworkIndicatorInvisible();

			//チェック完了
			_active = false;
            _isEnd = true;
        }

        private IEnumerator DownloadMasterVersion()
        {
            //サーバからパスを確認
            _waitResponse = true;
            // The request returns at once; the loop below waits until GetAssetVersionCallBack
            // clears _waitResponse.
            GameNetworkRequestSet.GetAssetVersion(new GameNetworkHandler.ResponseGetAssetVersionCallback(GetAssetVersionCallBack), GameNetworkManager.ConnectingWindowType.None, null);
            while (_waitResponse == true)
            {
                yield return new WaitForFixedUpdate();
            }
        }

        private IEnumerator DownloadAndSetupAssetVersion()
        {
            string assetVersionPath = null;
            bool isGetStaticSource = false;
            // Path under the base URL, e.g. Android/<master version>/AssetVersion.csv.
            assetVersionPath = 
                AssetBundleManager.GetPlatformFolderForAssetBundles(Application.platform) +
                "/" +
                _assetBundleCheckInfo.masterVersion +
                "/AssetVersion.csv";

            //まずはキャッシュ
            string targetPath = Setting.AssetDownloadBaseURL + assetVersionPath  ;
            using (WWW www = new WWW(targetPath ))
            {

                yield return www;
				// Waits for Unity's cache system, which SetupAssetVersion queries through
				// Caching.IsVersionCached.
				while (!Caching.ready)
					yield return new WaitForFixedUpdate();
                
				//失敗した場合はスタティック
                if (www.error != null)
                {
                    //キャッシュに保存がなかったら、サーバrから返ってきているファイルをそのまま使い、次に来るときに備える
                    if (www.error.Contains("404") == true)
                    {
                        // Only a 404 falls back to the static host; any other error is reported
                        // and no version table is set up.
                        isGetStaticSource = true;
                    }
                    else
                    {
                        _isComError = true;
                        _errorText = www.error;
                    }
                }
				else
				{
					string rawText = www.text;
					SetupAssetVersion(CSV.ReadCSVRawText(rawText));
				}
            }

            if (isGetStaticSource == true)
            {
                //スタティック(null上書き)
                targetPath = Setting.AssetDownloadBaseURL.Replace(".cache.", ".static.") + assetVersionPath;
                using (WWW www = new WWW(targetPath))
                {

                    yield return www;
                    while (!Caching.ready)
                        yield return new WaitForFixedUpdate();

                    if (www.error != null)
                    {
                        _isComError = true;
                        _errorText = www.error;
                    }
                    else
                    {
                        string rawText = www.text;
                        SetupAssetVersion(CSV.ReadCSVRawText(rawText));
                    }
                }

            }
        }

        /// <summary>
        /// A row is counted for download unless the backup holds the same version string for that
        /// name and Unity's cache already has its URL at that version. For example, two counted
        /// rows with sizes 100 and 250 give downloadFileNum 2 and totalDownloadSize 350.
        /// </summary>
        void SetupAssetVersion(string[][] assetVersion)
        {
            _assetBundleCheckInfo.assetVersion = assetVersion;


            // download size攻勢計算処理
            int workCnt = 0;
            foreach (var data in _assetBundleCheckInfo.assetVersion)
            {
                //最新版使ってるかの判定(ユーザが保有しているバージョン比較)
                //バックアップデータのバージョン取得
                string backupAssetVersion = BackupData.assetbundleInfo.GetAssetBundleVersion(data[indexAssetName]);
                //バックアップに登録されていて、同一のアセットバージョンだった場合
                if (backupAssetVersion != null && backupAssetVersion == data[indexAssetVersion])
                {
                    //ダウンロードURL取得
                    string URL = GetDownloadURL(workCnt, true);
                    // The first two characters are dropped and the rest must parse as an int, e.g.
                    // ab12 becomes 12; a non-numeric rest throws FormatException.
                    string strVersion = data[indexAssetVersion].Substring(2);
                    int version = int.Parse(strVersion);
                    //キャッシュチェック
                    if (Caching.IsVersionCached(URL, version) == true)
                    {
                        // workCnt advances on both paths, so it stays equal to the current row
                        // index that GetDownloadURL reads.
                        workCnt++;
                        continue;
                    }
                }

                //回ってきたってことは、キャッシュしてないのでDLリストに入れる
                workCnt++;
                _assetBundleCheckInfo.downloadFileNum++;
                // The size column must parse as an unsigned integer.
                _assetBundleCheckInfo.totalDownloadSize += uint.Parse(data[indexAssetFileSize]);
                    
                //DLするアセットがあったと記録
                _assetBundleCheckInfo.isNeedDownload = true;
            }
        }


        /// <summary>
        /// Builds a row's URL the same way AssetBundleManager builds its request URL, so the cache
        /// check matches what LoadFromCacheOrDownload stored. Row 0 keeps its plain name like the
        /// manifest, while later rows go through Plugin with .cryptAsset; with isCacheFlag false
        /// the static host is used.
        /// </summary>
        private string GetDownloadURL(int workCnt , bool isCacheFlag )
        {
            string URL_;
            string baseURL = Setting.AssetDownloadBaseURL;
            if (!isCacheFlag && baseURL.Contains(".cache."))
            {
                baseURL = baseURL.Replace(".cache.",".static.");
            }
            string fileName;
            if (workCnt == 0)
            {
                //Manifest
                fileName = _assetBundleCheckInfo.assetVersion[workCnt][indexAssetName];
            }
            else
            {
                //本体データは暗号化してある
                fileName = Plugin.PzKLyEJdm6YcwBHARuevCVcxbre2DpRf(_assetBundleCheckInfo.assetVersion[workCnt][indexAssetName] + ".cryptAsset");
            }

            URL_ = baseURL +
                    AssetBundleManager.GetPlatformFolderForAssetBundles(Application.platform) +
                    "/" +
                    _assetBundleCheckInfo.assetVersion[workCnt][indexAssetVersion] +
                    "/" +
                    fileName;
          
            return URL_;
        }

        //*--Response-Function---------------------------------------------------
        private void GetAssetVersionCallBack(GameNetworkCommand.ResponseAssetVersion assetVersionData)
        {
            // Both fields are set in one call, so masterVersion is already filled when the waiting
            // coroutine resumes.
            _waitResponse = false;
            _assetBundleCheckInfo.masterVersion = assetVersionData._assetVersion;
        }

    }
}
