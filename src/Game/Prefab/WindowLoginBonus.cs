/*
 * Plays one or more login bonus sheets in turn, ordered by each bonus's show priority.
 * SetParameter counts the valid entries, builds the display order and sets up the first sheet.
 * Update then drives a step machine: open the sheet, stamp today's icon, wait for a tap, bring in
 * the character with the reward, wait for another tap, then play the exit animations.
 * ButtonReaction advances only the two tap-wait steps. After each exit the next sheet is set up
 * and the steps restart, and the window closes after the last one.
 */
using UnityEngine;
using Evlalin;
using Table;


namespace Game.Prefab
{
	public class WindowLoginBonus : Window
	{
		/// <summary>
		/// Update casts _step to this enum and advances it with ++, so the order of these members
		/// is the order of play.
		/// </summary>
		private enum Step
		{
			Window_In,
			Stamp_Pom, 
			Stamp_TouchWait,
			Solche_InStart,
			Solche_In,
			Solche_TouchWait,
			All_OutStart,
			All_Out
		}
		
		private enum LoginBonusType
		{
			Event,
			Dayly,
			Kids
		}
		
		/// <summary>
		/// Seconds after the character's in-animation starts before the touch mark appears.
		/// </summary>
		private const float _solcheInAfterTime = 0.4f;
		
		public Animator 	_animator15thDay;
		public UIGrid 		_gridIcon15thDay;
		public UISprite 	_banner15thDay;
		public UILabel		_labelDay15thDay;
		public UISprite[] 	_spriteWindowBase15thDays;
		
		public Animator 	_animator10thDay;
		public UIGrid 		_gridIcon10thDay;
		public UISprite 	_banner10thDay;
		public UILabel		_labelDay10thDay;
		public UISprite[] 	_spriteWindowBase10thDays;
		
		public Animator 	_animator1stDay;
		public UIGrid 		_gridIcon1stDay;
		public UISprite 	_banner1stDay;
		public UILabel		_labelDay1stDay;
		public UISprite[] 	_spriteWindowBase1stDays;
		
		public Animator 	_animatorSolche;
		public UISprite 	_spriteSolche;
		public Utility.ViewPresent _viewPresentSolche;
		public UILabel		_labelSolcheBalloon;
		
		public GameObject _gameObjectTouchMark;
		
		public ProgramText _programText;
		
		public Color[] _colorLabelDayTops;
		public Color[] _colorLabelDayBottoms;
		public Color[] _colorLabelDayEffectss;
		
		/// <summary>
		/// These point to the 1st-, 10th- or 15th-day set of objects, chosen for the current sheet
		/// by SettingAndPlayInSheet.
		/// </summary>
		private Animator 	_animatorWindow;
		private UIGrid 		_gridIcon;
		private UISprite 	_banner;
		private UILabel		_labelDay;
		public UISprite[] 	_spriteWindowBases;
		
		private string _animeNameSolcheIn;
		private string _animeNameSolcheOut;
		
		private UIAtlas[] _atlasBanners;
		
		private int _step;
		private float _solcheInAfterTimer;
		
		private GameNetworkCommand.ResponseUserBonusLogin _bonusLoginInfo;
		/// <summary>
		/// Counts only entries with a valid bonus ID, so it can be less than the raw array length.
		/// </summary>
		private int _loginBonusNum;
		/// <summary>
		/// Holds indices into _loginBonusDatas in display order. _currentIndex walks this array.
		/// </summary>
		private int[] _indexOrders;
		private int _currentIndex;
		
		private uint _currentID;
		private int _currentDay;
		/// <summary>
		/// Today's icon on the current sheet; the Window_In step plays its stamp animation.
		/// </summary>
		private LoginBonusIcon _currentIcon;

		
		private void Start()
		{
			base.Start();

			_gameObjectTouchMark.SetActive( false );
		}
		
