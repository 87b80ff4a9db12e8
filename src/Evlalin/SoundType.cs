/*
 * Declares an enum of four entries, BGM 0 through VOICE 3.
 */
namespace Evlalin
{
	public enum SoundType
	{
		BGM,
		SE,
		ME,
		VOICE,
		/// <summary>
		/// Max equals 4.
		/// </summary>
		Max
	}
}
