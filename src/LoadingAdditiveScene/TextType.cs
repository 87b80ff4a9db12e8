namespace LoadingAdditiveScene
{
	/// <summary>
	/// テキストタイプ
	/// </summary>
	public enum TextType
	{
		/// <summary>つないでます</summary>
		Connecting,
		/// <summary>よみこんでます</summary>
		Loading,
		/// <summary>なし</summary>
		None,
	
		/// <summary>
		/// Max is 3; None is a real member with value 2, not a sentinel.
		/// </summary>
		Max
	}
}
