/*
 * Lists the one text key for the area-select error window, plus Max.
 */
namespace DungeonAreaSelectScene
{
	/// <summary>
	///  エリア選択タッチ時に「メニューを閉じる」以外のボタンが押されたときのエラーウインドウ(WindowSelectErrorToAreaGateScene)
	/// </summary>
	public enum ProgramText
	{
		//「メニューを閉じて、更に操作が必要な項目をタッチしています。」
		Txt10000,
	
		Max,
	}
}
