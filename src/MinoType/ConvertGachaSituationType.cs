/*
 * Turns an integer code into a GachaSituationType; any code of 3 or more is logged in red and
 * falls back to Normal.
 */
using Evlalin;

namespace MinoType
{
	/// <summary>
	/// [ガチャ状況タイプ]の定義を列挙体に変換します。
	/// </summary>
	public class ConvertGachaSituationType
	{
		public static GachaSituationType Convert(int num)
		{
			// [ガチャ状況タイプ]の定義は最大3。
			if (num >= 3)
			{
				Debug.LogFormat("<color=red>MinoType.ConvertGachaSituationType.Convert() " +
					"[ガチャ状況タイプ]の定義の変換に失敗しました。-> {0}</color>", num);
				return GachaSituationType.Normal;
			}

			// Codes 0 to 2 are cast unchanged to the enum.
			return (GachaSituationType)num;
		}
	}
}
