/*
 * Plain public fields with no logic; the _missionClearFlag array stays null until assigned.
 */
namespace DungeonStageSelectScene
{
	/// <summary>
	/// リストに表示するダンジョン1件分のデータ(サーバーのダンジョン一覧から作る)
	/// </summary>
	public class DummyDungeonData
	{
		public uint		_dungeonID;
		public string	_testDungeonName;
		public uint		_floorNum;
		public bool		_newFlag;
		public bool		_clearFlag;
		public bool[]	_missionClearFlag;
	}
}
