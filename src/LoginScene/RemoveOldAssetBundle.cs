/*
 * Registers a fixed set of asset bundle names, two platform names and several asset paths, each
 * paired with a version string, on the persisted asset bundle info held by Backup.BackupData, and
 * then saves that info. Each pair goes through RemoveAssetBundleItemOldVersionCheck, whose
 * handling of the version is defined in the asset bundle info class rather than here. The method
 * is static, keeps no state of its own, and does all of its work in the single
 * SetRemoveOldAssetBundle call. Adding a bundle means adding one more registration line before the
 * final save, with the asset name and the version string written in the same formats as the
 * existing entries.
 */
using UnityEngine;

namespace LoginScene
{
    /// <summary>
    /// 消す必要がないAssetBundle消去用
    /// </summary>
    public class RemoveOldAssetBundle
    {
        /// <summary>
        /// AssetBundle削除データを設定する
        /// </summary>
        public static void SetRemoveOldAssetBundle()
        {
            // Android Eff_Family_30m_B_01
            Backup.BackupData.assetbundleInfo.RemoveAssetBundleItemOldVersionCheck("Android", "201704101618");
            // iOS Eff_Family_30m_B_01
            Backup.BackupData.assetbundleInfo.RemoveAssetBundleItemOldVersionCheck("iOS", "201704101618");
            // 201704250454 programtext window_common_jp
            Backup.BackupData.assetbundleInfo.RemoveAssetBundleItemOldVersionCheck("assets/resources/programtext/window_common_jp", "201703071407");
            // 201704250454 _crypt table
            Backup.BackupData.assetbundleInfo.RemoveAssetBundleItemOldVersionCheck("assets/resources/_crypt/table", "201704191754");
            // 201704250454 タイトル画面の説明文章がバグった window_common_jp
            Backup.BackupData.assetbundleInfo.RemoveAssetBundleItemOldVersionCheck("assets/resources/programtext/window_common_jp", "201703071407");
            // 201704250454 タイトル画面の説明文章がバグった titlescene
            Backup.BackupData.assetbundleInfo.RemoveAssetBundleItemOldVersionCheck("assets/scene/titlescene", "201703231518");
            // 201704250454 タイトル画面の説明文章がバグった errorcodelist
            Backup.BackupData.assetbundleInfo.RemoveAssetBundleItemOldVersionCheck("assets/resources/csv/errorcode/errorcodelist", "201703091600");
            // 201610071228 窓枠カットイン追加
            Backup.BackupData.assetbundleInfo.RemoveAssetBundleItemOldVersionCheck("assets/resources/prefab/window/window_title_common_s", "201609152312");
            // 201610071228 窓枠カットイン追加
            Backup.BackupData.assetbundleInfo.RemoveAssetBundleItemOldVersionCheck("assets/resources/prefab/window/window_title_common_m", "201609152312");
            // 201610071228 窓枠カットイン追加
            Backup.BackupData.assetbundleInfo.RemoveAssetBundleItemOldVersionCheck("assets/resources/prefab/window/window_title_common_l", "201609152312");
            // 201610071228 窓枠カットイン追加
            Backup.BackupData.assetbundleInfo.RemoveAssetBundleItemOldVersionCheck("assets/resources/prefab/window/window_common", "201609152312");
            // 201610071228 窓枠カットイン追加
            Backup.BackupData.assetbundleInfo.RemoveAssetBundleItemOldVersionCheck("assets/resources/prefab/window/window_title_dl_delete", "201609152312");
            // 201610071228 窓枠カットイン追加
            Backup.BackupData.assetbundleInfo.RemoveAssetBundleItemOldVersionCheck("assets/resources/prefab/window/window_title_daltalor_app", "201609152312");
            // 201703291536 通信中、ローディング画面にバナーを展開する演出 追加
            Backup.BackupData.assetbundleInfo.RemoveAssetBundleItemOldVersionCheck("assets/resources/prefab/window/window_connecting_mask", "201704101618");
            // 201703291536 通信中、ローディング画面にバナーを展開する演出 追加
            Backup.BackupData.assetbundleInfo.RemoveAssetBundleItemOldVersionCheck("assets/resources/prefab/window/window_connecting_plane", "201704101618");
            // 20170412 SE制御リファクタリングにともないDt_SoundLabel_Table引数の数が増えた
            Backup.BackupData.assetbundleInfo.RemoveAssetBundleItemOldVersionCheck("assets/resources/sound/tabledata/soundlabeltable", "201704101618");
            // 201611081412 窓枠カットイン追加
            Backup.BackupData.assetbundleInfo.RemoveAssetBundleItemOldVersionCheck("assets/resources/prefab/window/window_maintenance", "201611072058");
            // 201704190251 ネットワークエラーの文言がローマ字表記だったので修正
            Backup.BackupData.assetbundleInfo.RemoveAssetBundleItemOldVersionCheck("assets/resources/programtext/networkerror_jp", "201702281733");
            // 201704190251 音楽経由でSEの再生を止める処理を実装はしたが、音楽AssetBundleに含まれるSEは止められない感じ？
            Backup.BackupData.assetbundleInfo.RemoveAssetBundleItemOldVersionCheck("assets/resources/sound/se", "201703301735");

            // Save runs once, after every registration, so the whole list is persisted together; a
            // registration placed after this line would not be saved by this call.
            Backup.BackupData.assetbundleInfo.Save();
        }

    }
}
