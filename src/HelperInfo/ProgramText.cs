/*
 * Keys one program text entry; Max, valued 1, counts it.
 */
namespace HelperInfo
{
	public enum ProgramText
	{
		Txt68012	,
		Max
	}
}
