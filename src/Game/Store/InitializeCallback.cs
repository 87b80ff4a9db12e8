namespace Game.Store
{
	/// <summary>
	/// 初期化処理コールバック型
	/// </summary>
	/// <param name="bSuccess">処理に成功したか</param>
	public delegate void InitializeCallback(bool bSuccess);
}
