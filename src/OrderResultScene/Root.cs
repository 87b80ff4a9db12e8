/*
 * Runs the order result scene as a step machine advanced once per frame. The steps are: optional
 * tutorial setup, waiting for the banner atlas, setting up to ten result icons from the gacha
 * info, fade-in, the window open animation, staggered icon animations, an optional bonus premium
 * point window, and the OK text, after which input is enabled. From Main_Wait, the buttons can
 * leave for OrderTopScene, open character info, or request another draw. A draw passes through
 * OrderCheck, which opens a ticket, confirmation, lack-of-gem or error window. Each window reports
 * back through WindowCloseReaction, which moves the step on or back to Main_Wait.
 */
using UnityEngine;

namespace OrderResultScene
{
	public class Root : Game.SceneRoot
	{
		// 定数
		private const float	iconInInterval = 0.5f;
		/// <summary>
		/// Seconds to wait after the icons finish before the bonus premium point window opens.
		/// </summary>
		private const float _bonusPPWaitTime = 0.5f;

		// Unity側で制御するパラメータ
		public Animator						_animatorWindow;
		public Animator						_animatorOK;
		public IconGachaResult[]			_iconGachaResult;
		public BoxCollider					_colliderSkip;
		public Evlalin.WindowManager		_windowManager;
		public Tutorial						_tutorialContloller;
		
		public Evlalin.ProgramText			_programTextErrorCommon;	// サーバーエラーなど共通テキスト
		public Evlalin.ProgramText			_programTextRoot;			// このファイル内のテキスト

		[SerializeField]
		private Game.Prefab.GachaStopper _stopper;

		[SerializeField]
		private GameObject _onemoreButton;

		// 制御パラメータ
		private enum Step
		{
			Tutorial_Setup,
			Banner_Setup,
			Fadein_Start,
			FadeIn,
			Window_Setup,
			Window_In,

			Icon_Setup,
			Icon_In,

            BonusPP_Setup,
            BonusPP_Wait,

			OK_Setup,
			OK_In,

			Main_Setup,	// イベントの為固定化
			Main_Wait,

			OrderCheck,
			Window_Ticket,
			Window_Confirmation,
			Window_LackGemNormal,
			Window_LackGemKidsSupport,
			Window_Error,
			Window_Shop_Start,
			Window_Shop_Wait,
			Window_CharaInfo,
            Window_BonusPP,

			FadeOut,
		}
		/// <summary>
		/// Awake replaces this with Tutorial_Setup when the first gacha tutorial is pending.
		/// </summary>
		private Step			_step = Step.Banner_Setup;

		private bool			_isTutorial;
		
		private UIAtlas							_atlasBanner;
		/// <summary>
		/// Filled in by TextureLoadBannerCallBack together with _atlasBanner, and passed to every
		/// order confirmation window.
		/// </summary>
		private string							_spriteNameBannerM = string.Empty;

		/// <summary>
		/// Set by the one, ten and ticket handlers, or by WindowCloseReaction when the ticket
		/// window returns a count. It is read by OrderCheck.
		/// </summary>
		private int				_orderCount;	// オーダーする数

		private enum OrderWindowType
		{
			OrderGem,
			OrderTicket,			// 定量チケットを使用して引く
			CheckTicket,			// 定量以上のチケットを使用して引く
			ErrorTicket,			// 定量以下のチケットを使用して引く（ERROR)
			OrderPaidGem,			// 課金宝石を使用して引く
			Max,
		}
		/// <summary>
		/// Max means no draw has been requested yet.
		/// </summary>
		private OrderWindowType					_requestWindowType = OrderWindowType.Max;

		private Game.Prefab.WindowOrderConfirmation.Type _windowPrderType = Game.Prefab.WindowOrderConfirmation.Type.Max;

		private uint							_gachaId = Game.Defines.InvalidID;

