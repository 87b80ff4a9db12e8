/*
 * Confirmation dialog for automatic cooking. SetInfo loads the five toggles from the caller's
 * values, reverses the scale tween of each option that starts on, and may disable the Yes button.
 * The toggle handlers play a sound, keep the make-one and make-all pair opposite, and re-enable or
 * disable Yes as the high-quality ingredient toggle changes. Any button press passes the four
 * toggle states to _callback and then closes the window with the matching ButtonKind index.
 */
using UnityEngine;
using Evlalin;
using System;
using Network;

namespace Game.Prefab
{
	public class WindowCookAutoConfirmation  : Evlalin.Window
	{
		/// <summary>
		/// Called by OnClickButton for every button, including No and Close, so the caller gets the
		/// toggle states however the window was dismissed.
		/// </summary>
		[System.NonSerialized]
		public CallbackBeforeCloseWindow _callback;

		/// <summary>
		/// Cast to int and passed to CloseWindow as the close type.
		/// </summary>
		public enum ButtonKind
		{
			Yes,
			No,	//  いいえ
			Close,		// 閉じる
			Max,
		}

		[SerializeField] private UIToggle	_toggleUseIngredientHQ;		// 材料高品質

		[SerializeField] private UIToggle	_toggleUseCookware;			// 調理器具

		[SerializeField] private UIToggle	_toggleUseSpice;

		[SerializeField] private UIToggle	_toggleCreateSingle;		// １つだけ作る

		[SerializeField] private UIToggle	_toggleCreateAll;			// 可能な限り作る

		[SerializeField] private TweenScale _tweenScaleIngredientHQ;

		[SerializeField] private TweenScale _tweenScaleCookware;

		[SerializeField] private TweenScale _tweenScaleSpice;

		[SerializeField] private UIButton _buttonYes;
		[SerializeField] private BoxCollider _colliderButtonYes;
		/// <summary>
		/// When false, the Yes button is usable only while the high-quality ingredient toggle is
		/// on.
		/// </summary>
		[NonSerialized] private bool _isCreateOnlyNormalIngredient = true;

        public WindowCookAutoConfirmation() {
        }

		public void SetInfo(uint foodID, bool useIngredientHQ, bool useCookware, bool useSpice, bool createSingle)
		{
			// Computed first because the high-quality branch below depends on it.
			_isCreateOnlyNormalIngredient = Game.Utility.RestaurantCalculate.GetCookingMaxNum(foodID, false) > 0;

			_toggleUseIngredientHQ.value = useIngredientHQ;
			_toggleUseCookware.value = useCookware;
			_toggleUseSpice.value = useSpice;
			_toggleCreateSingle.value = createSingle;
			// The two create toggles are always set to opposite values, so exactly one of them
			// starts on.
			_toggleCreateAll.value = !createSingle;

			// Swapping from and to reverses the tween's direction for an option that starts on; a
			// second SetInfo call would swap it back.
			if (useIngredientHQ) {
				var vScale = _tweenScaleIngredientHQ.to;
				_tweenScaleIngredientHQ.to = _tweenScaleIngredientHQ.from;
				_tweenScaleIngredientHQ.from = vScale;
			} else if (!_isCreateOnlyNormalIngredient) {
				_buttonYes.state = UIButtonColor.State.Disabled;
				_colliderButtonYes.enabled = false;
			}
			if (useCookware) {
				var vScale = _tweenScaleCookware.to;
				_tweenScaleCookware.to = _tweenScaleCookware.from;
				_tweenScaleCookware.from = vScale;
			}
			if (useSpice) {
				var vScale = _tweenScaleSpice.to;
				_tweenScaleSpice.to = _tweenScaleSpice.from;
				_tweenScaleSpice.from = vScale;
			}
		}

		/// <summary>
		/// Returns early while the manager reports the window as not open, so value changes then
		/// play no sound and leave the Yes button as it is. Of the option toggles, only the
		/// high-quality ingredient toggle changes the Yes button, and only when
		/// _isCreateOnlyNormalIngredient is false.
		/// </summary>
		public void ChangeToggleCheckBox(UIToggle toggle, bool value)
		{
			if(!_manager.IsOpenWindow()) {
				return;
			}
			if( value == false ) {
				//OFF
				SoundManager.PlaySE( "SE_UICOMMON_CANCEL_01", 0.0f, -1 );

				// 材料高品質
				if (_toggleUseIngredientHQ == toggle && !_isCreateOnlyNormalIngredient) {
					_buttonYes.state = UIButtonColor.State.Disabled;
					_colliderButtonYes.enabled = false;
				}
			} else {
				//ON
				SoundManager.PlaySE( "SE_UICOMMON_SELECT_01", 0.0f, -1 );

				// 材料高品質
				if (_toggleUseIngredientHQ == toggle && !_isCreateOnlyNormalIngredient) {
					_buttonYes.state = UIButtonColor.State.Normal;
					_colliderButtonYes.enabled = true;
				}
			}
		}

		/// <summary>
		/// The sound plays for any toggle passed in, but the pair is updated only when it is the
		/// make-one toggle, which forces make-all to the opposite value.
		/// </summary>
		public void ChangeToggleCreateSingle(UIToggle toggle, bool value)
		{
			if(!_manager.IsOpenWindow()) {
				return;
			}

			SoundManager.PlaySE( "SE_UICOMMON_SELECT_01", 0.0f, -1 );

			if (_toggleCreateSingle == toggle) {
				_toggleCreateSingle.value = value;
				_toggleCreateAll.value = !value;
			}

		}

		/// <summary>
		/// Mirror of ChangeToggleCreateSingle: turning make-all on turns make-one off, and the
		/// reverse.
		/// </summary>
		public void ChangeToggleCreateAll(UIToggle toggle, bool value)
		{
			if(!_manager.IsOpenWindow()) {
				return;
			}

			SoundManager.PlaySE( "SE_UICOMMON_SELECT_01", 0.0f, -1 );

			if (_toggleCreateAll == toggle) {
				_toggleCreateSingle.value = !value;
				_toggleCreateAll.value = value;
			}

		}

		public void OnClickButton(string buttonName)
		{
			// An unrecognised button name leaves -1 as the close type, but the callback still
			// runs.
			int closeType = -1;
			switch (buttonName) {
			case "Btn_Yes":
                closeType = (int)WindowCookAutoConfirmation.ButtonKind.Yes;
				break;
			
			case "Btn_No":
                closeType = (int)WindowCookAutoConfirmation.ButtonKind.No;
				break;
			case "Sprite_Btn_Back":
                closeType = (int)WindowCookAutoConfirmation.ButtonKind.Close;
				break;
			}
			if (_callback != null) {
				_callback(
					_toggleUseIngredientHQ.value,
					_toggleUseCookware.value,
					_toggleUseSpice.value,
					_toggleCreateSingle.value
				);
			}
			_manager.CloseWindow(closeType);
		}
		
		protected override void OnAndroidBackKey()
		{
			// The Android back key acts as the close button, so the callback still receives the
			// toggle states.
			OnClickButton( "Sprite_Btn_Back" );
		}

		/// <summary>
		/// The parameters come in the same order in which OnClickButton reads the toggles.
		/// </summary>
		public delegate void CallbackBeforeCloseWindow(
			bool useIngredientHQ, bool useCookware, bool useSpice, bool createSingle
		);
	}
}
