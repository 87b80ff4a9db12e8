namespace MinoType {
	/// <summary>
	/// 料理の品質
	/// </summary>
	public enum FoodGrade {
		Normal = 0,		// 普通
		Quality1,				// 良
		Quality2,			// 優
		Quality3,		// 焼き加減いい
		Quality4,			// 完璧
		Quality5,				// 究極
		/// <summary>
		/// Max is 6; Normal is 0.
		/// </summary>
		Max,			// MAX.
	}
}
