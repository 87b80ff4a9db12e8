namespace FollowListTopScene
{
	/// <summary>
	/// ホームルーム登録しよう(Window_HomeroomRegister)
	/// </summary>
	public enum ProgramText
	{
		//「お嬢様」
		Txt42000,
		
		/// <summary>
		/// Max is 1, as only one text id is defined.
		/// </summary>
		Max,
	}
}
