namespace MinoType
{
	/// <summary>
	/// ヘルプカテゴリー
	/// </summary>
	public enum HelpCategory
	{
		Party = 0,  //!< パーティ
		Chara  ,	//!< キャラクター
		Dungeon,	//!< ダンジョン
		Restaurant, //!< レストラン
		Other,		//!< その他
		/// <summary>
		/// Max is 5, the count of help categories.
		/// </summary>
		Max,
	}
}
