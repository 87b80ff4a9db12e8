/*
 * Decides when the expansion-file check is finished, which a caller learns by polling isWorkEnd.
 * Off Android it finishes at once; on Android it finishes at once when the main expansion file is
 * already present, and otherwise starts a fetch, polls every half second for the main file, loads
 * it through the WWW cache and finishes only if that load reports no error. With no expansion
 * path, or a failed load, isWorkEnd stays false.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// OBBダウンロードとロードシーンへのつなぎ込みクラス
/// </summary>
public class ObbLoadManager : MonoBehaviour
{
    bool isOBBCheckEnd;
    bool alreadyLogged = false;
    
    void Start()
    {
        if (!GooglePlayDownloader.RunningOnAndroid())
        {
            ObbCheckEnd();
            return;
        }

        expansionPath = GooglePlayDownloader.GetExpansionFilePath();
        if (expansionPath == null)
        {
            return;
        }

        string mainPath = GooglePlayDownloader.GetMainOBBPath(expansionPath);
        string patchPath = GooglePlayDownloader.GetPatchOBBPath(expansionPath);

        // alreadyLogged starts false and Start runs once, so this branch always runs, and the
        // early finish for an existing main file sits inside it.
        if (!alreadyLogged)
        {
            alreadyLogged = true;
            Debug.Log("expPath = " + expansionPath);
            Debug.Log("Main = " + mainPath);
            if (mainPath != null)
            {
                Debug.Log("Main = " + mainPath.Substring(expansionPath.Length));
            }
			
            if (mainPath != null)
            {
                ObbCheckEnd();
                return;
            }
        }
        if (mainPath == null || patchPath == null)
        {
            Debug.Log("OBB Fetching!");
            GooglePlayDownloader.FetchOBB();
            StartCoroutine(loadLevel());
        }
    }

    bool downloadStarted = false;

    protected IEnumerator loadLevel()
    {
        string mainPath;
        do
        {
            yield return new WaitForSeconds(0.5f);
            mainPath = GooglePlayDownloader.GetMainOBBPath(expansionPath);
            Debug.Log("waiting mainPath " + mainPath);
        } 
        while (mainPath == null);

        if (downloadStarted == false)
        {
            downloadStarted = true;
            string uri = "file://" + mainPath;
            Debug.Log("downloading " + uri);
            WWW www = WWW.LoadFromCacheOrDownload(uri, 0);
            yield return www;

            if (www.error != null)
            {
                Debug.Log("wwww error " + www.error);
            }
            else
            {
                ObbCheckEnd();
            }
        }
    }

    void ObbCheckEnd()
    {
        isOBBCheckEnd = true;
    }

    public bool isWorkEnd()
    {
        return isOBBCheckEnd;
    }

    /// <summary>
    /// 定時更新
    /// </summary>
    void Update()
    {

    }

    string expansionPath;
    string logtxt;

}
