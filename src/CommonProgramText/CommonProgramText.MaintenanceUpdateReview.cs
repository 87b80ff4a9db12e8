namespace CommonProgramText {
	/// <summary>
	/// メンテナンス案内(Windowメンテナンス_案内)
	/// </summary>
	public enum Window_Maintenance
	{
		//「ただいまサーバーメンテナンス中です。」
		Txt70000,
		
		//「案内の時点でメンテナンスに入っている場合」
		Txt70001,
		
		//「案内の時点でメンテナンスに入っていない場合」
		Txt70002,
		
		//「終了のお知らせ」
		Txt70003,
		
		//「当日の終了のお知らせ」
		Txt70004,
		
		/// <summary>
		/// Members take their position as value, so Max is 5 here and equals the number of text
		/// ids; the number in a Txt name is not the enum value.
		/// </summary>
		Max,
	}

	/// <summary>
	/// アップデート処理案内(Windowアップデート用_アップデートお願い)
	/// </summary>
	public enum Window_PleaseUpdate
	{
		//「ご協力のお願い」
		Txt71000,
		
		//「アプリの更新の為」
		Txt71001,
		
		//「同意しない」
		Txt71002,
		
		//「同意する」
		Txt71003,
		
		/// <summary>
		/// Max is 4, the number of text ids above it.
		/// </summary>
		Max,
	}

	/// <summary>
	/// 星評価の初回の案内(WindowAskReview)
	/// </summary>
	public enum Window_Review
	{
		//「ご意見・ご要望など」
		Txt87201,
		
		/// <summary>
		/// Has no text comment of its own, but still takes value 1 and shifts every later id by
		/// one.
		/// </summary>
		Txt87202,
		
		//「後で書く」
		Txt87203,
		
		//「もう一度チャンスがあるなら」
		Txt87204,
		
		//「後で書くがアラートの場合」
		Txt87205,
		
		/// <summary>
		/// Max is 5, the number of text ids above it.
		/// </summary>
		Max,
	}
}
