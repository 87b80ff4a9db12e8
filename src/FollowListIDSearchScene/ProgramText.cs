namespace FollowListIDSearchScene
{
	/// <summary>
	/// 条件IDを入力してください（結果なし）(Window_FollowIDOne)
	/// </summary>
	public enum ProgramText
	{
		//「ごめんなさい。」
		Txt42023,
		
		/// <summary>
		/// Max is 1, as only one text id is defined.
		/// </summary>
		Max,
	}
}
