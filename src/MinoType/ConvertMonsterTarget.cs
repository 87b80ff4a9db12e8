/*
 * Turns an integer code into a MonsterTarget; any code of 7 or more is logged in red and falls
 * back to VisibleAll.
 */
using Evlalin;

namespace MinoType
{
	/// <summary>
	/// [モンスター対象]の定義を列挙体に変換します。
	/// </summary>
	public class ConvertMonsterTarget
	{
		public static MonsterTarget Convert(int num)
		{
			// [モンスター対象]の定義は最大7。
			if (num >= 7)
			{
				Debug.LogFormat("<color=red>MinoType.ConvertMonsterTarget.Convert() " +
					"[モンスター対象]の定義の変換に失敗しました。-> {0}</color>", num);
				return MonsterTarget.VisibleAll;
			}

			// Codes 0 to 6 are cast unchanged.
			return (MonsterTarget)num;
		}
	}
}
