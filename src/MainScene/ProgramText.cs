namespace MainScene
{
	/// <summary>
	/// ダンジョン
	/// </summary>
	public enum ProgramText
	{
		//「お酒を作るのは、もう少し成長してからにしよ！」
		Txt02010,
		//「ここでは、料理を作ることは出来ない」
		Txt02009,

		/// <summary>
		/// Txt02010 is declared first and so is 0; Txt02009 is 1. The values do not follow the
		/// numbers in the names.
		/// </summary>
		Max,
	}
}
