namespace EquipmentInfoController
{
	/// <summary>
	/// 装備化(WindowSelectHintPage2)
	/// </summary>
	public enum ProgramText
	{
		//「それ分かるわかる、僕もだよ」
		Txt65002,
		
		/// <summary>
		/// Max is 1, as only one text id is defined.
		/// </summary>
		Max,
	}
}