		/// <summary>
		/// Cast to int and passed to ShowWindow to choose which window opens, so reordering the
		/// members changes which window each call opens.
		/// </summary>
		private enum WindowIndex
		{
			Order,
			Lack,
			Error,
			Shop,
			CharaInfo,
            BonusPP
		}

		/// <summary>
		/// Count of the gacha's ticket item, read once in Start. It stays 0 when the gacha uses no
		/// item.
		/// </summary>
		private int								_goodsNum;
		private uint							_useGoodsId = Game.Defines.InvalidID;
		private Game.Character[]				_charas;

		private float _bonusPPWaitTimer;

		private void Awake()
		{
			base.Awake();

			// Initialized in Awake so the window manager is ready before Start and the first
			// Update.
			_windowManager.Initialize( null );

			if ( PlayData.MenuData.GetProgressInfo().isFirstGachaTutorial )
			{
				_isTutorial = true;
				_tutorialContloller.LoadScene(true);
				_step = Step.Tutorial_Setup;
			}
		}

		private void Start()
		{
			base.Start();

			// Every child collider is turned off except the skip collider, so during the intro
			// only a skip tap gets through. Main_Setup reverses this.
			Evlalin.Utility.SetBoxColliderEnableChildrenAll( gameObject, false );
			_colliderSkip.enabled = true;

			// スロッパー設定
			{
				var gachaInfo	= PlayData.MenuData.GetGachaInfo();

				// A stopperCountAfter of -1 hides the stopper, and so does the tutorial gacha.
				// Otherwise the stopper type is Premium for premium gachas and StandardAndEvent
				// for all others.
				if (gachaInfo.stopperCountAfter == -1) {
					_stopper.SetActive( false );
				} else if ( gachaInfo.currentGachaID == Game.Defines.GachaIDTutorial ) {
					// チュートリアル中はスロッパー非表示
					_stopper.SetActive( false );
				}
				else if ( gachaInfo.currentGachaType == MinoType.GachaType.Premium ) {
					_stopper.SetActive( true );
					_stopper.SetParameter( Game.Prefab.GachaStopper.Type.Premium, gachaInfo.stopperCountAfter, gachaInfo.stopperLimit );
				} else {
					_stopper.SetActive( true );
					_stopper.SetParameter( Game.Prefab.GachaStopper.Type.StandardAndEvent, gachaInfo.stopperCountAfter, gachaInfo.stopperLimit );
				}
			}

			// ガチャバナー

			PlayData.MenuData.GachaInfo gachaInfoa = PlayData.MenuData.GetGachaInfo();
			_gachaId = gachaInfoa.currentGachaID;

			// When the atlas comes back at once, the callback is run here so the sprite name is
			// set too. Otherwise Banner_Setup waits until TextureLoadBannerCallBack fills
			// _atlasBanner.
			_atlasBanner = Game.TextureLoader< Game.BannerBasicTextureLoader >.GetTexture( _gachaId, TextureLoadBannerCallBack );
			if ( _atlasBanner )
			{
				TextureLoadBannerCallBack( _atlasBanner, _gachaId );
			}

			// 使用アイテム
			_useGoodsId = gachaInfoa.currentGachaGoodsID;
			if ( _useGoodsId != Game.Defines.InvalidID )
			{
				//　アイテムあり
				_goodsNum = PlayData.MenuData.userPropertyInfo.GetGoodsNum( _useGoodsId );
			}

			// オーダー確認ウィンドウの種類
			_windowPrderType = ConvertGachaType4Window( gachaInfoa.currentGachaType );

			// The one-more button is hidden in the tutorial, for the limited sale and paid gem
			// gachas, and when a ticket gacha has no tickets left. ButtonReactionOneMore repeats
			// the same checks.
			if ( _isTutorial )
			{
				// もう一度挑戦させない
				_onemoreButton.SetActive(false);
			}
			else if (gachaInfoa.currentGachaDetaileType == PlayData.MenuData.GachaInfo.DetaileType.GemLimitSale) {
				// 天地の神籤ガチャは一度しか引けないので再挑戦ボタンを表示しない
				_onemoreButton.SetActive(false);
			}
			else if ( gachaInfoa.currentGachaDetaileType == PlayData.MenuData.GachaInfo.DetaileType.PaidGem ) {
				// 課金ガチャで宝石を戻したくない
				_onemoreButton.SetActive( false );
			} else if ( _useGoodsId != Game.Defines.InvalidID && _goodsNum == 0 ) {
				// チケット不足
				_onemoreButton.SetActive(false);
			} else {
				_onemoreButton.SetActive(true);
			}

			// Must run after the stopper is set up above, because it copies stopperCountAfter into
			// stopperCountBefore and then overwrites it with -1.
			SetGachaStopperCount();
		}

