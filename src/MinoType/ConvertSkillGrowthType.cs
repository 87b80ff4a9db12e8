/*
 * Turns an integer code into a SkillGrowthType; any code of 2 or more is logged in red and falls
 * back to Empower.
 */
using Evlalin;

namespace MinoType
{
	/// <summary>
	/// [スキルの成長タイプ]の定義を列挙体に変換します。
	/// </summary>
	public class ConvertSkillGrowthType
	{
		public static SkillGrowthType Convert(int num)
		{
			// [スキルの成長タイプ]の定義は最大2。
			if (num >= 2)
			{
				Debug.LogFormat("<color=red>MinoType.ConvertSkillGrowthType.Convert() " +
					"[スキルの成長タイプ]の定義の変換に失敗しました。-> {0}</color>", num);
				return SkillGrowthType.Empower;
			}

			// Only codes 0 and 1 reach this cast.
			return (SkillGrowthType)num;
		}
	}
}
