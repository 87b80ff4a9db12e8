/*
 * Turns an integer code into a GachaType; any code of 3 or more is logged in red and returns
 * Standard.
 */
using Evlalin;

namespace MinoType
{
	/// <summary>
	/// [ガチャタイプ]の定義を列挙体に変換します。
	/// </summary>
	public class ConvertGachaType
	{
		public static GachaType Convert(int num)
		{
			// [ガチャタイプ]の定義は最大3。
			if (num >= 3)
			{
				Debug.LogFormat("<color=red>MinoType.ConvertGachaType.Convert() " +
					"[ガチャタイプ]の定義の変換に失敗しました。-> {0}</color>", num);
				return GachaType.Standard;
			}

			// Codes 0 to 2 are cast unchanged.
			return (GachaType)num;
		}
	}
}
