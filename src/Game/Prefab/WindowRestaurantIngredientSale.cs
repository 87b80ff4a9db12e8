/*
 * Lets the player choose how many units of one owned ingredient to sell, then hands off to a
 * confirmation child window. SetParameter clones the given icon into the placeholder's spot, reads
 * the unit price and owned count, and fills the labels. The slider and the plus/minus buttons keep
 * _buyCount between 1 and _buyCountMax, and the gold label always shows price times count.
 * OnClickButtonSale passes the chosen count and the caller's result callback on to the
 * confirmation window. WindowCloseReactionFunction closes this window when that child closes with
 * a nonzero index. Initialize must run before the sale button is used, since it binds the child
 * window manager.
 */
using UnityEngine;
using Evlalin;
using Debug = Evlalin.Debug;

namespace Game.Prefab
{
	public class WindowRestaurantIngredientSale : Window
	{
		//--------------------------------------------------------------------------------------
		// [ SerializeField ]
		//--------------------------------------------------------------------------------------
		[SerializeField]	private WindowManager	_windowManager = null; // 子ウインドウの管理（prefab）

		/// <summary>
		/// Placeholder whose parent, position, scale, layer and depth the cloned icon copies; the
		/// placeholder is hidden once the clone is in place.
		/// </summary>
		[SerializeField]	private GameObject		_iconPosition = null;	// アイコンを生成する場所（prefab）

		[SerializeField]	private UISlider		_slider = null;

		[SerializeField]	private BoxCollider		_sliderCollider = null;

		[SerializeField]	private UILabel			_labelName = null;
		[SerializeField]	private UILabel			_labelQualityTitle = null;
		[SerializeField]	private UILabel			_labelQuality = null;
		[SerializeField]	private UILabel			_labelInfo = null;
		[SerializeField]	private UILabel			_labelSaleNum = null;
		[SerializeField]	private UILabel			_labelSaleMax = null;
		[SerializeField]	private UILabel			_labelGetGold = null;

		[SerializeField]	private ProgramText		_programText = null;

		//--------------------------------------------------------------------------------------
		// [ private 変数 ]
		//--------------------------------------------------------------------------------------
		private enum WindowType
		{
			Confirmation,
			Max
		}

		private int			_buyCount = 1;
		private int			_buyCountMax = 1;
		private int			_price;
		private float		_stepSpan;

		/// <summary>
		/// Slider currently being handled inside OnChangeSliderValue; writing its value re-enters
		/// that handler, and the match against this field makes the nested call return at once.
		/// </summary>
		private UIProgressBar	_currentSlider = null;
		/// <summary>
		/// Raised only around the value writes in the plus and minus handlers, so
		/// OnChangeSliderValue keeps the count they already set instead of deriving it from the
		/// slider position.
		/// </summary>
		private bool			_forceCountToValue = false;


		private IconBase.ParameterForBalloon					_iconParameter;

		private GameObject										_iconGameObject;

		private ProgramText										_sceneProgramText;

		private WindowRestaurantIngredientSaleConfirmation.SetResultCallback _setResultCallback;


		//--------------------------------------------------------------------------------------
		// [ MonoBehaviour ]
		//--------------------------------------------------------------------------------------
		protected override void Awake(  )
		{
			Debug.Assert( _windowManager != null );
			Debug.Assert( _iconPosition != null );
			Debug.Assert( _slider != null );
			Debug.Assert( _sliderCollider != null );
			Debug.Assert( _labelName != null );
			Debug.Assert( _labelQualityTitle != null );
			Debug.Assert( _labelQuality != null );
			Debug.Assert( _labelInfo != null );
			Debug.Assert( _labelSaleNum != null );
			Debug.Assert( _labelSaleMax != null );
			Debug.Assert( _labelGetGold != null );
			Debug.Assert( _programText != null );

			base.Awake();
		}

