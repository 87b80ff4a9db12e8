// アレPython実装済
namespace MinoType {
	/// <summary>
	/// ガチャタイプ
	/// </summary>
	public enum GachaType {
		Standard = 0,	// 通常
		Event,			// イベント
		Premium,		// プレミアム
		/// <summary>
		/// Max is 3, the count of gacha types.
		/// </summary>
		Max,			// MAX
	}
}
