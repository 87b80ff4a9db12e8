namespace MenuPlayerNameChangeScene
{
	/// <summary>
	/// プレイヤーの名前(Window_PlayerNamePermanentConfirm)
	/// </summary>
	public enum ProgramText
	{
		// 「そうなんだ」
		Txt60300,

		/// <summary>
		/// Max is 1, as only one text id is defined.
		/// </summary>
		Max,
	}
}
