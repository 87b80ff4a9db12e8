/*
 * Turns an integer code into a PresentBoxCategory; any code of 7 or more is logged in red and
 * falls back to Administration.
 */
using Evlalin;

namespace MinoType
{
	/// <summary>
	/// [プレゼントボックスのカテゴリ]の定義を列挙体に変換します。
	/// </summary>
	public class ConvertPresentBoxCategory
	{
		public static PresentBoxCategory Convert(int num)
		{
			// [プレゼントボックスのカテゴリ]の定義は最大7。
			if (num >= 7)
			{
				Debug.LogFormat("<color=red>MinoType.ConvertPresentBoxCategory.Convert() " +
					"[プレゼントボックスのカテゴリ]の定義の変換に失敗しました。-> {0}</color>", num);
				return PresentBoxCategory.Administration;
			}

			// Codes 0 to 6 are cast unchanged to the enum.
			return (PresentBoxCategory)num;
		}
	}
}
