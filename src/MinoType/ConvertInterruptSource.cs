/*
 * Turns an integer code into an InterruptSource; any code of 14 or more, such as 20, is logged in
 * red and returns None.
 */
using Evlalin;

namespace MinoType
{
	/// <summary>
	/// [誘因発動の発動ソース]の定義を列挙体に変換します。
	/// </summary>
	public class ConvertInterruptSource
	{
		public static InterruptSource Convert(int num)
		{
			// [誘因発動の発動ソース]の定義は最大14。
			if (num >= 14)
			{
				Debug.LogFormat("<color=red>MinoType.ConvertInterruptSource.Convert() " +
					"[誘因発動の発動ソース]の定義の変換に失敗しました。-> {0}</color>", num);
				return InterruptSource.None;
			}

			// Codes 0 to 13 are cast unchanged.
			return (InterruptSource)num;
		}
	}
}
