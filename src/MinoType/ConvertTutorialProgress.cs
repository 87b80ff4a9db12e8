/*
 * Turns an integer code into a TutorialProgress; any code of 17 or more is logged in red and falls
 * back to GameStart.
 */
using Evlalin;

namespace MinoType
{
	/// <summary>
	/// [チュートリアル進行度]の定義を列挙体に変換します。
	/// </summary>
	public class ConvertTutorialProgress
	{
		public static TutorialProgress Convert(int num)
		{
			// [チュートリアル進行度]の定義は最大17。
			if (num >= 17)
			{
				Debug.LogFormat("<color=red>MinoType.ConvertTutorialProgress.Convert() " +
					"[チュートリアル進行度]の定義の変換に失敗しました。-> {0}</color>", num);
				return TutorialProgress.GameStart;
			}

			// Codes 0 to 16 are cast unchanged to the enum.
			return (TutorialProgress)num;
		}
	}
}
