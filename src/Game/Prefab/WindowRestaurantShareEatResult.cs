/*
 * Displays the result of a character eating shared food: an animated nutrient graph, a
 * nutrient-total band colored by the food's nutrient type, and, when the level rose, a
 * before/after comparison of level, battle parameters and skill. SetInfo fills everything from the
 * saved restaurant info and starts a sequence that Update advances each frame. The sequence waits
 * for the window to open, plays the graph, and swaps Skip for OK; on a level-up it first plays a
 * change animation and a short ME. Pressing OK starts an event phase that opens a point window,
 * plus a reward window when rewards exist, for each event ID through _receiveManager. It waits for
 * each window to close, then hides the graphs and closes.
 */
using UnityEngine;

namespace Game.Prefab
{
	public class WindowRestaurantShareEatResult : Evlalin.Window
	{
		[System.Serializable]
		private struct ButtonInfo
		{
			public UIButton		button;
			public BoxCollider	collider;
			public UISprite		sprite;
			public Animator		animator;

			/// <summary>
			/// Switches the button, its collider and its sprite together, so a hidden button also
			/// stops taking clicks; enabling also resets the button to its normal visual state.
			/// </summary>
			public void SetEnable( bool enable )
			{
				button.enabled = enable;
				collider.enabled = enable;
				sprite.enabled = enable;
				if( enable == true ){ button.SetState( UIButtonColor.State.Normal, true ); }
			}
		}

		[System.Serializable]
		private struct LevelInfo
		{
			public UILabel labelLevel;
			public UILabel labelMaxLevel;
		}

		[System.Serializable]
		private struct BattleParameterInfo
		{
			public UILabel	labelHP;
			public UILabel	labelAttack;
			public UILabel	labelDeffence;
		}

		[System.Serializable]
		private struct CharaSkillInfo
		{
			public UILabel labelSkillName;
			public UILabel labelSkillChargeNum;
			public UILabel labelSkiilText;
			public UILabel labelSkillGrowUpType;
		}
		
		/// <summary>
		/// Steps of the Update state machine. The declaration order matters: PushButtonSkipCallback
		/// compares with less-than, so Boot and Wait_WindowOpen are the steps that ignore Skip.
		/// </summary>
		private enum Sequense
		{
			Boot = 0,

			Wait_WindowOpen,
			Wait_AddNutrient,
			Wait_ChangeLevelUp,
			Polling,

			Wait_GetEvent,
			WaitOpeningEventPoint,
			WaitOpeningEventReward,
			CheckNextEvent,
			End,
		}

#region プロパティ
#region Prefab参照プロパティ
		[SerializeField]	[Tooltip("")]	[Header("●Prefab Property")]	private GameObject _prefabNutrientGraph;	// 栄養管理値を表示するGraphプレハブ
		[SerializeField]	[Tooltip("")]									private GameObject _prefabIconChara;		// キャラIconPrefab
#endregion	// Prefab参照プロパティ
#region オブジェクト参照プロパティ
		[SerializeField]	[Tooltip("")]	[Header("●Object Property")]	private GameObject _rootNutrientGraph;		// 栄養管理値を表示するGraphプレハブ
		[SerializeField]	[Tooltip("")]									private GameObject _rootCharaIcon;			// キャラIconPrefab

		[SerializeField]	[Tooltip("")]									private UISprite _spriteNutrientBand;		// 栄養バンド
		[SerializeField]	[Tooltip("")]									private UILabel _labelNumNutrientBand;		// 栄養バンドの値
		[SerializeField]	[Tooltip("")]									private Evlalin.ProgramText _programTextSkillGrowth;
#endregion	// オブジェクト参照プロパティ
#region LevelUpWindowプロパティ
		[SerializeField]	[Tooltip("")]	[Header("●LevelUpWindow Property")]	private LevelInfo _beforeLevel;					// レベルアップ前Window:レベルInfo
		[SerializeField]	[Tooltip("")]									private LevelInfo _afterLevel;

		[SerializeField]	[Tooltip("")]	private BattleParameterInfo _beforeBattleParameterInfo;		// レベルアップ前Window:キャラ情報
		[SerializeField]	[Tooltip("")]	private BattleParameterInfo _afterBattleParameterInfo;

