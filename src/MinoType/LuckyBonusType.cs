namespace MinoType
{
	//! ラッキーボーナス能力の種類
	// PythonMasterData.cs のGetLuckyBonusInfo()で、C#の定義数と合致した配列を作成していますので、そちらも変更下さい
	public enum LuckyBonusType
	{
		/// <summary>
		/// Values start at 0, so the member order doubles as an array index.
		/// </summary>
		DropAll = 0,		//! ドロップ率UP(All)
		DropMeet,			//! ドロップ率UP(肉)
		DropFish,			//! ドロップ率UP(魚)
		DropVegeta,			//! ドロップ率UP(野菜)
		DropSpecial,		//! ドロップ率UP(スペシャル)
		DropGold,			//! ドロップ率UP(ゴールド)
		DropCookWare,		//! ドロップ率UP(調理器具)
		DropEquipquipment,	//! ドロップ率UP(装備)

		/// <summary>
		/// Follows the drop-rate block at value 8.
		/// </summary>
		ApperEvolutionMonster,	//! 出現率UP(進化盤)

		SoulConversionRate,	//! ソウル出現率UP

		RestaurantEarn,		//! レストランでの利益増加

		CookingFoodNutrient,		//! 調理時のボーナスの増加

		GetAutoSkill,				//! アビリティ習得

		ShareFoodPrice,				//! シェアフードの値段成長

		/// <summary>
		/// Max is 14. Its comment above states that an array built in PythonMasterData.cs must
		/// match this count, so adding a member requires changing that array too.
		/// </summary>
		Max,
	}
}
