/*
 * Turns an integer code into a RankingType; any code of 1 or more is logged in red and returns
 * AllUser.
 */
using Evlalin;

namespace MinoType
{
	/// <summary>
	/// [ランキングタイプ]の定義を列挙体に変換します。
	/// </summary>
	public class ConvertRankingType
	{
		public static RankingType Convert(int num)
		{
			// [ランキングタイプ]の定義は最大1。
			if (num >= 1)
			{
				Debug.LogFormat("<color=red>MinoType.ConvertRankingType.Convert() " +
					"[ランキングタイプ]の定義の変換に失敗しました。-> {0}</color>", num);
				return RankingType.AllUser;
			}

			// Only code 0 reaches this cast.
			return (RankingType)num;
		}
	}
}
