/*
 * Fills the backup data with a fixed test state: adds two characters and locks both, opens one
 * area with its open animation marked finished, grants an ingredient only if it is not yet
 * present, and assigns the two characters to the restaurant's cook and eat slots.
 */
using Game;
using Table;

namespace Backup
{
	public class TestSaveData
	{
		public static void SetupTestSaveData()
		{
			// フォロワーのデータを作ります
			BackupData.myCharaInfo.AddTestData(ConvertID.ToValue("CHR00032"), 1, 1, false, 0, 0, 0, new uint[3], new int[3], 0, 0, 0, 0);
			BackupData.myCharaInfo.AddTestData(ConvertID.ToValue("CHR00031"), 2, 1, false, 0, 0, 0, new uint[3], new int[3], 0, 0, 0, 0);
			// フォロワーロックを初期で付けてしまいます
			var tmpCharaAddOnInfo = new BackupData.MyCharaInfo.MyChara();
			// The lock is applied read-modify-write: GetMyChara fills a local value, lockFlag is
			// changed on it, and SetMyChara stores it back.
			BackupData.myCharaInfo.GetMyChara(1, out tmpCharaAddOnInfo);
			tmpCharaAddOnInfo.lockFlag = true;
			BackupData.myCharaInfo.SetMyChara(1, tmpCharaAddOnInfo);
			var tmpCharaAddOnInfo2 = new BackupData.MyCharaInfo.MyChara();
			BackupData.myCharaInfo.GetMyChara(2, out tmpCharaAddOnInfo2);
			tmpCharaAddOnInfo2.lockFlag = true;
			BackupData.myCharaInfo.SetMyChara(2, tmpCharaAddOnInfo2);

			// エリアを開放します
			BackupData.areaInfo.SetIsFinishedOpenAnime(ConvertID.ToValue("ARA00001"), true);
			// 素材を付与します
			var ingID = ConvertID.ToValue("ING00002");
			if (!BackupData.myIngredientInfo.IsExistIngredientID(ingID))
				BackupData.myIngredientInfo.SetMyIngredientNumNormal(ingID, 2);

			//調理員さんたちを
			BackupData.restaurantInfo.cookManagementCharaID.value = 1;
			BackupData.restaurantInfo.eatManagementCharaID.value = 2;
		}
	}
}
