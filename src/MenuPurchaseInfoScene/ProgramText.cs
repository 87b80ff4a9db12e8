namespace MenuPurchaseInfoScene
{
	/// <summary>
	/// 購入者情報(MenuPurchaseInfo)
	/// </summary>
	public enum ProgramText
	{
		//「購入情報の前に知っておきたいこと」
		Txt60508,

		/// <summary>
		/// Max is 1, as only one text id is defined.
		/// </summary>
		Max,
	}
}
