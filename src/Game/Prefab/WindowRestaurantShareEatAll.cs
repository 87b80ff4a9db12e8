/*
 * Shows a confirmation dialog where the player picks which of four food kinds (meat, fish,
 * vegetable, balance) to eat from shared food, with a preview of gold before and after. SetInfo
 * must be called first. It stores the scene root, restores the four toggle states from the saved
 * restaurant info, then computes the preview and the Yes-button state. Each later toggle change
 * runs the same preview and button checks again through ChangeToggleCheckBox. Closing with either
 * button writes the current toggle states back to the saved restaurant info.
 */
using UnityEngine;

namespace Game.Prefab
{
	public class WindowRestaurantShareEatAll : Evlalin.Window
	{
		/// <summary>
		/// Result codes passed to CloseWindow: Yes is 0 and No is 1.
		/// </summary>
		public enum ButtonIndex
		{
			Yes,
			No,
		}

		[SerializeField]	private Evlalin.ProgramText	_programText = null;

		[SerializeField]	private UILabel			_labelMainText = null;

		[SerializeField]	private UILabel			_labelGoldBefore = null;
		[SerializeField]	private UILabel			_labelGoldAfter = null;

		[SerializeField]	private UIButton		_buttonYes = null;
		[SerializeField]	private BoxCollider		_colliderButtonYes = null;

		[SerializeField]	private UIToggle		_toggleIsEatMeat = null;
		[SerializeField]	private UIToggle		_toggleIsEatFish = null;
		[SerializeField]	private UIToggle		_toggleIsEatVegeta = null;
		[SerializeField]	private UIToggle		_toggleIsEatBalance = null;

		[SerializeField]	private TweenScale		_tweenScaleIsEatMeat;
		[SerializeField]	private TweenScale		_tweenScaleIsEatFish;
		[SerializeField]	private TweenScale		_tweenScaleIsEatVegeta;
		[SerializeField]	private TweenScale		_tweenScaleIsEatBalance;

		private RestaurantShareScene.Root			_root;
		/// <summary>
		/// Count returned by the scene root for the current toggle selection; zero keeps the Yes
		/// button disabled even when a toggle is on.
		/// </summary>
		private int									_availEatNum = 0;

		/// <summary>
		/// Toggle callback. Changes that arrive while the window is not open are ignored, with no
		/// sound and no recomputation. Turning a toggle off plays the cancel sound and turning one
		/// on plays the select sound. The preview is refreshed before the button check because the
		/// check reads the _availEatNum that UpdateText sets.
		/// </summary>
		public void ChangeToggleCheckBox( UIToggle toggle , bool value )
		{
			if ( _manager.IsOpenWindow() == false ){ return; }

			if ( value == false ) { Evlalin.SoundManager.PlaySE("SE_UICOMMON_CANCEL_01"); }
			else{ Evlalin.SoundManager.PlaySE("SE_UICOMMON_SELECT_01"); }

			UpdateText();
			IsAvailButtonYes();
		}

		/// <summary>
		/// Yes is enabled only when at least one toggle is on and the last computed count is
		/// nonzero. The collider follows the button state, so a disabled button cannot receive
		/// clicks.
		/// </summary>
		public void IsAvailButtonYes()
		{
			if ( _toggleIsEatMeat.value == false &&
				 _toggleIsEatFish.value == false &&
				 _toggleIsEatVegeta.value == false &&
				 _toggleIsEatBalance.value == false )
			{
				_buttonYes.SetState( UIButtonColor.State.Disabled , true );
				_colliderButtonYes.enabled = false;
			}
			else if ( _availEatNum == 0 )
			{
				_buttonYes.SetState( UIButtonColor.State.Disabled , true );
				_colliderButtonYes.enabled = false;
			}
			else
			{
				_buttonYes.SetState( UIButtonColor.State.Normal , true );
				_colliderButtonYes.enabled = true;
			}
		}

