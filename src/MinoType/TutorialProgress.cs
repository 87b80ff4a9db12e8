namespace MinoType
{
	/// <summary>
	/// Values follow declaration order, so inserting a step renumbers every later one; Max = 17.
	/// </summary>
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
		Max
	}
}
