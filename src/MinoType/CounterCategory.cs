namespace MinoType {

	/// <summary>
	/// カウンターのカテゴリー
	/// </summary>
	public enum CounterCategory
	{
		Dungeon=0,  //! ダンジョン：ダンジョンの進行に関わる物
		Restaurant, //! レストラン：レストランの調理に関わる物

		/// <summary>
		/// Max is 2, the number of categories.
		/// </summary>
		Max,
	}
}
