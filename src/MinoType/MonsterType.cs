namespace MinoType {
	//! モンスターの種類
	public enum MonsterType {
		Beast = 0,				// ビースト
		Aquatic,				// アクア
		Cryptid,				// クリプテッド
		Plant,					// プラント
		Flight,					// フライト
		Inorganic,				// 無機物
		Etc,					// その他
		/// <summary>
		/// Max is 7, the count of monster types.
		/// </summary>
		Max,					// MAX
	}
}
