/*
 * Turns an integer code into a PremiumPointPrizeCategory; any code of 6 or more is logged in red
 * and falls back to Ticket.
 */
using Evlalin;

namespace MinoType
{
	/// <summary>
	/// [プレミアムポイント景品カテゴリ]の定義を列挙体に変換します。
	/// </summary>
	public class ConvertPremiumPointPrizeCategory
	{
		public static PremiumPointPrizeCategory Convert(int num)
		{
			// [プレミアムポイント景品カテゴリ]の定義は最大6。
			if (num >= 6)
			{
				Debug.LogFormat("<color=red>MinoType.ConvertPremiumPointPrizeCategory.Convert() " +
					"[プレミアムポイント景品カテゴリ]の定義の変換に失敗しました。-> {0}</color>", num);
				return PremiumPointPrizeCategory.Ticket;
			}

			// Codes 0 to 5 are cast unchanged, so 5 is still accepted.
			return (PremiumPointPrizeCategory)num;
		}
	}
}
