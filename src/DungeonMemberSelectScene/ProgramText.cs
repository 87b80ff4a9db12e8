/*
 * Declares an enum of ten entries valued 0 to 9 by listed order.
 */
namespace DungeonMemberSelectScene
{
	public enum ProgramText
	{
		Txt13011_dng99999,
		Txt13011_dng99998,
		Txt13100_ara60001,
		Txt13100_ara60002,
		Txt13100_ara60003,
		Txt13100_ara60004,
		Txt13100_ara60005,
		Txt13100_ara60006,
		Txt13100_ara60007,
		Txt63212,
		/// <summary>
		/// Max equals 10.
		/// </summary>
		Max
	}
}
