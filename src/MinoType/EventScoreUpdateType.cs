namespace MinoType
{
	/// <summary>
	/// EventScoreの更新タイプ
	/// </summary>
	public enum EventScoreUpdateType
	{		
		Addition = 0,	//!< 加算２１時以降（ソーシャルポイント）
		OverWrite,		//!< 上書き２１時以降（ハイスコア）
		/// <summary>
		/// Implicit value 2; Max is 3.
		/// </summary>
		TotalOverWrite,	//!< 全体１位２１時以降

		Max,
	}
}