		[SerializeField]	[Tooltip("")]	private CharaSkillInfo _beforeSkillInfo;		// レベルアップ前Window:スキル情報
		[SerializeField]	[Tooltip("")]	private CharaSkillInfo _afterSkillInfo;

		//スキルLvUPエフェクト
		[SerializeField]	[Tooltip("")]	private Animator _animatorLevelUpEff;	// スキルLv初期化エフェクトのAnimator

		/// <summary>
		/// Set by SetInfo when eating raised the level. It routes the flow through
		/// Wait_ChangeLevelUp and delays the OK button until after the ME.
		/// </summary>
		[System.NonSerialized]	public bool _levelUpSequense = false;

		[System.NonSerialized]	public IconChara _componentIconChara;
		[System.NonSerialized]	public NutrientGraphController _componentNutrientGraph;

		[System.NonSerialized]	private NutrientGraphController.DrawNutrientParameterForRestaurantEatScene _infoNutrientParameter = new NutrientGraphController.DrawNutrientParameterForRestaurantEatScene();

		[System.NonSerialized]	private Sequense _sequense = Sequense.Boot;	// シーケンス制御変数
		/// <summary>
		/// Used as a flag: 0 means the Skip button's out animation has started and Update should
		/// watch for its end; -1 means there is nothing to watch.
		/// </summary>
		[System.NonSerialized]	private int _animeStateHash = -1;					// チェンジボタンのアニメーションで変更を入れる際に使用
		[System.NonSerialized]	private bool _isPlayStartME = false;		// 再生開始開始Ｍｅを再生しているかどうか
		[System.NonSerialized]	private bool _isComplatePlayME = false;		// レベルアップ時のＭｅの再生が完了しているかどうか
		/// <summary>
		/// Guards the Skip-to-OK swap in Update so it runs at most once.
		/// </summary>
		[System.NonSerialized]	private bool _isComplateChangeButton = false;
		[System.NonSerialized]	private System.DateTime _startTimePlayME;	// レベルアップ時のＭｅの再生を開始した時間
#endregion	// LevelUpWindowプロパティ
#region レベルアップイベントダンジョンプロパティ
		/// <summary>
		/// _listEventID and _listBeforePoint are read with the same index, so they must stay the
		/// same length and order.
		/// </summary>
		[System.NonSerialized]	public System.Collections.Generic.List<uint> _listEventID = new System.Collections.Generic.List<uint>();	// ポイント増加したイベントIDリスト
		[System.NonSerialized]	public System.Collections.Generic.List<int> _listBeforePoint = new System.Collections.Generic.List<int>();

		[System.NonSerialized]	public GameNetworkCommand.ResponseUserEventList _reserveEventData = null;		// サーバから返却されたイベントデータを一時的に保持する
		/// <summary>
		/// Every ID in _listEventID needs an entry here, because the event steps read it with the
		/// dictionary indexer.
		/// </summary>
		[System.NonSerialized]	public System.Collections.Generic.Dictionary< uint , System.Collections.Generic.List< PlayData.EventData.AcquiredRewardInfo > > _rewardInfo =
				new System.Collections.Generic.Dictionary< uint , System.Collections.Generic.List< PlayData.EventData.AcquiredRewardInfo > >();

		/// <summary>
		/// Position in _listEventID of the event being shown. It is reset to 0 when the event phase
		/// starts and advanced in CheckNextEvent.
		/// </summary>
		[System.NonSerialized]	private int _referEventDataIndex = 0;
		[System.NonSerialized]	public bool _isAddEventPoint = false;
		[System.NonSerialized]	public bool _isComplateGetEventData = false;
#endregion	// レベルアップイベントダンジョンプロパティ
#region 上記３項目以外を持たないプロパティ
		[SerializeField]	[Tooltip("")]	private ButtonInfo _buttonSkip = new ButtonInfo();
		[SerializeField]	[Tooltip("")]	private ButtonInfo _buttonOK = new ButtonInfo();

		[SerializeField]	[ColorUsage(true)]	[Tooltip("")]	public Color32 _colorLabelChargeNumNormal = new Color32();
		[SerializeField]	[ColorUsage(true)]	[Tooltip("")]	public Color32 _colorLabelChargeNumUpper = new Color32();

