namespace LoadingAdditiveScene
{
	/// <summary>
	/// 表示タイプ
	/// </summary>
	public enum DispType
	{
		/// <summary>マスクのみ</summary>
		Mask,
		/// <summary>テキスト付き</summary>
		Tips,
	
		/// <summary>
		/// Max is 2: Mask is 0 and Tips is 1.
		/// </summary>
		Max
	}
}
