/*
 * Keys seventeen program text entries, valued 0 to 16; Max is 17.
 */
namespace RecordScene
{
	public enum ProgramText
	{
		Txt41103	,
		Txt41105	,
		Txt41106	,
		Txt41107	,
		Txt41108	,
		Txt41109	,
		Txt41110	,
		Txt41111	,
		Txt41112	,
		Txt41113	,
		Txt41114	,
		Txt41115	,
		Txt41116	,
		Txt41117	,
		Txt41118	,
		Txt41119	,
		Txt41120	,
		Max
	}
}
