// アレPython実装済
namespace MinoType {
	/// <summary>
	/// 装備レアリティ
	/// </summary>
	public enum EquipmentRarity {
		Rare1 = 0,		// レア１
		Rare2,			// レア２
		Rare3,			// レア３
		/// <summary>
		/// Max is 3; Rare1 is 0.
		/// </summary>
		Max,			// MAX
	}
}
