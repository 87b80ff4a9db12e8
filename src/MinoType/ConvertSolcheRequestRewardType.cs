/*
 * Turns an integer code into a SolcheRequestRewardType; any code of 3 or more is logged in red and
 * falls back to Big.
 */
using Evlalin;

namespace MinoType
{
	/// <summary>
	/// [ソルシェのお願い報酬タイプ]の定義を列挙体に変換します。
	/// </summary>
	public class ConvertSolcheRequestRewardType
	{
		public static SolcheRequestRewardType Convert(int num)
		{
			// [ソルシェのお願い報酬タイプ]の定義は最大3。
			if (num >= 3)
			{
				Debug.LogFormat("<color=red>MinoType.ConvertSolcheRequestRewardType.Convert() " +
					"[ソルシェのお願い報酬タイプ]の定義の変換に失敗しました。-> {0}</color>", num);
				return SolcheRequestRewardType.Big;
			}

			// Codes 0 to 2 are cast unchanged, so 2 is still accepted.
			return (SolcheRequestRewardType)num;
		}
	}
}
