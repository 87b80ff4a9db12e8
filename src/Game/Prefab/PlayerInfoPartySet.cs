/*
 * Builds and fills a party panel on the player info screen. Initialize runs once: it clones a
 * character icon into the master character slot and one equipment icon per slot, each taking its
 * placeholder's layer and depth. It then clones the master character slot until the page holds
 * Defines.PartyMyCharaNum slots, repositions the grid and has the page collect its slot
 * components. Set builds one Character per party position from the network response and hands the
 * array to the page. It then shows the page's attack, defence and HP totals, the two challenge
 * dungeon floors and the reached area with its difficulty badge. Initialize builds the slots that
 * Set later fills through the page.
 */
using UnityEngine;

namespace Game.Prefab
{
	
	/// <summary>
	/// プレイヤー情報パーティーセットコンポーネント.
	/// </summary>
	public class PlayerInfoPartySet : MonoBehaviour
	{
		
		[SerializeField]
		private PartySetPage _masterPartySetPage;	//! パーティーセットページ
		[SerializeField]
		private PartySetCharaSlot _masterCharaSlot;	//! キャラスロット
		[SerializeField]
		private Game.Utility.CharaEquipments _masterEquipments;	//! 装備スロット群
		[SerializeField]
		private UILabel _attack;	//! 攻撃力
		[SerializeField]
		private UILabel _defence;	//! 防御力
		[SerializeField]
		private UILabel _maxHp;	//! ＨＰ
		[SerializeField]
		private UILabel _challengeFloor;	//! 挑戦ダンジョン
		[SerializeField]
		private UILabel _challengeFloor2;	//! 挑戦ダンジョン2
		[SerializeField]
		private UILabel _areaTitle;	//! 挑戦エリアタイトル
		[SerializeField]
		private UILabel _areaName;	//! 挑戦エリア名
		[SerializeField]
		private UISprite _areaDifficulty;	//! 挑戦エリアの難易度画像
		[SerializeField]
		private GameObject _targetCharaIcon;	//! キャラアイコン
		[SerializeField]
		private GameObject[] _targetEquipmentIcons;	//! 装備アイコン群
		
		/// <summary>
		/// Party characters built by Set, always Defines.PartyMyCharaNum long once Set has run;
		/// null before that.
		/// </summary>
		private Character[] _gameCharactors;							//! ゲーム管理キャラ群
		
		
		/// <summary>
		/// Gives callers the page that holds the cloned character slots.
		/// </summary>
		public PartySetPage masterPartySetPage { get { return _masterPartySetPage; } }
		
