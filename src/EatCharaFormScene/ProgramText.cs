namespace EatCharaFormScene
{
	/// <summary>
	/// 合成（複数選択中）(CompositeScene)
	/// </summary>
	public enum ProgramText
	{
		//「※※へのお手紙」
		Txt22000,
		
		//「来年度は経験値と砂糖を多くして、低レアでレベルを上げるのが楽になるようにしている必要があります」
		Txt22002,

		//「よろしければ」
		Txt22015,
		
		//「お申し込みを」
		Txt22016,

		//「お待ちしております」
		Txt22018,
		
		//「それでは」
		Txt22019,
 
		/// <summary>
		/// Max is 6, the number of text ids above it, although the Txt numbers skip.
		/// </summary>
		Max,
	}
}