		private void UpdateSettingForPlayData()
		{
			// Reads the stored info, overwrites only the four share-food flags, and stores it
			// back, leaving the other fields as they were read.
			PlayData.MenuData.RestaurantInfo storageRestaurantInfo = PlayData.MenuData.GetRestaurantInfo();
			storageRestaurantInfo.IsEatShareFoodMeat = _toggleIsEatMeat.value;
			storageRestaurantInfo.IsEatShareFoodFish = _toggleIsEatFish.value;
			storageRestaurantInfo.IsEatShareFoodVegetable = _toggleIsEatVegeta.value;
			storageRestaurantInfo.IsEatShareFoodBalance = _toggleIsEatBalance.value;
			PlayData.MenuData.SetRestaurantInfo( storageRestaurantInfo );
		}

		/// <summary>
		/// The scene root reports how many items the selection allows, and through nDstGold it
		/// gives the figure shown as "after". The main text receives the difference: with 1000 gold
		/// held and nDstGold 700, the format argument is 300 and the labels read 1000 and 700.
		/// _root is dereferenced here, so SetInfo must have run first.
		/// </summary>
		public void UpdateText()
		{
			int nSrcGold = PlayData.MenuData.userPropertyInfo.GetGold();
			int nDstGold = 0;

			_availEatNum = _root.CheckAvailEatShareFood( out nDstGold ,
														 _toggleIsEatMeat.value ,
														 _toggleIsEatFish.value ,
														 _toggleIsEatVegeta.value ,
														 _toggleIsEatBalance.value );
			int nGold = nSrcGold - nDstGold;
			string strMainLabel = _programText.GetText( 0 );
			_labelMainText.text = string.Format( strMainLabel , nGold );
			_labelGoldBefore.text = nSrcGold.ToString();
			_labelGoldAfter.text = nDstGold.ToString();
		}

		public void SetInfo( RestaurantShareScene.Root root )
		{
			_root = root;

			PlayData.MenuData.RestaurantInfo storageRestaurantInfo = PlayData.MenuData.GetRestaurantInfo();

			_toggleIsEatMeat.value = storageRestaurantInfo.IsEatShareFoodMeat;
			_toggleIsEatFish.value = storageRestaurantInfo.IsEatShareFoodFish;
			_toggleIsEatVegeta.value = storageRestaurantInfo.IsEatShareFoodVegetable;
			_toggleIsEatBalance.value = storageRestaurantInfo.IsEatShareFoodBalance;

			// ToggleButtonで初期設定値がONの場合、初期起動アニメーションとBackアニメーションが逆になっている為、チェック
			if( _toggleIsEatMeat.value )
			{
				Vector3 toScale = _tweenScaleIsEatMeat.to;
				_tweenScaleIsEatMeat.to = _tweenScaleIsEatMeat.from;
				_tweenScaleIsEatMeat.from = toScale;
			}
			if( _toggleIsEatFish.value )
			{
				Vector3 toScale = _tweenScaleIsEatFish.to;
				_tweenScaleIsEatFish.to = _tweenScaleIsEatFish.from;
				_tweenScaleIsEatFish.from = toScale;
			}
			if( _toggleIsEatVegeta.value )
			{
				Vector3 toScale = _tweenScaleIsEatVegeta.to;
				_tweenScaleIsEatVegeta.to = _tweenScaleIsEatVegeta.from;
				_tweenScaleIsEatVegeta.from = toScale;
			}
			if( _toggleIsEatBalance.value )
			{
				Vector3 toScale = _tweenScaleIsEatBalance.to;
				_tweenScaleIsEatBalance.to = _tweenScaleIsEatBalance.from;
				_tweenScaleIsEatBalance.from = toScale;
			}

			// The preview is computed before the button check because IsAvailButtonYes depends on
			// the count that UpdateText stores.
			UpdateText();
			IsAvailButtonYes();
		}

		public void PushButtonDecide()
		{
			// Both buttons save the toggle states, so a selection that was changed and then
			// cancelled is still restored the next time the dialog opens.
			_manager.CloseWindow( ( int )ButtonIndex.Yes );
			UpdateSettingForPlayData();
		}

		public void PushButtonCancel()
		{
			_manager.CloseWindow( ( int )ButtonIndex.No );
			UpdateSettingForPlayData();
		}

		protected override void Start(){ base.Start(); }
		protected override void Update(){ base.Update(); }
	}
}
