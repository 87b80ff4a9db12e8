namespace DungeonStageSelectScene
{
	/// <summary>
	/// 選択中のエリア
	/// </summary>
	public class DummyChoiceAreaID
	{
		public uint _uniqueID;
	}
}
