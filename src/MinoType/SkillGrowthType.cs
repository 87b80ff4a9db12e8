/*
 * Two growth kinds, so Max is 2; Low and S share Empower's value 0.
 */
namespace MinoType
{
	public enum SkillGrowthType
	{
		Empower,
		ShorteningCharge,
		Max,

		// 成長度の別名(表示上の区分)
		Low = Empower,
		S = Empower,
	}
}