		/// <summary>
		/// 生成.
		/// </summary>
		private void Awake()
		{
			// Every serialized reference must be assigned in the prefab, because Initialize and
			// Set dereference each one without further checks.
			Evlalin.Debug.Assert( _masterPartySetPage != null );
			Evlalin.Debug.Assert( _masterCharaSlot != null );
			Evlalin.Debug.Assert( _masterEquipments != null );
			Evlalin.Debug.Assert( _attack != null );
			Evlalin.Debug.Assert( _defence != null );
			Evlalin.Debug.Assert( _maxHp != null );
			Evlalin.Debug.Assert( _challengeFloor != null );
			Evlalin.Debug.Assert( _challengeFloor2 != null );
			Evlalin.Debug.Assert( _areaTitle != null );
			Evlalin.Debug.Assert( _areaName != null );
			Evlalin.Debug.Assert( _areaDifficulty != null );
			Evlalin.Debug.Assert( _targetCharaIcon != null );
			Evlalin.Debug.Assert( _targetEquipmentIcons != null );
			// Initialize indexes this array by equipment slot, from 0 up to
			// Defines.CharacterEquipmentSlotNum, so the lengths must match.
			Evlalin.Debug.Assert( _targetEquipmentIcons.Length == Defines.CharacterEquipmentSlotNum );
				
		}
		/// <summary>
		/// 初期化.
		/// </summary>
		public void Initialize( GameObject masterCharaIcon,	//! キャラアイコンのマスターオブジェクト
		                       GameObject masterEquipmentIcon,	//! 装備アイコンのマスターオブジェクト
		                       GameObject window			//! ウィンドウオブジェクト
		                       )
		{
			//キャラアイコン
			Evlalin.ReleaseButton button;
			// The icon is cloned from the caller's master prefab and placed under
			// _targetCharaIcon. It gets a ReleaseButton so a long press can be told apart from a
			// tap, then it is registered with the master slot.
			IconChara icon;
			//キャラアイコン
			{
				//生成
				GameObject clone = (GameObject)Instantiate( masterCharaIcon );
				//アイコンコンポーネント取得
				icon = clone.GetComponent<IconChara>();
				//コンポーネント生成
				button = icon.gameObject.AddComponent<Evlalin.ReleaseButton>();
				//ウィンドウ設定
				icon.SetMessageParameter( window, "OpenWindowCharaInfo", string.Empty );
				//ダイアログ遅延オン
				icon._isDelay = true;
				//ボタンコンポーネント有効にする
				button.enabled = true;
				// The button sends its messages to the icon itself.
				button._messageSendObject = icon.gameObject;
				// An empty click method name means a short tap sends nothing through this button;
				// only the release after a long press sends ReactionLongPress.
				button._methodNameClick = string.Empty;
				button._methodNameRelease = "ReactionLongPress";
				
				//親子関係を設定
				clone.transform.SetParent( _targetCharaIcon.transform, false );
				
				//レイヤー設定
				Evlalin.Utility.SetLayerChildrenAll( clone, _targetCharaIcon.layer );
								
				
				//デプス設定
				icon.SetDepth( _targetCharaIcon.GetComponent<UIWidget>().depth, 8, 9, 11 );
				
				//ページに設定
				_masterCharaSlot.SetCharaIcon( icon );
			}
			
			
			//装備アイコン
			{
				// Each equipment icon copies layer, depth, local position and scale from the
				// placeholder at the same index. Position and scale are applied after SetIcon, so
				// they are relative to whatever parent the clone has at that point.
				for( int i = 0; i < Defines.CharacterEquipmentSlotNum; i++ )
				{
					//生成
					GameObject clone = (GameObject)Instantiate( masterEquipmentIcon );
					//アイコンコンポーネント取得
					IconEquipment equipment = clone.GetComponent<IconEquipment>();
					//ウィンドウ設定
					equipment.SetMessageParameter( window, "OpenBalloonEquipment", "CloseBalloonEquipment" );
					//バルーン設定
					equipment.SetOffsetToBalloon( 50.0f );
					//ダイアログ遅延オン
					equipment._isDelay = true;
					
					//レイヤー設定
					Evlalin.Utility.SetLayerChildrenAll( clone, _targetEquipmentIcons[i].layer );
					
					//デプス設定
					clone.GetComponent<UIWidget>().depth = _targetEquipmentIcons[i].GetComponent<UIWidget>().depth;
					
					//ページに設定
					_masterEquipments.SetIcon( i, clone );
					
					//座標設定
					clone.transform.localPosition = _targetEquipmentIcons[i].transform.localPosition;
					//スケール設定
					clone.transform.localScale = _targetEquipmentIcons[i].transform.localScale;
				}
			}
			
			
			//スロットを増やす
			for( int i = 0; i < Defines.PartyMyCharaNum; i++ )
			{
				//１体目はマスターを使用するので生成しない
				if( i == 0 )
				{
					// Slot 0 is the master slot that already exists, so only PartyMyCharaNum - 1
					// clones are made; with 3 party members, indices 1 and 2 produce two clones.
					continue;
				}
				
				//生成
				GameObject clone = (GameObject)Instantiate( _masterCharaSlot.gameObject );
				//親子関係設定
				clone.transform.SetParent( _masterPartySetPage.transform, false );
				//レイヤー設定
				Evlalin.Utility.SetLayerChildrenAll( clone.gameObject, _masterCharaSlot.gameObject.layer );
				
			}
			//リポジショニング
			_masterPartySetPage.grid.Reposition();
			
			//スロット群を取得
			_masterPartySetPage.GetCharaSlotComponents();
			
			//無効なスロットを非表示にする
			_masterPartySetPage.SetInvalidCharaSlots( 0 );
			
			
		}
		
