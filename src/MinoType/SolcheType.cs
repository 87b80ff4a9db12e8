/*
 * Kinds Meat 0, Fish 1 and Vegeta 2, so Max is 3.
 */
namespace MinoType
{
	public enum SolcheType
	{
		Meat,
		Fish,
		Vegeta,
		Max
	}
}