		public void SetParameter( GameNetworkCommand.ResponseUserBonusLogin bonusLoginInfo, UIAtlas[] atlasBanners, UIAtlas atlasSolche )
		{
			Evlalin.Debug.Assert( bonusLoginInfo != null );
			
			_bonusLoginInfo = bonusLoginInfo;
			
			// Starts at the raw length and is reduced below by one for each invalid ID.
			_loginBonusNum = _bonusLoginInfo._loginBonusDatas.Length;
			
			//全てのログインボーナスの分のバナー画像のAtlasを渡される
			_atlasBanners = atlasBanners;
			
			_currentIndex = 0;
			
			//データがないものがくる可能性があるので数を改めて
			foreach( GameNetworkCommand.ResponseUserBonusLoginLoginBonusData loginBonusData in   _bonusLoginInfo._loginBonusDatas ) {
				if( Table.ConvertID.IsValid( loginBonusData._loginBonusID.value ) == false ) {
					_loginBonusNum --;
				}
			}
			
			//ソルシェはモジュールごとにAtlasがあるのでその分のものを渡される
			_spriteSolche.atlas = atlasSolche;

			
			//持っているログインボーナスのIDを優先度順でソート
			_indexOrders = new int[ _loginBonusNum ];
			// Repeated selection: each pass finds the smallest priority above the last one used,
			// then appends every valid entry with that priority in array order. Example:
			// priorities 3, invalid, 1, 3 give a count of 3. The first pass picks 1 and stores
			// index 2; the second picks 3 and stores 0 and 3, so the order is 2, 0, 3.
			int checkPriority = -1;
			int nowPriority = int.MaxValue;
			// i advances only when an index is stored, so the loop ends once every valid entry has
			// been placed.
			for( int i=0; i<_loginBonusNum; ) {
				nowPriority = int.MaxValue;
				
				//現在の優先度より大きくて最小の値を求める
				foreach( GameNetworkCommand.ResponseUserBonusLoginLoginBonusData loginBonusData in   _bonusLoginInfo._loginBonusDatas ) {
					
					//データが無いものがくる可能性があるので飛ばす
					if( Table.ConvertID.IsValid( loginBonusData._loginBonusID.value ) == false ) {
						continue;
					}
					
					int check = Table.LoginBonusTable.GetShowPriority( loginBonusData._loginBonusID.value );
					
					//まだ見た事は無い、今の優先度よりも高い、過去に見た優先度よりも低い
					if( check > checkPriority && check < nowPriority ) {
						nowPriority = check;
					}
				}
				
				checkPriority = nowPriority;
				
				//最小優先度値を使いソート後の配列の値をいれる
				for( int j=0; j<_bonusLoginInfo._loginBonusDatas.Length; j++ ) {
					
					GameNetworkCommand.ResponseUserBonusLoginLoginBonusData loginBonusDataNow = _bonusLoginInfo._loginBonusDatas[ j ];
					//データが無いものがくる可能性があるので飛ばす
					if( Table.ConvertID.IsValid( loginBonusDataNow._loginBonusID.value ) == false ) {
						continue;
					}
					
					int priority = Table.LoginBonusTable.GetShowPriority( loginBonusDataNow._loginBonusID.value );
					if( priority == checkPriority ) {
						_indexOrders[ i ] = j;
						++i;
					}
				}
			}

			// Reads index 0 of the order, so at least one valid entry is required.
			SettingAndPlayInSheet( _indexOrders[ _currentIndex ] );
		}

		
		private void Update()
		{
			base.Update();
			
			// Steps advance only while the base window is in its Wait state.
			if( _state != Evlalin.Window.WindowState.Wait ) {
				return;
			}
			
			switch( (Step)_step ) {
			case Step.Window_In:
				// Waits for the open animation to finish before stamping today's icon.
				if( Evlalin.Utility.AnimatorIsPlaying( _animatorWindow, "Window_15th_10th_Open", 1.0f ) ) {	//1.0f (アニメなのでかならず取ってこられるのは分かってるので1.0f直値でいい)
					break;
				}
				
				_currentIcon.PlayInStamp( );
				_step++;
				
				break;
				
			case Step.Stamp_Pom:
				if( _currentIcon.IsPlayingInStamp( ) ) {
					break;
				}
				
				_gameObjectTouchMark.SetActive( true );

				_step++;
				
				break;
				
			// Only ButtonReaction moves this step on.
			case Step.Stamp_TouchWait:
				break;
				
			case Step.Solche_InStart:
				_animatorSolche.Play( _animeNameSolcheIn );
				
				//SE
				SoundManager.PlaySE( "SE_TOWN_COMMON_LOGINBONUS_LIGHT"  );
				
				_solcheInAfterTimer = 0;
				_step ++;
				
				break;

			case Step.Solche_In:
				// Accumulates frame time. Example: at 60 frames per second, about 24 frames pass
				// before the 0.4 second wait ends.
				_solcheInAfterTimer += Time.deltaTime;
				if( _solcheInAfterTimer < _solcheInAfterTime ) {
					break;
				}
				
				_gameObjectTouchMark.SetActive( true );
				
				_step ++;
				
				break;
				
			case Step.Solche_TouchWait:
				break;
				
			case Step.All_OutStart:
				// The exit animations start before the index check, so they are also started for
				// the last sheet, in the same frame as CloseWindow.
				_animatorSolche.Play( _animeNameSolcheOut );
				_animatorWindow.Play( "Window_15th_10th_Close" );
				
				// Example: with 3 sheets, the third exit sets this to 3, which is not below the
				// count, so the window closes.
				_currentIndex ++;
				
				if( _currentIndex >= _loginBonusNum ) {
					//全て終わったのでクローズ
					_manager.CloseWindow( 0 );
					
				} else {
				
					_step ++;
				}
			
				break;
				
			case Step.All_Out:
				if( Evlalin.Utility.AnimatorIsPlaying( _animatorSolche, _animeNameSolcheOut, 1.0f ) || 
					Evlalin.Utility.AnimatorIsPlaying( _animatorWindow, "Window_15th_10th_Close", 1.0f ) ) {	//1.0f (アニメなのでかならず取ってこられるのは分かってるので1.0f直値でいい)
				
					break;
				}
				
				// Sets up the next sheet only once both exit animations have stopped, then returns
				// to Window_In.
				SettingAndPlayInSheet( _indexOrders[ _currentIndex ] );
				
				_step = 0;
				
				break;
			}
		}
		
