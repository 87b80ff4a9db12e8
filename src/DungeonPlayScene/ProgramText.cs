/*
 * Declares an enum of eighteen entries valued by listed order, so Txt15036 is 4.
 */
namespace DungeonPlayScene
{
	public enum ProgramText
	{
		Txt15083,
		Txt15084,
		Txt15090,
		Txt15091,
		Txt15036,
		Txt15087,
		Txt15088,
		Txt15047,
		Txt15069,
		Txt15073,
		Txt15074,
		Txt15053,
		Txt15089,
		Txt15067,
		Txt15080,
		Txt15081,
		Txt15082,
		Txt66400,
		/// <summary>
		/// Max equals 18.
		/// </summary>
		Max
	}
}
