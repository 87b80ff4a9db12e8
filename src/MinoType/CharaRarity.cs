// アレPython実装済
namespace MinoType {
	/// <summary>
	/// キャラクターレアリティ
	/// </summary>
	public enum CharaRarity {
		Rare1 = 0,		// レア１
		Rare2,			// レア２
		Rare3,			// レア３
		Rare4,			// レア４
		Rare5,			// レア５
		Rare6,			// レア６
		/// <summary>
		/// Max is 6; Rare1 is 0, so a rarity's value is one less than its display number.
		/// </summary>
		Max,			// MAX

		Normal = Rare1,	// ノーマル
	}
}