		[SerializeField]	[Tooltip("")]	private Evlalin.WindowManager _receiveManager = null;
#endregion	// 上記３項目以外を持たないプロパティ
#endregion	// プロパティ

#region 共通処理
		/// <summary>
		/// Hides both graphs held by the graph controller and parks the sequence in End so Update
		/// does nothing more, then closes with result 0. It needs the graph controller created in
		/// SetInfo.
		/// </summary>
		private void CommonProcessWindowClose()
		{
			_componentNutrientGraph._componentCurrentGraph.gameObject.SetActive( false );
			_componentNutrientGraph._componentEatSceneGraph.gameObject.SetActive( false );
			_sequense = Sequense.End;
			_manager.CloseWindow( 0 );
		}
#endregion	// 共通処理

#region イベントデータ取得用
		/// <summary>
		/// Collects the IDs of opened events into a request parameter and branches only on how many
		/// there are. With at least one ID it marks the data as received and moves to
		/// Wait_GetEvent, where Update opens the event windows. With none it also marks the data as
		/// received and closes at once. Both branches set the completion flag, which makes later OK
		/// presses return early.
		/// </summary>
		private void GetEventData()
		{
			Evlalin.Debug.Log("SceneState.WaitDataReceive -> SceneState.WaitGetEventPoint");

			Network.NetworkCommand.RequestUserEventList param = new Network.NetworkCommand.RequestUserEventList();

			param.eventID = PlayData.EventData.GetOpenedEventList().ToArray();
			
			if( param.eventID.Length > 0 )
			{
				_isComplateGetEventData = true;
				_sequense = Sequense.Wait_GetEvent;
				return;
			}
			else
			{
				_isComplateGetEventData = true;
				CommonProcessWindowClose();
				return;
			}
		}
#endregion	// イベントデータ取得用

#region ＭＥ再生
		public void PlayME()
		{
			Evlalin.SoundManager.PlayME( "SE_TOWN_LEVEL_UP" );
			// Records the start time that IsPlayMETimeOver measures against, so PlayME must run
			// before that check.
			_startTimePlayME = System.DateTime.Now;
		}

		public bool IsPlayMETimeOver()
		{
			// Wall-clock check: if PlayME ran at time t, this returns false until t + 0.25 seconds
			// and true from then on, whatever the frame rate.
			return ( System.DateTime.Now - _startTimePlayME ).TotalSeconds >= 0.25;
		}
#endregion	// ＭＥ再生

#region ボタンイベント
		// スキップボタンが押下された
		public void PushButtonSkipCallback()
		{
			// Relies on the enum order, so presses during Boot and Wait_WindowOpen are ignored.
			if( _sequense < Sequense.Wait_AddNutrient )								{ return; }	// 指定したシーケンス以前はチェックしない
			// Once the graph state is End, Update drives the transition itself, so Skip has
			// nothing left to cut short.
			if( _infoNutrientParameter.State == NutrientGraphController.DrawNutrientParameterForRestaurantEatScene.GraphState.End )	{ return; }	// グラフ再生が終了している場合、チェックしない

			// 再生中の演出をスキップさせる
			//	演出スキップ通知：グラフ
			_componentNutrientGraph.SkipAnimation();

			//	演出スキップ通知：ボタン
			_buttonSkip.button.enabled = false;
			// Only the component and collider are disabled; the Skip button stays visible until
			// Update hides it after its out animation.
			_buttonSkip.collider.enabled = false;

			//	演出スキップ通知：レベルアップエフェクト
			_animatorLevelUpEff.Stop();
			// Stopping the effect and deactivating its object keeps it from playing on over the
			// later steps.
			_animatorLevelUpEff.gameObject.SetActive( false );
		}

		// OKボタンが押下された
		public void PushButtonOKCallback()
		{
			// OK acts at most once. It returns while events are already being shown, and also once
			// GetEventData has set the completion flag.
			if( _sequense == Sequense.Wait_GetEvent )	{ return; }	//  待機中の場合、抜けます
			if( _isComplateGetEventData == true )		{ return; } // イベント情報が取得済みの場合、抜けます

			GetEventData();
		}


        // スキップボタンをOKボタンに動的に変更します
        public void ChangeButtonSkipToOK()
        {
			_buttonOK.button.gameObject.SetActive( true );
        }

