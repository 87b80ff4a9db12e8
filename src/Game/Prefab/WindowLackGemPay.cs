/*
 * Shows a gem-shortage notice with the needed and held amounts, and closes with Close or Move as
 * its result code. The Android back key counts as Close.
 */
using UnityEngine;
using Evlalin;


namespace Game.Prefab
{
	public class WindowLackGemPay : Window
	{
		public UILabel _labelNeedGem;
		public UILabel _labelHaveGem;
		
		
		public void SetParameter( int need, int have )
		{
			_labelNeedGem.text = need.ToString();
			_labelHaveGem.text = have.ToString();
		}
		
		
		//×ボタンコールバック
		public void OnClickCloseButton()
		{
			_manager.CloseWindow( (int)ReturnButtonIndex.Close );
		}
		

		protected override void OnAndroidBackKey()
		{
			OnClickCloseButton();
		}


		//移動ボタンコールバック
		public void OnClickMoveButton()
		{
			_manager.CloseWindow( (int)ReturnButtonIndex.Move );
		}
		
		
		/// <summary>
		/// These values are passed to CloseWindow as the window's result. Max equals the number of
		/// choices before it.
		/// </summary>
		public enum ReturnButtonIndex
		{
			Close,
			Move, 
			Max
		}
	}
}