		protected void Update()
		{
			base.Update();

			switch ( _step )
			{
			case Step.Tutorial_Setup:
				if ( _tutorialContloller.Setup(true) )
				{
					_step = Step.Banner_Setup;
				}
				break;
			case Step.Banner_Setup:
				if ( _atlasBanner != null )
				{
					_step = Step.Fadein_Start;
				}
				break;
			case Step.Fadein_Start:
				uint[] resultCharas = PlayData.MenuData.GetGachaInfo().GetResultCharaManagementIDs();
				bool[] isNews = PlayData.MenuData.GetGachaInfo().GetIsNews();

				_charas = new Game.Character[resultCharas.Length];

				// Capped at ten icons and at the number of results. Icons past the result count
				// are never initialized, so they ignore PlayInAnimation and report finished, and
				// Icon_In does not wait on them.
				for ( int i = 0; i < resultCharas.Length && i < 10; ++i )
				{
					_iconGachaResult[i].Initialize( resultCharas[i], isNews[i] );
					_charas[i] = Game.Character.CreateFromMyChara( _iconGachaResult[i].charaInfo );
				}

				Evlalin.SceneManager.GetInstance().SetSceneFadeInStart();
				_step = Step.FadeIn;
				break;
			case Step.FadeIn:
				if ( !Evlalin.SceneManager.GetInstance().IsSceneChangeFade() )
				{
					_step = ( Step.Window_Setup );
				}
				break;
			case Step.Window_Setup:
				_animatorWindow.Play( "Window_Open" );

				_step = ( Step.Window_In );
				break;
			case Step.Window_In:
				if ( !Evlalin.Utility.AnimatorIsPlaying( _animatorWindow , "Window_Open" ) )
				{
					_step = ( Step.Icon_Setup );
				}
				break;
			case Step.Icon_Setup:
				// レアリティによってアニメーションが異なる
				for ( int i = 0; i < _iconGachaResult.Length; ++i )
				{
					IconGachaResult iconGachaResult = _iconGachaResult[i];

					// Icons start one after another: icon 0 at 0 s, icon 1 at 0.5 s, icon 3 at 1.5
					// s.
					iconGachaResult.PlayInAnimation( iconInInterval * i );
				}

				_step = ( Step.Icon_In );
				break;
			case Step.Icon_In:
				{
					bool isFinishedIconGachaResult = true;
					foreach ( IconGachaResult iconGachaResult in _iconGachaResult )
					{
						// 終わっていなかったらダメぽ
						isFinishedIconGachaResult &= iconGachaResult.isFinishedInAnimation();

					}

					if ( isFinishedIconGachaResult )
					{
						_step = ( Step.BonusPP_Setup );
					}
				}
				break;
            case Step.BonusPP_Setup:
	            {
	                int beforePremiumPoint = PlayData.MenuData.GetGachaInfo().GetBeforePremiumPoint();
		            int afterPremiumPoint = PlayData.MenuData.userPropertyInfo.GetPremiumPoint();
		            // The bonus window opens only if premium points rose during the draw, for
		            // example from 100 before to 110 after. Otherwise the scene goes straight to
		            // the OK text.
		            if (afterPremiumPoint > beforePremiumPoint)
		            {
	                    _bonusPPWaitTimer = 0.0f;
		                _step = (Step.BonusPP_Wait);
		            }
					else
					{
		                _step = (Step.OK_Setup);
					}
				}
	            break;
            case Step.BonusPP_Wait:
                // Time accumulates frame by frame. The window opens on the first frame after the
                // timer reaches 0.5 s.
                if (_bonusPPWaitTimer < _bonusPPWaitTime)
	            {
	                _bonusPPWaitTimer += Time.deltaTime;
	            }
                else
                {
                    int beforePremiumPoint = PlayData.MenuData.GetGachaInfo().GetBeforePremiumPoint();
                    int afterPremiumPoint = PlayData.MenuData.userPropertyInfo.GetPremiumPoint();

                    // When this window closes, WindowCloseReaction moves the step from
                    // Window_BonusPP to OK_Setup.
                    Game.Prefab.WindowOrderResultBonus bonusWindow = (Game.Prefab.WindowOrderResultBonus)_windowManager.ShowWindow((int)WindowIndex.BonusPP);
                    bonusWindow.SetInfo(beforePremiumPoint, afterPremiumPoint);
		            _step = Step.Window_BonusPP;
				}
	            break;
			case Step.OK_Setup:
				Evlalin.FrameRateController.SetVariableFrameRate( 20 );

				_animatorOK.Play( "OK_Text_In" );

				_step = ( Step.OK_In );
				break;
			case Step.OK_In:
				if ( !Evlalin.Utility.AnimatorIsPlaying( _animatorOK , "OK_Text_In" ) )
				{
					_step = ( Step.Main_Setup );
				}
				break;
			case Step.Main_Setup:
				// Input is now enabled for the result screen, and the skip collider is turned off
				// because skipping only applies during Icon_In.
				Evlalin.Utility.SetBoxColliderEnableChildrenAll( gameObject, true );
				_colliderSkip.enabled = false;

				if (_isTutorial) {
					_tutorialContloller.StartTutorial();
				}
				_step = ( Step.Main_Wait );
				break;
			// Idle step; the button handlers and window callbacks move the step from here.
			case Step.Main_Wait:
				break;
			
				// The checks run in this order. A ticket error comes first, then the ticket count
				// window, then the character cap, then the ticket order, and gems last. The ticket
				// count window therefore opens without the cap check. The cap is checked when that
				// window returns a count, which re-enters this step as OrderTicket.
				case Step.OrderCheck:

				// ウィンドウ操作から申請されてくるので、ウィンドウをチェックして、次のウィンドウへ
				if ( _requestWindowType == OrderWindowType.ErrorTicket )
				{
					Game.Prefab.WindowErrorCommon windowTicketError = (Game.Prefab.WindowErrorCommon)_windowManager.ShowWindow( (int)WindowIndex.Error );
					windowTicketError.SetWindowParamater( _programTextErrorCommon.GetText(   32 ), _programTextErrorCommon.GetText(   33 ), Game.Prefab.WindowErrorCommon.WindowType.OK );

					_step = ( Step.Window_Error );
				}
				else if ( _requestWindowType == OrderWindowType.CheckTicket )
				{
					Game.Prefab.WindowOrderConfirmation window = ( Game.Prefab.WindowOrderConfirmation )_windowManager.ShowWindow( ( int )WindowIndex.Order );
					window.SetProgramText( _programTextRoot );

					window.SetConfirmationParameter( _windowPrderType, _gachaId, _atlasBanner, _spriteNameBannerM, _goodsNum );

					_step = ( Step.Window_Ticket );
				}
				else if ( Backup.BackupData.myCharaInfo.GetMyCharaNum() + _orderCount > Game.Defines.HoldingMyCharaMax )
				{
					// キャラ数オーバー
					Game.Prefab.WindowErrorCommon windowError = (Game.Prefab.WindowErrorCommon)_windowManager.ShowWindow( ( int )WindowIndex.Error );
					windowError.SetWindowParamater( _programTextErrorCommon.GetText( 30 ),
						                            string.Format( _programTextErrorCommon.GetText( 31 ), Game.Defines.HoldingMyCharaMax ),
					                                Game.Prefab.WindowErrorCommon.WindowType.OK );

					_step = ( Step.Window_Error );
				}
				else if ( _requestWindowType == OrderWindowType.OrderTicket )
				{
					Game.Prefab.WindowOrderConfirmation window = ( Game.Prefab.WindowOrderConfirmation )_windowManager.ShowWindow( ( int )WindowIndex.Order );
					window.SetProgramText( _programTextRoot );

					window.SetTicketCompleteParameter( _windowPrderType, _gachaId, _atlasBanner, _spriteNameBannerM, _useGoodsId, _goodsNum, _orderCount, _orderCount );

					_step = ( Step.Window_Confirmation );
				}
				else
				{
					PlayData.MenuData.GachaInfo gachaInfo = PlayData.MenuData.GetGachaInfo();

					// Always passed as false to the confirmation window from this path.
					bool isPayment = false;

					int goodsNum		= PlayData.MenuData.userPropertyInfo.GetGem();
					int gachaCostGemNum = 0;
					// For a ten draw, the current price is used as is. Other counts multiply it by
					// the count, so a price of 5 with a count of 1 charges 5.
					if ( _orderCount == 10 )
					{
						// 10連回ガチャの場合は、レアリティが上がってる、という事があるので、請求は必ず10こ
						gachaCostGemNum = gachaInfo.GetCurrentGachaPrice();
					}
					else
					{
						// 通常
						gachaCostGemNum = gachaInfo.GetCurrentGachaPrice() * _orderCount;
					}

					// With too few gems, kids-support users get a plain error window, and all
					// other users get the lack-of-gem window with the cost and their gem count.
					if ( goodsNum < gachaCostGemNum)
					{
						if (PlayData.MenuData.userPropertyInfo.IsKeds())
						{
							// キッズサポート
							Game.Prefab.WindowErrorCommon windowError = (Game.Prefab.WindowErrorCommon)_windowManager.ShowWindow((int)WindowIndex.Error);
							windowError.SetWindowParamater(_programTextErrorCommon.GetText(22), _programTextErrorCommon.GetText(23),
							                               Game.Prefab.WindowErrorCommon.WindowType.OK);

							_step = (Step.Window_LackGemKidsSupport);
						}
						else
						{
							// キッズサポート以外
							Game.Prefab.WindowLackGem window = ( Game.Prefab.WindowLackGem )_windowManager.ShowWindow( ( int )WindowIndex.Lack );
							window.SetParameter( gachaCostGemNum, goodsNum );

							_step = ( Step.Window_LackGemNormal );
						}
					}
					else
					{
						Game.Prefab.WindowOrderConfirmation window = ( Game.Prefab.WindowOrderConfirmation )_windowManager.ShowWindow( ( int )WindowIndex.Order );
						window.SetProgramText( _programTextRoot );

						window.SetGemCompleteParameter( _windowPrderType, _gachaId, _atlasBanner, _spriteNameBannerM, goodsNum, gachaCostGemNum, _orderCount, false, isPayment );

						_step = ( Step.Window_Confirmation );
					}
				}
				break;
				
			case Step.Window_Ticket:
				break;
			case Step.Window_Confirmation:
				break;
			case Step.Window_LackGemNormal:
				break;
			case Step.Window_LackGemKidsSupport:
				break;
			case Step.Window_Error:
				break;
			case Step.Window_Shop_Start:
				// The shop window is opened once, and the step then waits for WindowCloseReaction.
				_windowManager.ShowWindow( ( int )WindowIndex.Shop );
				_step = ( Step.Window_Shop_Wait );
				break;
			case Step.Window_Shop_Wait:
				break;
			case Step.Window_CharaInfo:
				break;
			case Step.FadeOut:
				break;
			default:
				break;
			}
		}