		/// <summary>
		/// 設定.
		/// </summary>
		public void Set( GameNetworkCommand.ResponseUserPlayer networkResponse,		//! プレイヤー情報プロフィールのレスポンスデータ
		                Evlalin.ProgramText textWindow	// 汎用テキストを使うために渡す.
		                )
		{
			//ゲーム管理キャラ生成
			_gameCharactors = new Character[Defines.PartyMyCharaNum];
			// i is declared outside the loop so the padding loop below continues where the
			// response data ended. For example, with 2 received characters and PartyMyCharaNum 3,
			// index 2 is filled with an empty character.
			int i = 0;
			for(; i < networkResponse._partyCharaDatas.Length; i++ )
			{
				// Each received entry becomes a Character built from profile data, in response
				// order.
				_gameCharactors[i] = Character.CreateFromPlayerInfoProfileChara( networkResponse._partyCharaDatas[i] );
			}
			//足りない部分を空データで埋める
			for(; i < Defines.PartyMyCharaNum; i++ )
			{
				// Padding characters use Defines.InvalidID and an empty equipment set, so every
				// array position is non-null.
				_gameCharactors[i] = Character.CreateFromManagementChara( Defines.InvalidID, Game.Utility.CharaEquipments.CreateEmptyEquipmets() );
			}
			
			//ページ設定
			_masterPartySetPage.Set( 0, _gameCharactors );
			// The page computes totals from the characters here; GetAttack, GetDefence and GetHP
			// below read those totals, so this call must come first.
			_masterPartySetPage.UpdateBattleParameter( _gameCharactors );
			
			//バトルパラメータ設定
			_attack.text = _masterPartySetPage.GetAttack().ToString();
			_defence.text = _masterPartySetPage.GetDefence().ToString();
			_maxHp.text = _masterPartySetPage.GetHP().ToString();
			
			_areaTitle.text = _areaTitle.text;

			//挑戦ダンジョン設定
			_challengeFloor.text = GetChallengeDungeonFloorText( networkResponse._challengeDungeonReachingFloor.value, textWindow );
			// The second challenge dungeon uses the same floor text rule as the first.
			_challengeFloor2.text = GetChallengeDungeonFloorText( networkResponse._challengeDungeon2ReachingFloor.value, textWindow );

			//挑戦エリア設定
			if( networkResponse._progressAreaID.value == Defines.InvalidID )
			{
				// Defines.InvalidID means no area has been reached: the name shows "--" and the
				// difficulty badge is hidden.
				_areaName.text = "--";
				_areaDifficulty.gameObject.SetActive( false );
			}
			else
			{
				_areaName.text = Table.AreaTable.GetName( networkResponse._progressAreaID.value );
				// Only Normal and Hard areas show a badge, each with its own sprite; any other
				// area type hides the badge.
				switch( Table.AreaTable.GetAreaType( networkResponse._progressAreaID.value ) )
				{
				case MinoType.AreaType.Normal:
					_areaDifficulty.gameObject.SetActive( true );
					_areaDifficulty.spriteName = "window_player_info_normal";
					break;
				case MinoType.AreaType.Hard:
					_areaDifficulty.gameObject.SetActive( true );
					_areaDifficulty.spriteName = "window_player_info_hard";
					break;
				default:
					_areaDifficulty.gameObject.SetActive( false );
					break;
				}
			}
		}
		
		/// <summary>
		/// Floor 0 yields the "no floor" program text. Any other value yields the floor text with
		/// the number passed as a format argument, so floor 12 is shown through
		/// ChallengeDungeonFloor with 12.
		/// </summary>
		private string GetChallengeDungeonFloorText( int floor, 			//!< フロア
		                                          Evlalin.ProgramText textWindow		// 汎用テキストを使うために渡す.
		                                          )
		{
			if( floor == 0 )
			{
				return textWindow.GetText( (uint)WindowProgramText.Program_Text.ChallengeDungeonNoFloor, false );
			}
			else
			{
				return textWindow.GetText( (uint)WindowProgramText.Program_Text.ChallengeDungeonFloor, false, floor );
			}
		}
	}
	
}
