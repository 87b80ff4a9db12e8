/*
 * Twenty-two text keys; values follow position, not the digits in names, so Txt30042 is 18 and Max
 * is 22.
 */
namespace OrderTopScene
{
	public enum ProgramText
	{
		Txt30013,
		Txt30014,
		Txt30015,
		Txt30018,
		Txt30019,
		Txt30020,
		Txt30021,
		Txt30022,
		Txt30023,
		Txt30024,
		Txt30025,
		Txt30026,
		Txt30027,
		Txt30028,
		Txt30029,
		Txt30030,
		Txt30031,
		Txt30032,
		Txt30042,
		Txt30054,
		Txt30055,
		Txt30056,
		Max
	}
}
