/*
 * Holds the fixed list of comic resources, a mix of HTML pages and JPEG and PNG images, and
 * reports which of them are not yet stored locally. GetLoadFileListNotExistLocal checks each name
 * under the html folder of the file root and returns the missing names in list order, which a
 * caller can then fetch. The list is the only source of what counts as a comic file, so a new page
 * or image has to be added to it before the check can report it.
 */
using UnityEngine;
using System.Collections.Generic;
using Evlalin;

namespace LoginScene
{
    /// <summary>
    /// Derives from SceneRoot, but every member shown is static, so the list and the check can be
    /// used without an instance of the scene.
    /// </summary>
    public class LoadComics : SceneRoot
    {

        #region 漫画ファイルリスト
        /// <summary>
        /// 漫画ファイルリスト
        /// </summary>
        public static string[] LoadFileList = 
        {
            "001.html",
            "002.html",
            "003.html",
            "004.html",
            "005.html",
            "006.html",
            "007.html",
            "008.html",
            "009.html",
            "010.html",
            "011.html",
            "012.html",
            "013.html",
            "014.html",
            "015.html",
            "016.html",
            "016_ex1.html",
            "017.html",
            "018.html",
            "019.html",
            "020.html",
            "021.html",
            "022.html",
            "023.html",
            "024.html",
            "025.html",
            "026.html",
            "027.html",
            "028.html",
            "029.html",
            "030.html",
            "CharaIntroductionTop.html",
            "CHR000.html",
            "CHR001.html",
            "CHR002.html",
            "CHR003.html",
            "CHR004.html",
            "CHR005.html",
            "CHR006.html",
            "CHR007.html",
            "CHR008.html",
            "CHR009.html",
            "CHR010.html",
            "CHR011.html",
            "CHR012.html",
            "CHR013.html",
            "CHR014.html",
            "CHR015.html",
            "CHR016.html",
            "CHR017.html",
            "CHR018.html",
            "CHR019.html",
            "CHR020.html",
            "CHR021.html",
            "CHR022.html",
            "CHR023.html",
            "CHR024.html",
            "ComicTop.html",
            "COR001.html",
            "COR002.html",
            "COR003.html",
            "COR004.html",
            "COR005.html",
            "COR006.html",
            "COR007.html",
            "COR008.html",
            "COR009.html",
            "COR010.html",
            "COR011.html",
            "CorrelationDiagramTop.html",
            "MNG000.html",
            "MNG001.html",
            "MNG002.html",
            "MNG003.html",
            "MNG004.html",
            "MNG005.html",
            "MNG006.html",
            "MNG007.html",
            "MNG008.html",
            "MNG009.html",
            "MNG010.html",
            "MNG011.html",
            "MNG012.html",
            "MNG013.html",
            "CHR000.jpg",
            "CHR001.jpg",
            "CHR002.jpg",
            "CHR003.jpg",
            "CHR004.jpg",
            "CHR005.jpg",
            "CHR006.jpg",
            "CHR007.jpg",
            "CHR008.jpg",
            "CHR009.jpg",
            "CHR010.jpg",
            "CHR011.jpg",
            "CHR012.jpg",
            "CHR013.jpg",
            "CHR014.jpg",
            "CHR015.jpg",
            "CHR016.jpg",
            "CHR017.jpg",
            "CHR018.jpg",
            "CHR019.jpg",
            "COR001.jpg",
            "COR002.jpg",
            "COR003.jpg",
            "COR004.jpg",
            "COR005.jpg",
            "COR006.jpg",
            "COR007.jpg",
            "COR008.jpg",
            "COR009.jpg",
            "COR010.jpg",
            "COR011.jpg",
            "MNG000.jpg",
            "MNG00001_01.jpg",
            "MNG001.jpg",
            "MNG00002_01.jpg",
            "MNG002.jpg",
            "MNG00003_01.jpg",
            "MNG00003_02.jpg",
            "MNG003.jpg",
            "MNG00004_01.jpg",
            "MNG004.jpg",
            "MNG00005_01.jpg",
            "MNG005.jpg",
            "MNG00006_01.jpg",
            "MNG006.jpg",
            "MNG00007_01.jpg",
            "MNG007.jpg",
            "MNG00008_01.jpg",
            "MNG008.jpg",
            "MNG00009_01.jpg",
            "MNG009.jpg",
            "MNG00010_01.jpg",
            "MNG010.jpg",
            "MNG00011_01.jpg",
            "MNG011.jpg",
            "MNG00012_01.jpg",
            "MNG00012_02.jpg",
            "MNG012.jpg",
            "MNG00013_01.jpg",
            "MNG013.jpg",
            "MNG00014_01.jpg",
            "MNG00014_02.jpg",
            "MNG00015_01.jpg",
            "MNG00016_01.jpg",
            "MNG00017_01.jpg",
            "MNG00018_01.jpg",
            "MNG00019_01.jpg",
            "MNG00020_01.jpg",
            "MNG00021_01.jpg",
            "MNG00022_01.jpg",
            "MNG00022_02.jpg",
            "MNG00023_01.jpg",
            "MNG00024_01.jpg",
            "MNG00025_01.jpg",
            "MNG00026_01.jpg",
            "MNG00027_01.jpg",
            "BNG01000_Common_L.png",
            "CHR020.png",
            "CHR021.png",
            "CHR022.png",
            "CHR023.png",
            "CHR024.png",
            "031.html",
            "KON0047_1.jpg",
            "KON0047_2.jpg",
        };
        /// <summary>
        /// 未取得の漫画ファイルリスト取得
        /// </summary>
        public static string[] GetLoadFileListNotExistLocal()
        {
            // A fresh list on each call, so the result reflects the files present at that moment;
            // calling again after a download returns only what is still absent, and an empty
            // array, never null, means every listed file exists.
            List<string> _loadFileList = new List<string>();
            // Walks the names in declared order, so the returned array keeps that order with pages
            // and images interleaved as listed; a name listed twice would be checked and returned
            // twice.
            for (int i = 0; i < LoadFileList.Length; i++)
            {                
                // 未ダウンロードならダウンロードリストに追加
                if (!FileAccess.IsExistsFileRoot("html/" + LoadFileList[i]))
                {
                    // Names are added without the html/ prefix, so the caller gets bare file
                    // names; a download saved anywhere other than html/ under the file root keeps
                    // being reported as missing.
                    _loadFileList.Add(LoadFileList[i]);
                }
            }
            // ToArray copies the collected names, so changes to the returned array leave
            // LoadFileList untouched.
            return _loadFileList.ToArray();
        }
        #endregion
    }
}
