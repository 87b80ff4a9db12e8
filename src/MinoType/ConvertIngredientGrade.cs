/*
 * Turns an integer code into an IngredientGrade; any code of 7 or more is logged in red and
 * returns Normal.
 */
using Evlalin;

namespace MinoType
{
	/// <summary>
	/// [食材グレード]の定義を列挙体に変換します。
	/// </summary>
	public class ConvertIngredientGrade
	{
		public static IngredientGrade Convert(int num)
		{
			// [食材グレード]の定義は最大7。
			if (num >= 7)
			{
				Debug.LogFormat("<color=red>MinoType.ConvertIngredientGrade.Convert() " +
					"[食材グレード]の定義の変換に失敗しました。-> {0}</color>", num);
				return IngredientGrade.Normal;
			}

			// Codes 0 to 6 are cast unchanged to the enum.
			return (IngredientGrade)num;
		}
	}
}