		//--------------------------------------------------------------------------------------
		// [ Public function ]
		//--------------------------------------------------------------------------------------
		// ウインドウを初期化（大本のシーンから呼ばれます）
		public void Initialize(  )
		{
			// Binds the child window manager so that ShowWindow in OnClickButtonSale can open the
			// confirmation window.
			InitializePileUpManager( _windowManager );
		}

		// 外部から値を設定する（大本のシーン、ウインドウから呼ばれます）
		public void SetParameter( IconBase.ParameterForBalloon param, GameObject icon, ProgramText sceneProgramText, WindowRestaurantIngredientSaleConfirmation.SetResultCallback callback )
		{
			_iconParameter = param;
			_iconGameObject = icon;
			_sceneProgramText = sceneProgramText;
			_setResultCallback = callback;

			// The displayed icon is a fresh copy of the prefab passed in; its collider is turned
			// off below so it takes no taps.
			GameObject iconObject = (GameObject)Instantiate( _iconGameObject );
			IconIngredient iconIngredient = iconObject.GetComponent< IconIngredient >();

			// The options for the displayed icon keep only the special, obtained and new flags
			// from the source options.
			int[] options = IconIngredient.Options.Generate(
													0,
												  	IconIngredient.Options.IsSpecial( _iconParameter._options ),
													IconIngredient.Options.IsObtain( _iconParameter._options ),
												   	IconIngredient.Options.IsNew( _iconParameter._options ),
													false, null );

			// アイコン表示
			iconObject.transform.SetParent( _iconPosition.transform.parent, false );
			iconObject.transform.localPosition = _iconPosition.transform.localPosition;
			iconObject.transform.localScale = _iconPosition.transform.localScale;
			Evlalin.Utility.SetLayerChildrenAll( iconObject, _iconPosition.layer );
			iconObject.GetComponent< UIWidget >().depth = _iconPosition.GetComponent< UIWidget >().depth;
			iconObject.GetComponent< BoxCollider >().enabled = false;

			iconIngredient.SetParamater( _iconParameter._tableID, options );

			// アイコンポジションは非表示
			_iconPosition.SetActive( false );

			_price = Table.IngredientTable.GetBuyPrice( _iconParameter._tableID );

			// The owned count from the icon options is the most that can be sold, and the sale
			// count starts at 1.
			_buyCountMax = IconIngredient.Options.GetNum( _iconParameter._options );
			_buyCount = 1;

			// Each unit of count is one step of the 0-to-1 slider: with 4 owned the step is 0.25,
			// and a count of 1 puts the slider at 0.25. Snapping to whole counts is done in
			// OnChangeSliderValue.
			_stepSpan = 1.0f / _buyCountMax;
			_slider.numberOfSteps = 0;
			_slider.value = _stepSpan * _buyCount;

			if( _buyCountMax == 1 )
			{
				// With only one unit to sell there is nothing to choose, so the slider stops
				// taking input.
				_sliderCollider.enabled = false;
			}

			// プログラム内テキストを設定
			uint n = IconIngredient.Options.IsSpecial( _iconParameter._options ) ? 1u : 0u;

			_labelName.text = Table.IngredientTable.GetName( _iconParameter._tableID );
			_labelQualityTitle.text = _sceneProgramText.GetText( 0, false, string.Empty );
			// The quality label uses this component's text 1 for special ingredients and text 0
			// otherwise.
			_labelQuality.text = _programText.GetText( n );
			_labelInfo.text = Table.IngredientTable.GetText( _iconParameter._tableID );

			_labelSaleMax.text = "" + _buyCountMax;
			_labelSaleNum.text = "" + _buyCount;

			_labelGetGold.text = string.Format( "{0}", _price * _buyCount );
		}

		//--------------------------------------------------------------------------------------
		// [ public function ]
		//--------------------------------------------------------------------------------------
		public void OnClickButtonClose(  )
		{
			_manager.CloseWindow( 0 );
		}

