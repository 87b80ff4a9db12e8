/*
 * Emotion kinds, Normal 0 through Trouble 4, so Max is 5.
 */
namespace MinoType
{
	public enum SolcheEmotionType
	{
		Normal,
		Smile,
		Vaunt,
		Surprise,
		Trouble,
		Max
	}
}
