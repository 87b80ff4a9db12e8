/*
 * Turns an integer code into a GoodNutrientType; any code of 4 or more is logged in red and falls
 * back to Meat.
 */
using Evlalin;

namespace MinoType
{
	/// <summary>
	/// [得意栄養素の種別]の定義を列挙体に変換します。
	/// </summary>
	public class ConvertGoodNutrientType
	{
		public static GoodNutrientType Convert(int num)
		{
			// [得意栄養素の種別]の定義は最大4。
			if (num >= 4)
			{
				Debug.LogFormat("<color=red>MinoType.ConvertGoodNutrientType.Convert() " +
					"[得意栄養素の種別]の定義の変換に失敗しました。-> {0}</color>", num);
				return GoodNutrientType.Meat;
			}

			// Codes 0 to 3 are cast unchanged to the enum.
			return (GoodNutrientType)num;
		}
	}
}
