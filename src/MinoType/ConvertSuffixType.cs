/*
 * Turns an integer code into a SuffixType; any code of 9 or more is logged in red and returns
 * Piece.
 */
using Evlalin;

namespace MinoType
{
	/// <summary>
	/// [助数詞タイプ]の定義を列挙体に変換します。
	/// </summary>
	public class ConvertSuffixType
	{
		public static SuffixType Convert(int num)
		{
			// [助数詞タイプ]の定義は最大9。
			if (num >= 9)
			{
				Debug.LogFormat("<color=red>MinoType.ConvertSuffixType.Convert() " +
					"[助数詞タイプ]の定義の変換に失敗しました。-> {0}</color>", num);
				return SuffixType.Piece;
			}

			// Codes 0 to 8 are cast unchanged.
			return (SuffixType)num;
		}
	}
}
