// アレPython実装済
namespace MinoType {
	/// <summary>
	/// 装備カテゴリー
	/// </summary>
	public enum EquipmentCategory {
		/// <summary>
		/// -1 keeps "no category" outside the 0-based range used for real categories.
		/// </summary>
		None = -1,	// 無し
		Sword = 0,	// 剣
		Knuckle,	// 拳
		Wand,		// 杖
		Destroy,	// 破壊
		Shot,		// 射撃
		Shield,		// 盾
		Clothes,	// 服
		Robe,		// ローブ
		Armor,		// 鎧
		Hat,		// 帽子
		/// <summary>
		/// Max is 10, the count of real categories, not counting None.
		/// </summary>
		Max,		// MAX
	}
}
