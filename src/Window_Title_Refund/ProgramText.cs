/*
 * Keys one program text entry; Max, valued 1, counts it.
 */
namespace Window_Title_Refund
{
	public enum ProgramText
	{
		Txt01110	,
		Max
	}
}
