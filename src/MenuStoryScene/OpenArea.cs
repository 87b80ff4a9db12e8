/*
 * Plain pair of an area ID and whether its epilogue is open; the default is the invalid ID with no
 * epilogue.
 */
namespace MenuStoryScene
{
	// 開放エリア
	public class OpenArea
	{
		public uint _areaID;
		public bool _bOpenEpilogue;

		// コンストラクタ
		public OpenArea()
		{
			_areaID = Game.Defines.InvalidID;
			_bOpenEpilogue = false;
		}
		public OpenArea( uint areaID, bool bOpenEpilogue )
		{
			_areaID = areaID;
			_bOpenEpilogue = bOpenEpilogue;
		}
	}
}
