/*
 * Ordered tutorial steps from GameStart 0 to PlayGatha 16, with Max at 17; the names after Max are
 * aliases that reuse earlier step values.
 */
namespace MinoType
{
	public enum TutorialProgress
	{
		GameStart,
		Agreement,
		AgeRegistaration,
		NameRegistaration,
		RestoreSaveData,
		TitleStart,
		SolcheSelect,
		GetArea,
		GetDungeon,
		GetParty,
		GetHelper,
		SendDungeonStartData,
		GetDungeonStartData,
		DungeonFloar2Start,
		SendDungeonResult,
		GetGathaList,
		PlayGatha,
		Max,

		// 同じ進行度の別名(各シーンが進行度を進めるときに使う名前)
		SetupAssetBundle	= AgeRegistaration,		// 引き継ぎ後、アセット準備から
		FirstMenu			= SolcheSelect,			// 初めてメニューに来た
		SelectSoloArea		= GetArea,				// エリアを選んだ
		GoalArea			= GetDungeon,			// ダンジョンを選んだ
		NotReadyTimer		= GetDungeonStartData,	// ダンジョン開始後
		ReadDungeon1_2		= DungeonFloar2Start,	// 2階に進んだ
		GotoGacha			= SendDungeonResult,	// ダンジョンクリア、ガチャへ
		GUILD_GACHA			= GetGathaList,			// ガチャを案内した
		GetGatchaCharaTime	= PlayGatha,			// ガチャでキャラを得た
	}
}