		public void ButtonReactionSkip()
		{
			// Skipping only works while the icons are animating in. It zeroes each icon's delay,
			// so the icons that have not started begin on their next Update.
			if ( _step != Step.Icon_In )
			{
				return;
			}

			foreach ( IconGachaResult iconGachaResult in _iconGachaResult )
			{
				iconGachaResult.SkipAnimation();
			}
		}

		public void ButtonReactionOK()
		{
			if ( _step != Step.Main_Wait )
			{
				return;
			}

			// The step leaves Main_Wait before the scene change starts, so further OK taps fail
			// the guard above.
			_step = Step.FadeOut;
			Evlalin.SceneManager.GetInstance().SetFadeoutSE(true);
			Evlalin.SceneManager.GetInstance().ChangeScene( "OrderTopScene", true, true );
		}

		// キャラをタップ
		public void ButtonCharacter( Backup.BackupData.MyCharaInfo.MyChara myChara )
		{
			if ( _step != Step.Main_Wait )
			{
				return;
			}

			// The step changes before the window opens, so other button handlers are ignored until
			// WindowCloseReaction returns to Main_Wait.
			_step = Step.Window_CharaInfo;

			Evlalin.Window window = _windowManager.ShowWindow( ( int )WindowIndex.CharaInfo );
			Game.Prefab.CharaInfoController controller = window.GetComponent< Game.Prefab.CharaInfoController >();

			int index = 0;
			// Finds the tapped character in _charas by management ID. The last match wins, and the
			// index stays 0 when nothing matches.
			for ( int i = 0; i < _charas.Length; ++i )
			{
				if ( _charas[i].managementCharaID == myChara.managementCharaID.value )
				{
					index = i;
				}
			}

			// A single result uses the overload that takes one character. Several results pass the
			// whole array with the tapped index so the window can show all of them.
			if ( _charas.Length == 1 )
			{
				Evlalin.Debug.Assert( index == 0 );
				controller.SetWindowCharaInfo( _charas[0], false, false, false, false );
			}
			else
			{
				controller.SetWindowCharaInfo( _charas, index, false, null, false );
			}
		}

