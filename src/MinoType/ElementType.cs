// アレPython実装済
namespace MinoType {
	/// <summary>
	/// 属性タイプ
	/// </summary>
	public enum ElementType {
		/// <summary>
		/// None is 0, so an unset element reads as no element.
		/// </summary>
		None = 0,		// 無し
		Flame,			// 炎
		Thunder,		// 雷
		Ice,			// 水
		Wind,			// 風
		Light,			// 光
		Dark,			// 闇
		/// <summary>
		/// Max is 7, which includes None.
		/// </summary>
		Max,			// MAX
	}
}
