// アレPython実装済
namespace MinoType {
	/// <summary>
	/// エリア分類
	/// </summary>
	public enum AreaType
	{
		Normal = 0,			// 通常のエリア
		Hard = 1,			// ハードモードのエリア
		Challenge = 2,		// チャレンジのエリア
		Event = 3,			// イベントエリア
		OnceDay = 4,        // 1日に１度ルーレット
		/// <summary>
		/// Implicit value 5, the count of area kinds 0 to 4.
		/// </summary>
		Max,				// MAX
	}
}
