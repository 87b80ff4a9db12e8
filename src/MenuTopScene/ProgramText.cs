namespace MenuTopScene
{
	/// <summary>
	/// ようこそ(GameStartWindow)
	/// </summary>
	public enum ProgramText
	{
		//「私、冒険者の方にスパイスマカロニを配ってまーす宜しくね」
		Txt60000,
		
		/// <summary>
		/// Max is 1, as only one text id is defined.
		/// </summary>
		Max,
	}
}
