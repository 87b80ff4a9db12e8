namespace MinoType
{
	public enum GachaSituationType
	{
		Normal = 0,				// 通常
		CommitOverRarity4,		// レア4確定
		CommitOverRarity5,		// レア5確定

		/// <summary>
		/// Max is 3; Normal is 0.
		/// </summary>
		Max
	}
}
