/*
 * Builds the record screen with three categories (characters, monsters and foods), taking each
 * list from a dictionary table at one captured server time. Each list goes to its category
 * component, and icon textures are queued. Start does the synchronous setup and then launches the
 * Initialize coroutine, which builds each category's list in turn; Update then starts the fade-in
 * once the root menu reports its scene settings ready. The root menu's down button saves record
 * data if any category reports a changed backup. Info windows opened through OpenWindow route
 * their close result back to the category that opened them.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Evlalin;

using Table;
using MinoType;

using UnityEngine;
using Game;
using Game.Prefab;
using RootMenuAddtiveScene;

namespace RecordScene
{
	//===========================================================
	//
	//RecordSceneRoot
	//
	//===========================================================
	public class Root : Game.RootMenuSceneRoot
	{
		//------------------------------------------
		//
		//public
		//
		//------------------------------------------

		//定数(enum)
		public enum WindowType
		{
			/// <summary>
			/// These values double as window indices in the window manager, because OpenWindow
			/// passes the cast value straight to ShowWindow.
			/// </summary>
			CharaInfo = 0,	//キャラクター情報ウインドウ(0)
			MonsterInfo,	//モンスター情報ウインドウ(1)
			FoodInfo,		//料理情報ウインドウ(2)

			/// <summary>
			/// Max stands for no open window, and WindowCloseReactionFunction has no case for it.
			/// </summary>
			Max
		}

		//構造体

		//クラス

		//------------------------------------------

		//private

		//定数(enum)
		enum Phase
		{
			Start = 0,			//スタート
			Initializing,		//初期化中(1)
			StartFadeIn,		//フェードイン開始(2)
			MainLoop,			//メインループ(3)
			End,				//終了(4)
		}
		enum Category
		{
			Character = 0,	//キャラクター(0)
			Monster,		//モンスター(1)
			Food,			//料理(2)

			Max
		}

		//変数(SerializeField)
		[SerializeField]
		private Evlalin.WindowManager _windowManager = null;

		/// <summary>
		/// Indexed by Category, so Initialize's choice of index 0 selects the character tab.
		/// </summary>
		[SerializeField]
		private UIToggle[] _toggles = new UIToggle[(int)Category.Max];
		
		[SerializeField]
		private CategoryChara _categoryChara		= null;

		[SerializeField]
		private CategoryMonster _categoryMonster	= null;

		[SerializeField]
		private CategoryFood _categoryFood			= null;

		//変数(private)

		Phase _phase		= Phase.Start;

		WindowType _currentWindowType	= WindowType.Max;

		List<DropdownListChara.ItemData> _masterCharaItemData		= null;
		List<DropdownListMonster.ItemData> _masterMonsterItemData	= null;
		List<DropdownListFood.ItemData> _masterFoodItemData			= null;

		/// <summary>
		/// Captured once in Start so that all three open lists are judged against the same moment.
		/// </summary>
		DateTime _baseTime;

		//------------------------------------------
		//
		//関数
		//
		//------------------------------------------

		//------------------------------------------
		//
		//overrode
		//
		//------------------------------------------
		override protected void Start()
		{
			// Set before LoadTextures queues any delayed icon loads.
			TextureLoader<IconTextureLoader>.SetDelayLoadingMax( 15 );

			_baseTime = GameNetworkManager.GetNowTime();

			base.Start();

			_phase = Phase.Start;

			_windowManager.Initialize( null );

			// The lists are built before the category Initialize calls and LoadTextures, because
			// both of those read them.
			_masterCharaItemData = GenerateCharaItemData( _baseTime );
			_masterMonsterItemData = GenerateMonsterItemData( _baseTime );
			_masterFoodItemData = GenerateFoodItemData( _baseTime );

			_categoryChara.Initialize( this , _masterCharaItemData);
			_categoryMonster.Initialize( this , _masterMonsterItemData );
			_categoryFood.Initialize( this , _masterFoodItemData );
			LoadTextures();

			//ボタンコールバック登録
			RootMenu.GetInstance().SetDownButtonCoroutine( RootMenuDownButtonCoroutine );

			// Setup continues across frames from here, and Update stays idle in Start and
			// Initializing until the coroutine sets StartFadeIn.
			StartCoroutine( Initialize() );
		}

		//更新
		override protected void Update()
		{
			base.Update();

			switch( _phase )
			{
			case Phase.Start:
				{
				}
				break;

			case Phase.Initializing:
				{
				}
				break;

			// Checked every frame until the root menu is ready; the phase then moves to MainLoop
			// so the fade is started only once.
			case Phase.StartFadeIn:
				{
					//Common Scene 設定完了待ち
					if( RootMenu.GetInstance().IsSceneSettingAvailable() == true )
					{
						SceneManager.GetInstance().SetSceneFadeInStart();

						_phase = Phase.MainLoop;
					}
				}
				break;

			case Phase.MainLoop:
				{
					//処理なし
				}
				break;

			case Phase.End:
				{
				}
				break;
			}
		}

		private IEnumerator RootMenuDownButtonCoroutine()
		{
			// Each UpdateBackup is called whatever the earlier results were, unlike with ||, so
			// all three categories refresh their backups and a single save covers every change.
			bool bSave = false;

			//情報更新チェック
			bSave = _categoryChara.UpdateBackup() ? true : bSave;
			bSave = _categoryMonster.UpdateBackup() ? true : bSave;
			bSave = _categoryFood.UpdateBackup() ? true : bSave;

			if( bSave )
			{
				//データセーブ
				Backup.BackupData.recordInfo.Save();
			}

			yield break;
		}

		IEnumerator Initialize()
		{
			// Guard so that starting the coroutine again after setup has begun does nothing.
			if( _phase != Phase.Start )
			{
				yield break;
			}

			_phase = Phase.Initializing;
			// Waits one frame before the lists are built.
			yield return 0;

			// The lists are set up one after another, and each coroutine finishes before the next
			// starts.
			yield return StartCoroutine( _categoryChara.SetupList() );
			yield return StartCoroutine( _categoryMonster.SetupList() );
			yield return StartCoroutine( _categoryFood.SetupList() );

			// Selects the character tab by default once all lists exist.
			_toggles[0].value = true;

			_phase = Phase.StartFadeIn;

			yield break;
		}

		List<DropdownListChara.ItemData> GenerateCharaItemData( DateTime time )
		{
			List<DropdownListChara.ItemData> masterList = new List<DropdownListChara.ItemData>();

			List<uint> charaIDs = CharaDictionaryTable.GetOpenList( time );

			for( int i = 0; i < charaIDs.Count; ++i )
			{
				uint charaID = charaIDs[i];
				uint targetID = Defines.InvalidID;
				bool bHave = false;

				// Replaces the dictionary ID with the ID whose picture and owned flag the entry
				// should show.
				GetTargetCharaID( charaID, ref targetID, ref bHave );

				masterList.Add( new DropdownListChara.ItemData( i , targetID , bHave ) );
			}

			return masterList;
		}

		/// <summary>
		/// Picks whether a character or its next limit-break form represents the entry. With no
		/// next form, the base is shown with its own flag. If the next form's graphic differs, the
		/// next form is shown only once owned, and otherwise the base is shown. If the graphics
		/// match, the next form is shown and counts as owned when either one is. For example, base
		/// owned, next not owned and the same graphic give the next ID with bHave true.
		/// </summary>
		void GetTargetCharaID( uint charaID , ref uint refTargetID , ref bool refbHave )
		{
			//元のキャラクターの絵を取得
			uint baseGraphicID = CharaTable.GetCharaGraphicID( charaID );
			bool bBaseHave = Backup.BackupData.recordInfo.IsGetCharacterID( charaID );

			//次回限界突破先キャラクターIDを取得
			uint nextlbCharaID = CharaTable.GetLimitBleakNextCharaID( charaID );

			//リストにない場合
			if( nextlbCharaID == Defines.InvalidID )
			{
				refTargetID = charaID;
				refbHave = bBaseHave;
				return;
			}

			//限界突破先キャラクターを取得しているか？
			bool bNextLBHave = Backup.BackupData.recordInfo.IsGetCharacterID( nextlbCharaID );

			uint nextCharaGraphicID = CharaTable.GetCharaGraphicID( nextlbCharaID );

			//アイコン／SD絵が変わっているか？
			if( baseGraphicID != nextCharaGraphicID )
			{
				//キャラクター表示するアイコンが変わった
				if( bNextLBHave == true )
				{
					refTargetID = nextlbCharaID;
					refbHave = bNextLBHave;
					return;
				}
				else
				{
					//まだ取得していないので元を表示する
					//表示するアイコンは変わるが
					refTargetID = charaID;
					refbHave = bBaseHave;
					return;
				}
			}

			//アイコンが変わっていないので、取得フラグを付けられる方で表示する
			refTargetID = nextlbCharaID;
			refbHave = (bNextLBHave || bBaseHave);
		}

		List<DropdownListMonster.ItemData> GenerateMonsterItemData( DateTime time )
		{
			List<DropdownListMonster.ItemData> masterList = new List<DropdownListMonster.ItemData>();

			List<uint> monsterIDs = MonsterDictionaryTable.GetOpenList( time );

			for( int i = 0; i < monsterIDs.Count; ++i )
			{
				masterList.Add( new DropdownListMonster.ItemData( i, monsterIDs[i] ) );
			}

			return masterList;
		}

		List<DropdownListFood.ItemData> GenerateFoodItemData( DateTime time )
		{
			List<DropdownListFood.ItemData> masterList = new List<DropdownListFood.ItemData>();

			List<uint> foodIDs = FoodDictionaryTable.GetOpenList( time );

			for(int i = 0; i < foodIDs.Count; ++i )
			{
				masterList.Add( new DropdownListFood.ItemData( i, foodIDs[i] ) );
			}

			return masterList;
		}

		public void WindowCloseReactionFunction(int buttonIndex)
		{
			Evlalin.Debug.Log( "call WindowCloseReactionFunction : buttonIndex" + buttonIndex );

			// Passes the close button index to the category whose window OpenWindow opened last.
			switch( _currentWindowType )
			{
			case WindowType.CharaInfo:
				{
					_categoryChara.WindowCloseReactionFunction( buttonIndex );
				}
				break;

			case WindowType.MonsterInfo:
				{
					_categoryMonster.WindowCloseReactionFunction( buttonIndex );
				}
				break;

			case WindowType.FoodInfo:
				{
					_categoryFood.WindowCloseReactionFunction( buttonIndex );
				}
				break;
			}

			// Reset so that a later call without a new OpenWindow forwards to no category.
			_currentWindowType = WindowType.Max;
		}


		void LoadTextures()
		{
			//プレイヤー保有キャラクターID配列
			List<uint> haveCharaIDs = new List<uint>();
			List<uint> unlockCharaIDs = new List<uint>();

			int loadCount = 0;

			// Graphic IDs are grouped with owned characters first and unowned after, so owned
			// icons are queued earliest.
			for( int i = 0; i < _masterCharaItemData.Count; ++i )
			{
				uint graphicID = CharaTable.GetCharaGraphicID( _masterCharaItemData[i].charaID );

				if( _masterCharaItemData[i].bHave == true )
				{
					haveCharaIDs.Add( graphicID );
				}
				else
				{
					unlockCharaIDs.Add( graphicID );
				}
			}

			haveCharaIDs.AddRange( unlockCharaIDs );

			//キャラクター・モンスター・料理のうち、最大数を要素数とする
			loadCount = Mathf.Max( haveCharaIDs.Count, _masterMonsterItemData.Count );
			loadCount = Mathf.Max( loadCount, _masterFoodItemData.Count );

			for( int i = 0; i < loadCount; ++i )
			{
				if( i < haveCharaIDs.Count )
				{
					TextureLoader<IconTextureLoader>.DelayLoadAsyncTexture( haveCharaIDs[i] );
				}

				if( i < _masterMonsterItemData.Count )
				{
					TextureLoader<IconTextureLoader>.DelayLoadAsyncTexture( _masterMonsterItemData[i].monsterID );
				}

				if( i < _masterFoodItemData.Count )
				{
					TextureLoader<IconTextureLoader>.DelayLoadAsyncTexture( _masterFoodItemData[i].foodID );
				}
			}
		}



		public Window OpenWindow( WindowType type )
		{
			// Remembered so the close callback knows which category to notify.
			_currentWindowType = type;
			return _windowManager.ShowWindow( (int)_currentWindowType );
		}
	}
}
