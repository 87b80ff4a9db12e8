// アレPython実装済
namespace MinoType {
	/// <summary>
	/// 成長タイプ
	/// </summary>

	//! キャラの成長タイプ
	public enum CharaGrowthType {
		/// <summary>
		/// Fast, Normal and Slow take 0 to 2; the value 3 is not used.
		/// </summary>
		Fast = 0,					// 早い
		Normal,						// 普通
		Slow,						// 遅い

		/// <summary>
		/// Set explicitly to 4, which skips 3; the members after it are 5 to 7.
		/// </summary>
		AfterRare2LimitBreak = 4,	// Rare2限界突破後
		AfterRare3LimitBreak,		// Rare3限界突破後
		AfterRare4LimitBreak,		// Rare4限界突破後
		AfterRare5LimitBreak,		// Rare5限界突破後
		/// <summary>
		/// Rainbow is 8, and the rainbow limit-break types that follow are 9 to 12.
		/// </summary>
		Rainbow,					// 虹

		AfterRare2LimitBreakRainbow,// Rare2限界突破後(虹)
		AfterRare3LimitBreakRainbow,// Rare3限界突破後(虹)
		AfterRare4LimitBreakRainbow,// Rare4限界突破後(虹)
		AfterRare5LimitBreakRainbow,// Rare5限界突破後(虹)

		/// <summary>
		/// Max is 13, one past the last value; it is not a count, because 3 is unused.
		/// </summary>
		Max,						// MAX
	}
}
