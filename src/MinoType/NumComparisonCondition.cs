namespace MinoType {

	//! 数値比較条件
	public enum NumComparisonCondition {
		/// <summary>
		/// Ignore is 0, so an unset condition compares nothing; the numbers in the comments match
		/// the implicit values.
		/// </summary>
		Ignore,		//!<0.無視
		Equal,		//!<1.と等しい
		NotEqual,	//!<2.と等しくない
		OrOver,		//!<3.以上
		OrLess, 	//!<4.以下
		Over,		//!<5.を上回る
		Less,		//!<6.を下回る

		/// <summary>
		/// Max is 7, the count of conditions including Ignore.
		/// </summary>
		Max,
	}
}
