namespace MenuStoryScene
{
	/// <summary>
	/// 全編表示(WindowMenuStoryListAll)
	/// </summary>
	public enum ProgramText
	{
		//「まだ読んでいないお話があります」
		Txt60200,
		
		/// <summary>
		/// Max is 1, as only one text id is defined.
		/// </summary>
		Max,
	}
}
