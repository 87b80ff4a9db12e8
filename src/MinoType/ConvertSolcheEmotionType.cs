/*
 * Turns an integer code into a SolcheEmotionType; any code of 5 or more is logged in red and falls
 * back to Normal.
 */
using Evlalin;

namespace MinoType
{
	/// <summary>
	/// [ソルシェの表情タイプ]の定義を列挙体に変換します。
	/// </summary>
	public class ConvertSolcheEmotionType
	{
		public static SolcheEmotionType Convert(int num)
		{
			// [ソルシェの表情タイプ]の定義は最大5。
			if (num >= 5)
			{
				Debug.LogFormat("<color=red>MinoType.ConvertSolcheEmotionType.Convert() " +
					"[ソルシェの表情タイプ]の定義の変換に失敗しました。-> {0}</color>", num);
				return SolcheEmotionType.Normal;
			}

			// Codes 0 to 4 are cast unchanged to the enum.
			return (SolcheEmotionType)num;
		}
	}
}
