/*
 * Turns an integer code into a PremiumPointSwitchType; any code of 2 or more is logged in red and
 * falls back to Monthly.
 */
using Evlalin;

namespace MinoType
{
	/// <summary>
	/// [プレミアムポイント切り替わり方式]の定義を列挙体に変換します。
	/// </summary>
	public class ConvertPremiumPointSwitchType
	{
		public static PremiumPointSwitchType Convert(int num)
		{
			// [プレミアムポイント切り替わり方式]の定義は最大2。
			if (num >= 2)
			{
				Debug.LogFormat("<color=red>MinoType.ConvertPremiumPointSwitchType.Convert() " +
					"[プレミアムポイント切り替わり方式]の定義の変換に失敗しました。-> {0}</color>", num);
				return PremiumPointSwitchType.Monthly;
			}

			// Only codes 0 and 1 reach this cast, each unchanged.
			return (PremiumPointSwitchType)num;
		}
	}
}
