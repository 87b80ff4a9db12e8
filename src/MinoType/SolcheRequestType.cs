/*
 * Three request kinds, so Max is 3; Normal shares Beginner's value 0.
 */
namespace MinoType
{
	public enum SolcheRequestType
	{
		Beginner,
		Daily,
		Event,
		Max,

		Normal = Beginner,	// 通常の依頼
	}
}