		public void OnClickButtonSale(  )
		{
			// Opens the confirmation child through this window's own manager; the count chosen
			// here and the caller's callback travel on unchanged.
			WindowRestaurantIngredientSaleConfirmation window = (WindowRestaurantIngredientSaleConfirmation)_windowManager.ShowWindow( (int)WindowType.Confirmation );
			window.Initialize(  );
			window.SetParameter( _iconParameter, _buyCount, _sceneProgramText, _setResultCallback );
		}

		// 売却数インクリメント
		public void OnClickButtonPlus(  )
		{
			// Plus stops at the owned count.
			if( _buyCount == _buyCountMax ) return;

			++_buyCount;

			// The flag is raised only for this write, so the slider handler run by the value
			// change keeps the new count; clearing UIProgressBar.current afterwards leaves no
			// slider marked as current.
			_forceCountToValue = true;

			_slider.value = _stepSpan * _buyCount;

			_forceCountToValue = false;

			UIProgressBar.current = null;
		}

		// 売却数デクリメント
		public void OnClickButtonMinus(  )
		{
			// Minus stops at 1, so the count never drops below one.
			if( _buyCount == 1 ) return;

			--_buyCount;

			_forceCountToValue = true;

			_slider.value = _stepSpan * _buyCount;

			_forceCountToValue = false;

			UIProgressBar.current = null;
		}

		public void OnChangeSliderValue(  )
		{
			// Returns when no slider is raising the event, and when the call is nested inside this
			// handler's own write to the slider value.
			if( UIProgressBar.current == null ) { return; }
			if( UIProgressBar.current == _currentSlider ) { return; }

			int currentCount = _buyCount;

			_currentSlider = UIProgressBar.current;
			if( !_forceCountToValue )
			{
				// Rounds the slider position to the nearest count: with 4 owned (step 0.25), a
				// value of 0.6 gives 2.4 + 0.5 = 2.9, which is truncated to 2.
				_buyCount = (int)( (_currentSlider.value / _stepSpan) + 0.5f );
			}

			// 1~maxの制限をかける
			_buyCount = Mathf.Max( _buyCount, 1 );
			// The clamp also covers the forced path, so the count always stays between 1 and the
			// owned count.
			_buyCount = Mathf.Min( _buyCount, _buyCountMax );

			// スライダーの値に反映（Maxピッタリになることは無いので強制的に合わせます）
			if( _buyCount == _buyCountMax ) { _currentSlider.value = 1.0f; }
			else 							{ _currentSlider.value = _stepSpan * _buyCount; }

			// ウインドウに表示している購入数と代金を更新する
			_labelSaleNum.text = "" + _buyCount;
			// The gold shown is the unit price times the count; for example, 3 units at 50 shows
			// 150.
			_labelGetGold.text = string.Format( "{0}", _price * _buyCount );

			// 数値が更新されたらSE再生
			if( currentCount != _buyCount )
			{
				// Plays only when the count differs from its value on entry, so writing the same
				// position back stays silent.
				SoundManager.PlaySE( "SE_TOWN_RESTAURANT_COUNTER_01" );
			}

			// Cleared so that the next change from any slider is handled again.
			_currentSlider = null;
		}

		// ウインドウコールバック
		public void WindowReactionFunction( int buttonIndex )
		{
			Debug.Log( "call WindowReactionFunction : buttonIndex" + buttonIndex );

			switch( buttonIndex )
			{
				case 0:
					break;
				default:
					break;
			}
		}

		// ウインドウコールバック
		public void WindowCloseReactionFunction( int buttonIndex )
		{
			Debug.Log( "call WindowCloseReactionFunction : buttonIndex" + buttonIndex );

			switch( buttonIndex )
			{
				case 0:
					break;
				default:
					// Index 0 leaves this window open; any other index closes it too and forwards
					// that index to this window's own manager. The confirmation window closes with
					// 1 after a sale.
					_manager.CloseWindow( buttonIndex );
					break;
			}
		}

		protected override void OnAndroidBackKey()
		{
			OnClickButtonClose();
		}
	}
}
