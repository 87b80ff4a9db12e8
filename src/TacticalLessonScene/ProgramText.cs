/*
 * Keys twenty-five program text entries whose values follow declaration order, not the name
 * suffixes, so Txt17024 is 4 and Max is 25.
 */
namespace TacticalLessonScene
{
	public enum ProgramText
	{
		Txt17001	,
		Txt17002	,
		Txt17003	,
		Txt17004	,
		Txt17024	,
		Txt17005	,
		Txt17006	,
		Txt17007	,
		Txt17008	,
		Txt17026	,
		Txt17009	,
		Txt17010	,
		Txt17011	,
		Txt17012	,
		Txt17013	,
		Txt17014	,
		Txt17029	,
		Txt17015	,
		Txt17031	,
		Txt17016	,
		Txt17017	,
		Txt17018	,
		Txt17019	,
		Txt17020	,
		Txt17021	,
		Max
	}
}
