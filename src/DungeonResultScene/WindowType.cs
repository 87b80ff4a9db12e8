/*
 * Names result-scene window kinds, numbered from 0, with the balloon kinds at the end.
 */
namespace DungeonResultScene
{
	/// <summary>
	/// ウインドウの種類
	/// </summary>
	internal enum WindowType
	{
		Follow = 0,
		FollowError,
		Escape,
		Resurrection,
		Resurrection_None,
		GiveUp,
		FirstClearReward,
		EventResult,
		EventReward,
		Shop,
		RealFriendReceived,
		RealFriendRegistered,
		RealFriendRegistrationGemEnd,
		RealFriendRegistrationGem,
		FirstMasterClearReward,
		AgainConfirmation,
		CookConfirmation,
		EventResultOverwrite,
		Balloon_Start,
		/// <summary>
		/// Shares value 18 with Balloon_Start, which marks the first balloon kind.
		/// </summary>
		IngredientBalloon = Balloon_Start,
		CookingBalloon,
		EquipmentBalloon,
	}
}
