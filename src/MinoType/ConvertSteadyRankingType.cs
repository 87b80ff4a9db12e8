/*
 * Turns an integer code into a SteadyRankingType; any code of 3 or more is logged in red and falls
 * back to ShareFoodRanking.
 */
using Evlalin;

namespace MinoType
{
	/// <summary>
	/// [定常ランキングタイプ]の定義を列挙体に変換します。
	/// </summary>
	public class ConvertSteadyRankingType
	{
		public static SteadyRankingType Convert(int num)
		{
			// [定常ランキングタイプ]の定義は最大3。
			if (num >= 3)
			{
				Debug.LogFormat("<color=red>MinoType.ConvertSteadyRankingType.Convert() " +
					"[定常ランキングタイプ]の定義の変換に失敗しました。-> {0}</color>", num);
				return SteadyRankingType.ShareFoodRanking;
			}

			// Codes 0 to 2 are cast unchanged to the enum.
			return (SteadyRankingType)num;
		}
	}
}
