/*
 * Asks the player to confirm a character change, showing the current gems and the balance after
 * the change price. It closes with Yes or No, and the back key means No.
 */
using Evlalin;
using Game.Utility;


namespace Game.Prefab
{

	/// <summary>
	/// ソルシェチェンジ確認.
	/// </summary>
	public class WindowMenuSolcheChangeConfirmation : Window
	{
		public enum Result
		{
			Yes,
			
			No
		}
		
		
		
		public UILabel _labelHave;
		public UILabel _labelAfter;
		
		protected override void Start()
		{
			base.Start();
			
			int have = PlayData.MenuData.userPropertyInfo.GetGem();
			// This is a plain subtraction, so the shown balance is negative when gems are below
			// the price.
			int after = have - Defines.SolcheChangePrice;
			
			_labelHave.text = have.ToString();
			_labelAfter.text = after.ToString();
		}
		
		public void ButtonReactionYes()
		{
			_manager.CloseWindow( (int)Result.Yes );
		}
		
		public void ButtonReactionNo()
		{
			_manager.CloseWindow( (int)Result.No );
		}
		
		protected override void OnAndroidBackKey()
		{
			ButtonReactionNo();
		}
	}
	
}