		// Window操作
		public void WindowCloseReaction( int orderCount )
		{
            // The bonus, character info and shop windows are handled before the count check, so
            // their orderCount is ignored. For the other windows, 0 means the window was closed
            // without a draw.
            if (_step == Step.Window_BonusPP)
			{
                _step = (Step.OK_Setup);
                return;
			}
			else if ( _step == Step.Window_CharaInfo )
			{
				_step = Step.Main_Wait;
				return;
			}
			else if ( _step == Step.Window_Shop_Wait )
			{
				WindowCloseReactionReturnToMainWait();
				return;
			}

			if ( orderCount == 0 )
			{
				WindowCloseReactionReturnToMainWait();
				return;
			}

			switch ( _step )
			{
			// A count chosen in the ticket window goes back through OrderCheck as OrderTicket,
			// which applies the character cap before confirming.
			case Step.Window_Ticket:
				_requestWindowType = OrderWindowType.OrderTicket;
				_orderCount = orderCount;

				_step = Step.OrderCheck;
				break;
			case Step.Window_Confirmation:
				WindowCloseReactionReturnToMainWait();
				break;
			case Step.Window_LackGemNormal:
				// An orderCount of 1 from the lack-of-gem window opens the shop. Any other nonzero
				// value returns to Main_Wait.
				if ( orderCount == 1 )
				{
					_step = Step.Window_Shop_Start;
				}
				else
				{
					WindowCloseReactionReturnToMainWait();
				}
				break;
			case Step.Window_LackGemKidsSupport:
				WindowCloseReactionReturnToMainWait();
				break;
			case Step.Window_Error:
				WindowCloseReactionReturnToMainWait();
				break;
			}
		}

