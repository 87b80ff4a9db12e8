namespace DungeonResultScene
{
	
	/// <summary>
	/// アイテム獲得ウインドウ(WindowResultTitle)
	/// </summary>
	public enum ProgramText
	{
		//「経験値をもらったら」
		Txt16000,
	
		//「欠けらを置いたら」
		Txt16008,
		
		//「戦闘不能になったらでは決して無い」
		Txt16025,
	
		//「大勢助けてくれた気がする」
		Txt16035,
	
		//「大勢助けてくれたが」
		Txt16036,
	
		//「素直に喜べないのが」
		Txt16085,
	
		/// <summary>
		/// Has no text comment, but still takes value 6, so Max comes out as 7.
		/// </summary>
		Txt16087,
		
		/// <summary>
		/// Max equals the number of text ids; the ids are not contiguous in name, only in value.
		/// </summary>
		Max,
	}
}
