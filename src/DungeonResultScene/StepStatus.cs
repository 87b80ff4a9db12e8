/*
 * Defines the result scene's step values as plain enum members, numbered from 0 up to FadeOut at
 * 42, with no Max member.
 */
namespace DungeonResultScene
{
	/// <summary>
	/// 進行ステップ
	/// </summary>
	internal enum StepStatus
	{
		/// <summary>
		/// Each later member takes the previous value plus one, so inserting a member mid-list
		/// shifts every value after it, including any stored or compared as int.
		/// </summary>
		Setuping = 0,
		Network_Setup,
		Network_Escape,
		FadeIn,
		Clear_BaseIn,
		Clear_ClearIn,
		Clear_GoldIndent,
		Clear_MissionIn,
		Clear_SkipPoint1,
		Clear_MissionClear,
		Clear_ResardTitleIn,
		Clear_GemIn,
		Clear_GemIn_Escape,
		Clear_ButtonIn,
		Clear_SkipPoint2,
		Clear_Wait,
		Clear_Out,
		Acquisition_In,
		Acquisition_Wait,
		Acquisition_Out,
		SpesialWindow_CheckExist,
		SpesialWindow_Opening,
		Follor_ComfirmationWindow,
		Follor_ErrorWindow,
		Follor_RealFriendReceivedWindow,
		Follor_RealFriendRegisteredWindow,
		Follor_RealFriendRegistrationGemEndWindow,
		Follor_RealFriendRegistrationGemWindow,
		Follor_AfterWindow,
		GameOver_GameOverIn,
		GameOver_GoldIn,
		GameOver_ButtonIn,
		GameOver_SkipPoint,
		GameOver_AllIn,
		GameOver_Wait,
		GameOver_ResurrectionWindow,
		GameOver_Shop_Start,
		GameOver_Shop,
		GameOver_EscapeWindow,
		GameOver_Giveup,
		GameOver_BaseOut,
		GameOver_Out,
		FadeOut,
	}
}
