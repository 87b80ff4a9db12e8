/*
 * Suffix kinds, Piece 0 through Damage 8, so Max is 9.
 */
namespace MinoType
{
	public enum SuffixType
	{
		Piece,
		Floor,
		Meal,
		Point,
		Times,
		Gold,
		Monster,
		Sheet,
		Damage,
		Max
	}
}