		// スキップボタンを非表示にします
		public void HideSkipButton()
		{
			_buttonSkip.button.gameObject.SetActive( false );
		}

		public void VisibleOKButton()
		{
			_buttonOK.button.gameObject.SetActive( true );
		}
#endregion	// ボタンイベント

#region グラフLvアップイベント
		/// <summary>
		/// Handed to the graph parameters' Initialize in SetInfo. When called, it flags the graph
		/// level label for a color change and plays the level-up effect on layer 0.
		/// </summary>
		public void GraphLevelUpCallback()
		{
			_infoNutrientParameter._isChangeColorForLabelGraphLevel = true;

			_animatorLevelUpEff.Play( "RestaurantEatScene_Nutrition_Graph_LvupEffect_In" , 0 );
		}
#endregion	// グラフLvアップイベント

#region Set関数
		// 食事したキャラ・栄養情報のセット
		public void SetInfo( uint eatCharaManagementID )
		{
			// All inputs come from the saved restaurant info. A level-up is found by comparing the
			// character's current level with the stored beforeLevel: stored 10 and current 12
			// takes the comparison branch, while equal levels skip it and set only the band, icon
			// and graph.
			PlayData.MenuData.RestaurantInfo restaurantInfo = PlayData.MenuData.GetRestaurantInfo();

			// レベルアップしていたら、レベルアップ前と後の情報をセット
			int beforeLevel = restaurantInfo.beforeLevel.value;
			Character character = Character.CreateFromManagementChara( eatCharaManagementID );
			if( character.level > restaurantInfo.beforeLevel.value )
			{
				_levelUpSequense = true;

				// Replaces the window's close animation with the level-up variant.
				_closeAnimeStateName = "Window_RestaurantShareEat_Result_Close_LvUp";

				// Level関連
				int levelBefore = beforeLevel;
				int levelMaxAfter = Table.CharaTable.GetMaxLevel( character.charaID );

				// スキル関連
				uint skillID = Table.CharaTable.GetCharaSkillID( character.charaID );
				int skillChargeTimeAfter = character.skillChargeTime;
				int skillChargeTimeBefore = 0;

				// BattleParameter
				Table.CharaTable.BattleParameter charaInfo = character.GetBattleParameter(0);

				// SkillGrowthType
				MinoType.SkillGrowthType skillGrowthTypeS = Table.CharaSkillTable.GetSkillGrowthType( Table.CharaTable.GetCharaSkillID( character.charaID ) );
				// param uses the same color for both text entries while paramS gives the second
				// entry a different color. paramS is used only for the after-level skill text of
				// growth type S.
				Table.CharaSkillTable.TextColorData param = new Table.CharaSkillTable.TextColorData( new string[]{ "[000000]" , "[000000]" } , 0 , 1 , 0 );
				Table.CharaSkillTable.TextColorData paramS = new Table.CharaSkillTable.TextColorData( new string[]{ "[000000]" , "[00955C]" } , 0 , 1 , 0 );
				MinoType.SkillGrowthType growthType = Table.CharaSkillTable.GetSkillGrowthType( skillID );
				// Any growth type other than S maps to the A text.
				CommonProgramText.SkillGrowthType programType = ( growthType == MinoType.SkillGrowthType.S )
					? CommonProgramText.SkillGrowthType.S : CommonProgramText.SkillGrowthType.A;

				// レベルアップ前画面に情報をセット
				_beforeLevel.labelLevel.text = levelBefore.ToString();
				_beforeLevel.labelMaxLevel.text = levelMaxAfter.ToString();

				// レベルアップ後画面に情報をセット
				_afterLevel.labelLevel.text = character.level.ToString();
				_afterLevel.labelMaxLevel.text = levelMaxAfter.ToString();

				// レベルアップ・バトルパラメータ後のキャラ情報をセット
				_afterBattleParameterInfo.labelAttack.text = charaInfo._attack.value.ToString();
				_afterBattleParameterInfo.labelDeffence.text = charaInfo._deffence.value.ToString();
				_afterBattleParameterInfo.labelHP.text = charaInfo._maxHP.value.ToString();

				// スキルLv後のキャラ情報をセット
				_afterSkillInfo.labelSkillName.text = Table.CharaSkillTable.GetName( skillID );
				_afterSkillInfo.labelSkillChargeNum.text = skillChargeTimeAfter.ToString();
				_afterSkillInfo.labelSkiilText.text = Table.CharaSkillTable.GetTextLevelup( skillID , character.level , beforeLevel , levelMaxAfter , 0 ,
					( ( growthType == MinoType.SkillGrowthType.S ) ? paramS : param ) );

				// スキル - LvUPの内容を変更する
				_afterSkillInfo.labelSkillGrowUpType.text = _programTextSkillGrowth.GetText( (uint)programType );
				SkillGrowthTypeText slgTextAfter = _afterSkillInfo.labelSkillGrowUpType.gameObject.GetComponent<SkillGrowthTypeText>();
				
				if( slgTextAfter != null )
				{
					slgTextAfter.SetSkillGrowthType( skillGrowthTypeS );
				}

				// レベルアップ前・後に情報をセットする事前準備
				character.level = beforeLevel;
				skillChargeTimeBefore = character.skillChargeTime;
				levelBefore = beforeLevel;
				charaInfo = character.GetBattleParameter(0);

				// レベルアップ前画面にバトルパラメータをセット
				_beforeBattleParameterInfo.labelAttack.text = charaInfo._attack.value.ToString();
				_beforeBattleParameterInfo.labelDeffence.text = charaInfo._deffence.value.ToString();
				_beforeBattleParameterInfo.labelHP.text = charaInfo._maxHP.value.ToString();

				// スキルLv前のキャラ情報をセット
				_beforeSkillInfo.labelSkillName.text = Table.CharaSkillTable.GetName( skillID );
				_beforeSkillInfo.labelSkillChargeNum.text = skillChargeTimeBefore.ToString();
				_beforeSkillInfo.labelSkiilText.text = Table.CharaSkillTable.GetTextLevelup( skillID , levelBefore , beforeLevel , levelMaxAfter , 0 , param );

				// スキル - LvUPの内容を変更する
				_beforeSkillInfo.labelSkillGrowUpType.text = _programTextSkillGrowth.GetText( (uint)programType );
				SkillGrowthTypeText slgTextBefore = _beforeSkillInfo.labelSkillGrowUpType.gameObject.GetComponent<SkillGrowthTypeText>();

				if( slgTextBefore != null )
				{
					slgTextBefore.SetSkillGrowthType( skillGrowthTypeS );
				}

				Character chara = character;
				chara.level = restaurantInfo.finalLevel.value;

				_beforeSkillInfo.labelSkillChargeNum.effectColor = _colorLabelChargeNumNormal;

				// Example: with a before charge time of 5 and an after charge time of 4, the after
				// label gets _colorLabelChargeNumUpper. An equal or longer time keeps the normal
				// color, and the before label is always normal.
				if( skillChargeTimeAfter < skillChargeTimeBefore )
				{
					_afterSkillInfo.labelSkillChargeNum.effectColor = _colorLabelChargeNumUpper;
				}else{
					_afterSkillInfo.labelSkillChargeNum.effectColor = _colorLabelChargeNumNormal;
				}
			}

			// --------------------------------------------------//
			// 栄養値	-	栄養値Band情報（テキスト/色）を設定
			// --------------------------------------------------//
			_labelNumNutrientBand.text = restaurantInfo.totalNutrientNum.value.ToString();

			// The band sprite and outline color follow the selected food's nutrient type. A type
			// outside the four cases leaves both as set in the prefab.
			switch( Table.FoodTable.GetGoodNutrientType( restaurantInfo.selectFoodID.value ) )
			{
				case MinoType.GoodNutrientType.Meat:
				{
					_spriteNutrientBand.spriteName = "Nutrition_Meet_Base";
					_labelNumNutrientBand.effectColor = new Color32( 0xBF , 0x00 , 0x3A , 0xFF );
				}	break;
				case MinoType.GoodNutrientType.Fish:
				{
					_spriteNutrientBand.spriteName = "Nutrition_Fish_Base";
					_labelNumNutrientBand.effectColor = new Color32( 0x1D , 0x93 , 0xFF , 0xFF );
				}	break;
				case MinoType.GoodNutrientType.Vegeta:
				{
					_spriteNutrientBand.spriteName = "Nutrition_Vegeta_Base";
					_labelNumNutrientBand.effectColor = new Color32( 0x38 , 0xBF , 0x07 , 0xFF );
				}	break;
				case MinoType.GoodNutrientType.Balance:
				{
					_spriteNutrientBand.spriteName = "Nutrition_Balance_Base";
					_labelNumNutrientBand.effectColor = new Color32( 0x80 , 0x70 , 0x40 , 0xFF );
				}	break;
			}

			// --------------------------------------------------//
			// キャラIcon	-	キャラIcon情報を生成/設定
			// --------------------------------------------------//
			GameObject instanceCharaIcon = GameObject.Instantiate( _prefabIconChara ) as GameObject;

			if( instanceCharaIcon )
			{
				// Parented without keeping the world position, so the icon sits at the root's
				// local origin, pushed to z 1.
				instanceCharaIcon.transform.SetParent( _rootCharaIcon.transform , false );
				instanceCharaIcon.transform.localPosition = new Vector3( 0 , 0 , 1f );
				_componentIconChara = instanceCharaIcon.GetComponent<IconChara>();

				if( _componentIconChara )
				{
					_componentIconChara.SetChara( character.charaID , IconChara.Options.Generate( false , null ) );
				}
			}

			// --------------------------------------------------//
			// 栄養管理値	-	栄養管理値のGraphを生成/設定
			// --------------------------------------------------//
			GameObject instanceNutrientGraph = GameObject.Instantiate( _prefabNutrientGraph ) as GameObject;

			if( instanceNutrientGraph )
			{
				instanceNutrientGraph.transform.SetParent( _rootNutrientGraph.transform , false );
				instanceNutrientGraph.transform.localPosition = new Vector3( 0 , 0 , 1f );
				instanceNutrientGraph.transform.localScale = Vector3.one * 1.0f;

				// PrefabNutrientGraph(Sprite_Lv_Base)の調整
				Transform childLv = instanceNutrientGraph.transform.FindChild( "Sprite_Lv_Base" );
				if( childLv )
				{
					childLv.localScale = new Vector3( 0.8f , 0.8f , 1.0f );
					childLv.localPosition = new Vector3( 6.0f , 185.0f , 1.0f );
				}

				// PrefabNutrientGraph(Sprite_Nutrient_Title_Base)の調整
				Transform childBase = instanceNutrientGraph.transform.FindChild( "Sprite_Nutrient_Title_Base" );
				if( childBase )
				{
					childBase.localScale = new Vector3( 0.7f , 0.7f , 1.0f );
					childBase.localPosition = new Vector3( -150.0f , 109.0f , 1.0f );
				}

				_componentNutrientGraph = instanceNutrientGraph.GetComponent<NutrientGraphController>();

				// The character and its level and nutrient values from before eating are handed to
				// the graph parameters that the controller animates.
				_infoNutrientParameter._character = character;
				_infoNutrientParameter._beforeLevel = restaurantInfo.beforeLevel.value;
				_infoNutrientParameter._beforeNutrientMeat = restaurantInfo.beforeNutrientMeat.value;
				_infoNutrientParameter._beforeNutrientFish = restaurantInfo.beforeNutrientFish.value;
				_infoNutrientParameter._beforeNutrientVegeta = restaurantInfo.beforeNutrientVegeta.value;

				// Passing GraphLevelUpCallback lets a level-up inside the graph trigger this
				// window's effect.
				_infoNutrientParameter.Initialize( GraphLevelUpCallback );

				_componentNutrientGraph.SetEnableColorAnimeForCurrentGraph( true );

				_componentNutrientGraph.InitializeAnimation( _infoNutrientParameter );
			}

			// Sequenseを進行させます
			_sequense = Sequense.Wait_WindowOpen;

			//　OKボタンを非表示にします
			_buttonOK.SetEnable( false );
		}
#endregion	// Set関数

#region イベント系
		public void OpenEventResult()
		{
			// Opens sub-window 0 of _receiveManager for the event at _referEventDataIndex, passing
			// its point value from before.
			WindowEventDungeonResult prefab = _receiveManager.ShowWindow( 0 ) as WindowEventDungeonResult;	// ポイント増加数 表示

			prefab.SetInfo( _listEventID[_referEventDataIndex] , _listBeforePoint[_referEventDataIndex] );
		}

