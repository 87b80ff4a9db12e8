namespace FollowSearchRealFriendTopScene
{
	/// <summary>
	/// 親友登録(Window_RealFriendRegist)
	/// </summary>
	public enum ProgramText
	{
		//[ユーザーをレベルの高い人で」
		Txt42031,
		
		/// <summary>
		/// Max is 1, as only one text id is defined.
		/// </summary>
		Max,
	}
}
