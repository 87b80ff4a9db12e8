namespace MenuSolcheChangeScene
{
	/// <summary>
	/// ソルシェ(MenuSolche)
	/// </summary>
	public enum ProgramText
	{
		//「それとね、あの子もこの姿で来たみたい。仲良くね」
		Txt60402,
		
		//「おかわり」
		Txt60403,
		
		//「お姉ちゃんさみしい　ソルシェ君について教えて」
		Txt60404,

		/// <summary>
		/// Max is 3, the number of text ids above it.
		/// </summary>
		Max,
	}
}
