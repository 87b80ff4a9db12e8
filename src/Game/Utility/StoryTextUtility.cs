/*
 * Checks whether an area's first prologue story page exists by building its resource path and
 * asking the asset bundle manager whether a bundle holds it.
 */
using System;
using UnityEngine;


namespace Game.Utility
{
    //ストーリーの汎用関数を集めた受け皿クラス
    public static class StoryTextUtility
    {
        const string textFilePath = "Text/";        //AssetBundleなどに格納したText格納用リソースへのフォルダ名
       
        //店舗プロローグストーリーが存在するか調べる
        public static bool IsExistPrologueFile(uint areaID)
        {
            uint shopPage = 1;
            string fileHeadName = Table.ConvertID.ToString(areaID) + "PrologueText";
            // Page 1 formatted with "00" becomes "01", so the path is "Text/", then the converted
            // area ID, then "PrologueText01".
            string filePath = textFilePath + fileHeadName + shopPage.ToString("00");

            string fullPath = "Assets/Resources/" + filePath;
            // The lookup key is the lowercased full path under "Assets/Resources/", not the
            // relative resource path.
            fullPath = fullPath.ToLower();
            if (Evlalin.AssetBundleManager.ContainsAssetBundle(fullPath) == true)
            {
                return true;
            }

            return false;
        }
    }
}