		/// <summary>
		/// Any tap hides the touch mark, but only the two touch-wait steps advance. Taps during
		/// other steps change nothing else.
		/// </summary>
		public void ButtonReaction( )
		{
			_gameObjectTouchMark.SetActive( false );
			
			switch( (Step)_step ) {
			case Step.Stamp_TouchWait:
				//SE
				SoundManager.PlaySE( "SE_UICOMMON_ENTER_01" );
				
				_step ++;
				
				break;
				
			case Step.Solche_TouchWait:
				//SE
				SoundManager.PlaySE( "SE_UICOMMON_ENTER_01" );
				
				_step ++;
				
				break;
			}
		}
		
		/// <summary>
		/// Configures the whole sheet for one raw data index. It picks the layout by mount type and
		/// the character animations by halo type, fills the icons, labels and frame sprites, then
		/// plays the open animation that Window_In waits on.
		/// </summary>
		private void SettingAndPlayInSheet( int indexLoginBonus )
		{
			//取ってきたものをカレントにする
			_currentID = _bonusLoginInfo._loginBonusDatas[ indexLoginBonus ]._loginBonusID.value;
			_currentDay = _bonusLoginInfo._loginBonusDatas[ indexLoginBonus ]._totalLoginDay.value;
			
			// Number of icon slots in the chosen layout: 5, 10 or 15. The grid must have at least
			// that many children.
			int loginDatMax = 0;
			// Days the bonus actually has, which may be fewer than the slots.
			int dayMax = Table.LoginBonusTable.GetDayNum( _currentID );
			
			switch( Table.LoginBonusTable.GetLoginBonusMountType( _currentID ) ) {
			case MinoType.LoginBonusMountType.Gold5Day:
				_animator1stDay.gameObject.SetActive( true );
				_animator10thDay.gameObject.SetActive( false );
				_animator15thDay.gameObject.SetActive( false );
				
				_animatorWindow = _animator1stDay;
				_gridIcon = _gridIcon1stDay;
				_banner = _banner1stDay;
				_labelDay = _labelDay1stDay;
				_spriteWindowBases = _spriteWindowBase1stDays;
				
				loginDatMax = 5;
				
				break;
				
			case MinoType.LoginBonusMountType.Silver10Days:
			case MinoType.LoginBonusMountType.Gold10Days:
			case MinoType.LoginBonusMountType.Normal10Days:
				_animator1stDay.gameObject.SetActive( false );
				_animator10thDay.gameObject.SetActive( true );
				_animator15thDay.gameObject.SetActive( false );
				
				_animatorWindow = _animator10thDay;
				_gridIcon = _gridIcon10thDay;
				_banner = _banner10thDay;
				_labelDay = _labelDay10thDay;
				_spriteWindowBases = _spriteWindowBase10thDays;
				
				loginDatMax = 10;
				
				break;
				
			case MinoType.LoginBonusMountType.Silver15Days:
			case MinoType.LoginBonusMountType.Gold15Days:
				_animator1stDay.gameObject.SetActive( false );
				_animator10thDay.gameObject.SetActive( false );
				_animator15thDay.gameObject.SetActive( true );
				
				_animatorWindow = _animator15thDay;
				_gridIcon = _gridIcon15thDay;
				_banner = _banner15thDay;
				_labelDay = _labelDay15thDay;
				_spriteWindowBases = _spriteWindowBase15thDays;
				
				loginDatMax = 15;
				
				break;
			}
			
			MinoType.LoginBonusHaloType haloType = Table.LoginBonusTable.GetLoginBonusHaloType( _currentID );
			switch( haloType ) {
				case MinoType.LoginBonusHaloType.Normal:
					_animeNameSolcheIn = "Solche_In_Normal";
					_animeNameSolcheOut = "Solche_Out_Normal";
					break;
				
				case MinoType.LoginBonusHaloType.Gorgeous:
					_animeNameSolcheIn = "Solche_In_Gorgeous";
					_animeNameSolcheOut = "Solche_Out_Gorgeous";
					break;
				
				case MinoType.LoginBonusHaloType.UltraGorgeous:
					_animeNameSolcheIn = "Solche_In_UltraGorgeous";
					_animeNameSolcheOut = "Solche_Out_UltraGorgeous";
					break;
			}
			
			//アイコンにデータを渡す
			for( int i=0; i<loginDatMax; i++ ) {
				// Example: 10 slots, 7 days and current day 3 give slots 1 and 2 marked as
				// received, slot 3 as today's icon, slots 4 to 7 unreceived and slots 8 to 10
				// empty.
				LoginBonusIcon loginBonusIcon = _gridIcon.gameObject.transform.GetChild( i ).gameObject.GetComponent<LoginBonusIcon>();
				
				// Reward IDs are looked up by the zero-based slot i, while the displayed day is
				// i+1.
				int nowDay = i+1;
				
				// Slots beyond the bonus length get an empty icon.
				if( nowDay > dayMax ) {
					loginBonusIcon.SetPresentParamater( 0, 0, false, null );
					continue;
				}
				
				//アイコンに渡すものをつかんでくる
				uint rewardID = Table.LoginBonusTable.GetRewardIDs( _currentID, i );
				
				//もらったんでしょう？
				bool isGeted = false;
				if( nowDay<_currentDay ) {
					isGeted = true;
				}
				
				loginBonusIcon.SetPresentParamater( Table.RewardTable.GetTargetID( rewardID ),
													Table.RewardTable.GetNum( rewardID ),
													isGeted,
													string.Format( _programText.GetText( 0, false ), nowDay ) );
				
				//現在の進捗状態とアイコンの状態が一致するものにスタンプアニメーションのために初期情報をコピッてくる
				if( nowDay == _currentDay ) {
					// Keeps today's icon for the stamp animation and gives the character the same
					// reward.
					_currentIcon = loginBonusIcon;
					_viewPresentSolche.SetPresentParamater( Table.RewardTable.GetTargetID( rewardID ), Table.RewardTable.GetNum( rewardID ), null, null );
				}
			}
			
			//日数のテキストセット
			_labelDay.text = string.Format( Table.LoginBonusTable.GetText(_currentID), _currentDay.ToString() );
			
				
			// The halo type's enum value indexes all three colour arrays, so each needs an entry
			// for every halo value used.
			_labelDay.gradientTop = _colorLabelDayTops[ (int)haloType ];
			_labelDay.gradientBottom = _colorLabelDayBottoms[ (int)haloType ];
			_labelDay.effectColor = _colorLabelDayEffectss[ (int)haloType ];
			
			//Window表示情報を吹き込みます
			_animatorWindow.Play("Window_15th_10th_Open");
			
			//SE
			SoundManager.PlaySE( "SE_UICOMMON_WINDOW_OPEN"  );
			
			//ソルシェのしゃべり差し込む
			_labelSolcheBalloon.text = Table.LoginBonusTable.GetSolcheMessage( _currentID );
			
			//ウィンドウベースを差し替える
			switch( Table.LoginBonusTable.GetLoginBonusMountType( _currentID ) ){
			// Each case writes five sprites, so every base array needs at least five elements.
			case MinoType.LoginBonusMountType.Normal10Days:
				_spriteWindowBases[0].spriteName = "Base_Normal";
				_spriteWindowBases[1].spriteName = "Base_Frame_Normal";
				_spriteWindowBases[2].spriteName = "Base_Frame_Normal";
				_spriteWindowBases[3].spriteName = "Days_Base_Normal";
				_spriteWindowBases[4].spriteName = "Days_Base_Normal";
				break;

			case MinoType.LoginBonusMountType.Silver10Days:
			case MinoType.LoginBonusMountType.Silver15Days:
				_spriteWindowBases[0].spriteName = "Base_Silver";
				_spriteWindowBases[1].spriteName = "Base_Frame_Silver";
				_spriteWindowBases[2].spriteName = "Base_Frame_Silver";
				_spriteWindowBases[3].spriteName = "Days_Base_Silver";
				_spriteWindowBases[4].spriteName = "Days_Base_Silver";
				break;

			case MinoType.LoginBonusMountType.Gold10Days:
			case MinoType.LoginBonusMountType.Gold15Days:
			case MinoType.LoginBonusMountType.Gold5Day:
				_spriteWindowBases[0].spriteName = "Base_Gold";
				_spriteWindowBases[1].spriteName = "Base_Frame_Gold";
				_spriteWindowBases[2].spriteName = "Base_Frame_Gold";
				_spriteWindowBases[3].spriteName = "Days_Base_Gold";
				_spriteWindowBases[4].spriteName = "Days_Base_Gold";
				break;
			}
			
			//バナーがあるバナー画像吹き込む
			if( _atlasBanners[ indexLoginBonus ] != null ) {
				uint bannerID;
				Table.BannerTable.GetIDByRelationID( _currentID, out bannerID );
				
				// _atlasBanners is indexed by the raw data index, not the display position, so it
				// runs parallel to _loginBonusDatas. A null entry leaves the banner as it was.
				_banner.atlas = _atlasBanners[ indexLoginBonus ];
				_banner.spriteName = BannerBasicTextureLoader.GetSpriteNameLoginBonus( bannerID );
			}
		}
	}
}