		private void TextureLoadBannerCallBack( UIAtlas atlas, uint tableID  )
		{
			_atlasBanner = atlas;
			// Stored together with the atlas so the confirmation windows get both the atlas and
			// the banner sprite name.
			_spriteNameBannerM = Game.BannerBasicTextureLoader.GetSpriteNameCommon( tableID );
		}


		// もう一度やるボタン
		public void ButtonReactionOneMore()
		{
			if ( _step != Step.Main_Wait )
			{
				return;
			}

			PlayData.MenuData.GachaInfo gachaInfo = PlayData.MenuData.GetGachaInfo();

			// These three guards repeat the conditions under which Start hides the one-more
			// button.
			if ( gachaInfo.currentGachaDetaileType == PlayData.MenuData.GachaInfo.DetaileType.GemLimitSale )
			{
				return;
			}

			if ( gachaInfo.currentGachaDetaileType == PlayData.MenuData.GachaInfo.DetaileType.PaidGem )
			{
				return;
			}

			if ( _useGoodsId != Game.Defines.InvalidID && _goodsNum == 0 )
			{
				return;
			}

			// Gem gachas repeat at the last draw count, ten or one, and ticket gachas go through
			// the ticket check. Other detail types change nothing, and the step stays at
			// Main_Wait.
			if ( gachaInfo.currentGachaDetaileType == PlayData.MenuData.GachaInfo.DetaileType.Gem )
			{
				if ( gachaInfo.currentGachaCount == 10 )
				{
					OnClickButtonOrderTen();
				}
				else
				{
					OnClickButtonOrderOne();
				}
			}
			else if ( gachaInfo.currentGachaDetaileType == PlayData.MenuData.GachaInfo.DetaileType.Ticket )
			{
				OnClickButtonOrderTicket();
			}
		}

