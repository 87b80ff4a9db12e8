/*
 * Turns an integer code into a TutorialType; any code of 11 or more is logged in red and returns
 * First.
 */
using Evlalin;

namespace MinoType
{
	/// <summary>
	/// [チュートリアル種類]の定義を列挙体に変換します。
	/// </summary>
	public class ConvertTutorialType
	{
		public static TutorialType Convert(int num)
		{
			// [チュートリアル種類]の定義は最大11。
			if (num >= 11)
			{
				Debug.LogFormat("<color=red>MinoType.ConvertTutorialType.Convert() " +
					"[チュートリアル種類]の定義の変換に失敗しました。-> {0}</color>", num);
				return TutorialType.First;
			}

			// Codes 0 to 10 are cast unchanged to the enum.
			return (TutorialType)num;
		}
	}
}
