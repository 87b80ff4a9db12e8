namespace MinoType
{
	/// <summary>
	/// Eleven tutorial kinds, First 0 through ChallengeDungeon 10, so Max is 11.
	/// </summary>
	public enum TutorialType
	{
		First,
		DungeonCombo,
		PartyFormAuto,
		RestaurantBasic,
		RestaurantEatShare,
		RestaurantAwakening,
		RankingBasic,
		MainFirstFinish,
		StageSelectProposalRestaurant,
		LearningAutoSkill,
		ChallengeDungeon,
		Max
	}
}
