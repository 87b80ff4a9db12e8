namespace MinoType {
	/// <summary>
	/// ログインボーナスマウントタイプ
	/// </summary>
	public enum LoginBonusMountType{
		Silver10Days = 0,	// 銀色１０日間
		Silver15Days,		// 銀色１５日間
		Gold10Days,			// 金色１０日間
		Gold15Days,			// 金色１５日間
		Normal10Days,		// 通常１０日間
		Gold5Day,			// 金色５日間
		/// <summary>
		/// Max is 6; Gold5Day is the last member, with value 5, even though it is not ordered by
		/// days.
		/// </summary>
		Max,				// MAX.
	}
}