		private void OnClickButtonOrderOne()
		{
			// 一回ガチャボタン
			_requestWindowType = OrderWindowType.OrderGem;
			_orderCount = 1;

			_step = Step.OrderCheck;
		}

		private void OnClickButtonOrderTen()
		{
			// 十一回ガチャボタン
			_requestWindowType = OrderWindowType.OrderGem;
			_orderCount = 10;

			_step = Step.OrderCheck;
		}

		/// <summary>
		/// With no tickets, this shows an error. With one ticket, it orders a single draw directly.
		/// With more, the ticket window opens so the player can pick a count.
		/// </summary>
		private void OnClickButtonOrderTicket()
		{
			// チケットガチャ
			if ( _goodsNum == 0 )
			{
				_requestWindowType = OrderWindowType.ErrorTicket;
			}
			else if ( _goodsNum == 1 )
			{
				_requestWindowType = OrderWindowType.OrderTicket;
				_orderCount = 1;
			}
			else
			{
				_requestWindowType = OrderWindowType.CheckTicket;
			}

			_step = Step.OrderCheck;
		}

		/// <summary>
		/// Maps the gacha type to the confirmation window type. Types not listed give Max.
		/// </summary>
		private Game.Prefab.WindowOrderConfirmation.Type ConvertGachaType4Window( MinoType.GachaType type )
		{
			switch ( type )
			{
			case MinoType.GachaType.Standard:
				return Game.Prefab.WindowOrderConfirmation.Type.StarGacha;
			case MinoType.GachaType.Premium:
				return Game.Prefab.WindowOrderConfirmation.Type.PremiumGacha;
			case MinoType.GachaType.Event:
				return Game.Prefab.WindowOrderConfirmation.Type.EventGacha;
			}

			return Game.Prefab.WindowOrderConfirmation.Type.Max;
		}

		// ガチャスロッパー
		private void SetGachaStopperCount(){

			var gachaInfo = PlayData.MenuData.GetGachaInfo();

			// 引く前のスロッパー数を保存
			gachaInfo.stopperCountBefore = gachaInfo.stopperCountAfter;
			gachaInfo.stopperCountAfter  = -1;
			PlayData.MenuData.SetGachaInfo(gachaInfo);
		}

		private void WindowCloseReactionReturnToMainWait()
		{
			_step = Step.Main_Wait;
		}
	}
}
