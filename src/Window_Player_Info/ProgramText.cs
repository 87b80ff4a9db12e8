/*
 * Seven keys by position, not name digits: Txt73001 is 2; Max 7.
 */
namespace Window_Player_Info
{
	public enum ProgramText
	{
		Txt73000,
		Txt73026,
		Txt73001,
		Txt73028,
		Txt73015,
		Txt73019,
		Txt73025,
		Max
	}
}