		public void OpenEventReward()
		{
			// Opens sub-window 1 with the reward list stored for the current event ID.
			WindowEventDungeonReward prefab = _receiveManager.ShowWindow( 1 ) as WindowEventDungeonReward;	// ポイント達成報酬情報

			uint eventID = _listEventID[_referEventDataIndex];
			prefab.SetPointNormaParamater( eventID , _rewardInfo[eventID] );
		}
#endregion	// イベント系

#region アニメーション再生
		// 栄養付加待ち再生
		private void PlayAnimationWaitAddNutrient()	{ _animator.Play( "Window_RestaurantShareEat_Result_Wait_Nutrition" ); }
		// 切り替え再生
		private void PlayAnimationChangeLevelUp()	{ _animator.Play( "Window_RestaurantShareEat_Result_Change" ); }
		// 待ち再生
		private void PlayAnimationWaitLevelUp()		{ _animator.Play( "Window_RestaurantShareEat_Result_Wait_LvUp" ); }
#endregion	// アニメーション再生

		protected override void Start()
		{
			base.Start();
			// The sub-window manager gets this window's scene root before it is initialized, so
			// event windows belong to the same scene.
			_receiveManager._sceneRoot = _manager._sceneRoot;
			InitializePileUpManager( _receiveManager );
		}

