namespace Game
{
namespace Prefab
{
/// <summary>
/// <para>プレイヤー情報ウィンドウの汎用テキスト(_textWindow)の番号</para>
/// 0 to 3 are the titles and the follower count, read by number in WindowPlayerInfo.
/// </summary>
public static class WindowProgramText
{
	public enum Program_Text
	{
		ChallengeDungeonNoFloor = 4,	// 挑戦ダンジョン 未到達
		ChallengeDungeonFloor,			// 挑戦ダンジョン {0}階
	}
}

}
}
