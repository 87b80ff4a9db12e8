/*
 * Turns an integer code into a NumComparisonCondition; any code of 7 or more is logged in red and
 * falls back to Ignore.
 */
using Evlalin;

namespace MinoType
{
	/// <summary>
	/// [数値比較条件]の定義を列挙体に変換します。
	/// </summary>
	public class ConvertNumComparisonCondition
	{
		public static NumComparisonCondition Convert(int num)
		{
			// [数値比較条件]の定義は最大7。
			if (num >= 7)
			{
				Debug.LogFormat("<color=red>MinoType.ConvertNumComparisonCondition.Convert() " +
					"[数値比較条件]の定義の変換に失敗しました。-> {0}</color>", num);
				return NumComparisonCondition.Ignore;
			}

			// Codes 0 to 6 are cast unchanged to the enum.
			return (NumComparisonCondition)num;
		}
	}
}