		protected override void Update()
		{
			base.Update();

			// Watches the Skip out animation started in Wait_AddNutrient. When its normalized time
			// reaches 1, Skip is hidden and, without a level-up, OK is enabled and animated in
			// here. With a level-up, OK appears from Wait_ChangeLevelUp instead.
			if( _animeStateHash >= 0 && _isComplateChangeButton == false )
			{
				AnimatorStateInfo info = _buttonSkip.animator.GetCurrentAnimatorStateInfo( 0 );

				if( info.normalizedTime >= 1.0f )
				{
					_animeStateHash = -1;
					HideSkipButton();

					// レベルアップ時は最後にOKボタン再生
					if( _levelUpSequense == false )
					{
						_buttonOK.SetEnable( true );
						_buttonOK.animator.Play( "Window_RestaurantShareEat_Result_Btn_Ok_In" );
					}

					// ボタン切り替え終了
					_isComplateChangeButton = true;
				}
			}

			switch( _sequense )
			{
				case Sequense.Boot:
				{ }
				break;

				case Sequense.Wait_WindowOpen:
				{
					// Nothing advances until the window reports open. Then alpha is forced to 1 on
					// this widget and on its direct children only, deeper descendants excluded,
					// before the graph animation starts.
					if( IsOpen() )
					{
						// ウィジット取得
						UIWidget widget = GetComponent<UIWidget>();

						// ウィジットがnullでない場合、アルファ値を1.0にして更新
						if( widget != null )
						{
							widget.alpha = 1.0f;

							widget.Invalidate( true );
						}

						// トランスフォーム一覧を取得
						foreach( Transform i in transform )
						{
							// ウィジット取得
							UIWidget childWidget = i.GetComponent<UIWidget>();

							// ウィジットがnullでない場合、アルファ値を1.0にして更新
							if( childWidget != null )
							{
								childWidget.alpha = 1.0f;

								childWidget.Invalidate( true );
							}
						}

						// Sequenseを進行させます
						_sequense = Sequense.Wait_AddNutrient;
						PlayAnimationWaitAddNutrient();
						_componentNutrientGraph.PlayAnimation();
					}
				}	break;

				case Sequense.Wait_AddNutrient:
				{
					// When the graph parameters report End, the Skip out animation starts, and
					// setting _animeStateHash to 0 hands the watch to the top of Update.
					if( _infoNutrientParameter.State == NutrientGraphController.DrawNutrientParameterForRestaurantEatScene.GraphState.End )
					{
						// SkipButton終了再生
						_buttonSkip.animator.Play( "Window_RestaurantShareEat_Result_Btn_Skip_Out" );

						// Animation終了はHashを-1にしてチェック
						_animeStateHash = 0;

						if( _levelUpSequense )
						{
							// Sequenseを進行させます
							_sequense = Sequense.Wait_ChangeLevelUp;
							PlayAnimationChangeLevelUp();
							// The icon and graph are hidden while the change animation shows the
							// level comparison.
							_componentIconChara.gameObject.SetActive( false );
							_componentNutrientGraph.gameObject.SetActive( false );
						}
						else
						{
							_sequense = Sequense.Polling;
						}
					}

				}	break;

				case Sequense.Wait_ChangeLevelUp:
				{
					if( _isPlayStartME == false )
					{
						// ＭＥ再生タイミングまで待機
						AnimatorStateInfo animetorInfo = _animator.GetCurrentAnimatorStateInfo( 0 );
						// The ME starts once the change animation on layer 0 is halfway through,
						// and the window then switches to its level-up wait animation.
						if( animetorInfo.normalizedTime >= 0.5f )
						{
							// ＭＥ再生開始
							_isPlayStartME = true;
							PlayME();
							PlayAnimationWaitLevelUp();
						}
					}
					else if( _isComplatePlayME == false )
					{
						// ＭＥ再生が終了しているか
						if( IsPlayMETimeOver() )
						{
							// OKボタン再生
							_buttonOK.SetEnable( true );
							_buttonOK.animator.Play( "Window_RestaurantShareEat_Result_Btn_Ok_In" );

							// ＭＥ再生終了
							_isComplatePlayME = true;

							// ポーリングへ
							_sequense = Sequense.Polling;
						}
					}
				}	break;

				// Idles until an OK press calls GetEventData.
				case Sequense.Polling:
				{
				}	break;

				// 以下イベント系
				case Sequense.Wait_GetEvent:
				{
					// GetEventData sets the flag before switching here, so this runs on the next
					// frame. The OK collider is disabled so presses during the event windows do
					// nothing. With an empty list the sequence goes to CheckNextEvent, where the
					// index climbs from 0 to 1, fails the count check of 0, and the window closes.
					if( _isComplateGetEventData )
					{
						// 獲得ポイント数 画面起動 1回目
						// 待機し，閉じたところで次へ
						// 終わったら，指定データを削除
						// Eventの情報を格納リストが0より大きい
						_buttonOK.collider.enabled = false;
						if( _listEventID.Count > 0 )
						{
							_referEventDataIndex = 0;	// 指定初期化

							OpenEventResult();	// ポイント Window

							_sequense = Sequense.WaitOpeningEventPoint;
						}
						else
						{
							_sequense = Sequense.CheckNextEvent;
						}
					}
				}
				break;

				case Sequense.WaitOpeningEventPoint:
				{
					// Both closed and destroyed are required, so the next window opens only after
					// the previous one is gone.
					if( _receiveManager.IsCloseWindow() && _receiveManager.IsDestroyWindow() )
					{
						// The reward window is shown only when this event's reward list is
						// non-empty; otherwise the loop moves to the next event.
						if( _rewardInfo[_listEventID[_referEventDataIndex]].Count > 0 )
						{
							OpenEventReward();	// 報酬 Window

							_sequense = Sequense.WaitOpeningEventReward;
						}
						else
						{
							_sequense = Sequense.CheckNextEvent;	// 次のイベント チェックへ
						}
					}
				}
				break;
				case Sequense.WaitOpeningEventReward:
				{
					if( _receiveManager.IsCloseWindow() && _receiveManager.IsDestroyWindow() )
					{
						_sequense = Sequense.CheckNextEvent;	// 次のイベント チェックへ
					}
				}
				break;
				case Sequense.CheckNextEvent:
				{
					// With two event IDs: index 0 becomes 1, which is below 2, so the second point
					// window opens. On the next pass 2 is not below 2, so the window closes.
					if( ( ++_referEventDataIndex ) < _listEventID.Count )	// 進めたインデックスが指定要素数未満の場合 繰り返し
					{
						OpenEventResult();	// ポイント Window
						_sequense = Sequense.WaitOpeningEventPoint;		// 次のイベント チェックへ
					}
					else
					{	// 指定データクリア
						// 終わったら終了
						_listEventID.Clear();
						_listBeforePoint.Clear();
						CommonProcessWindowClose();
					}
				}
				break;
				case Sequense.End:
				default:
				{
					// 何もせず待機
				}	break;
			}
		}
	}
}
