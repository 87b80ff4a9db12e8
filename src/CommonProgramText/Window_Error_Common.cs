/*
 * Declares an enum whose entries are valued 0 upward by position in the list, not by the digits in
 * their names.
 */
namespace CommonProgramText
{
	public enum Window_Error_Common
	{
		Txt01501,
		Txt01502,
		Txt42028,
		Txt42029,
		Txt42030,
		Txt42060,
		Txt42061,
		Txt42062,
		Txt42063,
		Txt07271,
		Txt07272,
		Txt07273,
		Txt07274,
		Txt07275,
		Txt07276,
		Txt07278,
		Txt07279,
		Txt07280,
		Txt07262,
		Txt07263,
		Txt07264,
		Txt07265,
		Txt07266,
		Txt07267,
		Txt13017,
		Txt13018,
		Txt16023,
		Txt16024,
		Txt25024,
		Txt25026,
		Txt30033,
		Txt30034,
		Txt30040,
		Txt30041,
		/// <summary>
		/// Max equals 34, the number of entries above it.
		/// </summary>
		Max
	}
}
