namespace DungeonPlayScene
{
	/// <summary>
	/// FloorObjectを管理するクラスのインターフェイス
	/// </summary>
	public interface IFloorObjectManager
	{
		/// <summary>
		/// 指定場所のFloorObjectを取得する
		/// </summary>
		/// <param name="col">列</param>
		/// <param name="row">行</param>
		/// <returns>指定位置のFloorObject</returns>
		FloorObject GetFloorObject(int col, int row);
	}
}
