/*
 * Turns an integer code into a SolcheRequestType; any code of 3 or more is logged in red and falls
 * back to Beginner.
 */
using Evlalin;

namespace MinoType
{
	/// <summary>
	/// [ソルシェのお願いタイプ]の定義を列挙体に変換します。
	/// </summary>
	public class ConvertSolcheRequestType
	{
		public static SolcheRequestType Convert(int num)
		{
			// [ソルシェのお願いタイプ]の定義は最大3。
			if (num >= 3)
			{
				Debug.LogFormat("<color=red>MinoType.ConvertSolcheRequestType.Convert() " +
					"[ソルシェのお願いタイプ]の定義の変換に失敗しました。-> {0}</color>", num);
				return SolcheRequestType.Beginner;
			}

			// Codes 0 to 2 are cast unchanged to the enum.
			return (SolcheRequestType)num;
		}
	}
}
