/*
 * Represents one monster on the dungeon floor, holding its parameters, buff and debuff slots, AI
 * action choice and on-screen presentation. SetMonster fills the stats from the monster tables by
 * ID and level, starts the icon atlas load and builds the auto-skill list, and it has to run
 * before the stat, AI or skill methods are used. During play, Damage, Heal, SetHP, Die and the
 * attack and avoidance adjusters change the stored values and refresh the labels and HP gauge.
 * GetNextAction picks a skill from the table-driven AI routines and PlaySkill queues it on
 * ActionManager. Mimicking monsters swap the sprite and handle long presses differently, and
 * OnRemove deletes every auto-skill, buff and debuff.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Defines = Game.Defines;

namespace DungeonPlayScene
{
	/// <summary>
	/// モンスタークラスです。
	/// </summary>
	public class Monster : FloorObject,
	                       MonsterDeadAnimationEvent.IAnimationEventListener
	{
		/// <summary>
		/// タップ時に呼ばれるイベントのデリゲート.
		/// </summary>
		public delegate void TapEventHandler( Monster monster );

		/// <summary>
		/// タップ時に呼ばれるイベント.
		/// </summary>
		public event TapEventHandler Taped;

		/// <summary>
		/// モンスターのレベルを返します.
		/// </summary>
		/// <value>The level.</value>
		public int level
		{
			get
			{
				return this._level.value;
			}
		}
		
		/// <summary>
		/// 最大HPを返します
		/// </summary>
		/// <value>The max H.</value>
		public int maxHP
		{
			get
			{
				return this._maxHP.value;
			}
		}
		
		/// <summary>
		/// 攻撃力補正分を返します.
		/// </summary>
		/// <value>The add attack.</value>
		public int addAttack
		{
			get
			{
				return this._addAttack.value;
			}
		}
		
		/// <summary>
		/// 回避補正分を返します.
		/// </summary>
		/// <value>The add avoidance.</value>
		public float addAvoidance
		{
			get
			{
				return this._addAvoidance.value;
			}
		}
		
		/// <summary>
		/// AI番号を取得します.
		/// </summary>
		/// <value>The ai routine no.</value>
		public int aiRoutineNo
		{
			get
			{
				return this._aiRoutineNo.value;
			}
		}
		
		/// <summary>
		/// 行動をチェック済みかを保持するフラグ.
		/// </summary>
		/// <value><c>true</c> if checked aciton; otherwise, <c>false</c>.</value>
		public bool checkedAction
		{
			get;
			set;
		}
		
		/// <summary>
		/// 行動済みかを保持するフラグ.
		/// </summary>
		/// <value><c>true</c> if aciting; otherwise, <c>false</c>.</value>
		public bool acted
		{
			get;
			set;
		}
		
		/// <summary>
		/// モンスターの出現状態が、召喚されたモンスターかどうか.
		/// </summary>
		/// <value><c>true</c> if summoned; otherwise, <c>false</c>.</value>
		public bool summoned
		{
			get
			{
				return this._summoned;
			}
		}

		/// <summary>
		/// モンスターの擬態タイプを返します.
		/// </summary>
		/// <value>The type of the mimicry.</value>
		public MinoType.MonsterMimicryType mimicryType
		{
			get
			{
				// Looked up in the monster table on every read, so it always follows the current
				// _monsterID and is never cached.
				return Table.MonsterTable.GetMonsterMimicryType(this._monsterID.value);
			}
		}
		
		/// <summary>
		/// 死んだ原因のダメージタイプ.
		/// </summary>
		/// <value>死んだ原因のダメージタイプ.</value>
		public Defines.DamageType deathType
		{
			get
			{
				return this._deathType;
			}
		}

		/// <summary>
		/// バフを保持したリストを返します.
		/// </summary>
		/// <value>The buff list.</value>
		public List<BuffBase> buffList
		{
			get
			{
				// Returns the live list, not a copy, so callers that change it skip the
				// DeletingBuff bookkeeping and the BuffViewer update.
				return this._buffList;
			}
		}

		/// <summary>
		/// デバフを保持したリストを返します.
		/// </summary>
		/// <value>The debuff list.</value>
		public List<BuffBase> debuffList
		{
			get
			{
				return this._debuffList;
			}
		}

		/// <summary>
		/// バフビューワを返します.
		/// </summary>
		/// <value>The buff viewer.</value>
		public BuffViewer buffViewer
		{
			get
			{
				return this._buffViewer;
			}
		}

		/// <summary>
		/// バルーン表示位置のオフセット
		/// </summary>
		private const float baloonOffset = 70f;

		/// <summary>
		/// バフ切り替え時間
		/// </summary>
		private const float buffViewrPageChangeWait = 2.5f;

		/// <summary>
		/// モンスタースプライト.
		/// </summary>
		public UISprite _monsterSprite;
		
		/// <summary>
		/// 攻撃力ラベル.
		/// </summary>
		public UILabel _attackLabel;

		/// <summary>
		/// 攻撃力オブジェクト.
		/// </summary>
		public GameObject _attackObject;

		/// <summary>
		/// HPラベル.
		/// </summary>
		public UILabel _hpLabel;
		
		/// <summary>
		/// HPゲージ.
		/// </summary>
		public HPGauge _hpGauge;
		
		/// <summary>
		/// HPオブジェクト.
		/// </summary>
		public GameObject _hpObject;
		
		/// <summary>
		/// レベルラベル.
		/// </summary>
		public UILabel _levelLabel;

		/// <summary>
		/// レベルオブジェクト.
		/// </summary>
		public GameObject _levelObject;

		/// <summary>
		/// バフ表示.
		/// </summary>
		public BuffViewer _buffViewer;
		
		/// <summary>
		/// アニメータ.
		/// </summary>
		public Animator _animator;
		
		/// <summary>
		/// アニメーションイベント.
		/// </summary>
		public MonsterDeadAnimationEvent _animeEvent;
		
		/// <summary>
		/// 擬態モンスター用アトラス.
		/// </summary>
		public UIAtlas _mimicryAtlas;
		
		/// <summary>
		/// 移動スクリプト.
		/// </summary>
		public TweenPosition _movePostitionTween;
		
		/// <summary>
		/// 移動スクリプト.
		/// </summary>
		public UITweener _moveScaleTween;

		/// <summary>
		/// 移動スクリプト.
		/// </summary>
		public UITweener _moveEffectTween;

		/// <summary>
		/// 手なづけエフェクト.
		/// </summary>
		public MonsterStateEffect _tamingEffect;

		/// <summary>
		/// フィーバー経験値ポイントエフェクト.
		/// </summary>
		public MonsterStateEffect _feverEffect;
		
		/// <summary>
		/// モンスターID.
		/// </summary>
		private Evlalin.ValueUInt _monsterID;
		
		/// <summary>
		/// ボスかどうか.
		/// </summary>
		private bool _boss;

		/// <summary>
		/// レベル.
		/// </summary>
		private Evlalin.ValueInt _level;
		
		/// <summary>
		/// HP.
		/// </summary>
		private Evlalin.ValueInt _hp;

		/// <summary>
		/// 最大HP.
		/// </summary>
		private Evlalin.ValueInt _maxHP;

		/// <summary>
		/// 加算攻撃力.
		/// </summary>
		private Evlalin.ValueInt _addAttack;
		
		/// <summary>
		/// 加算回避.
		/// </summary>
		private Evlalin.ValueFloat _addAvoidance;
		
		/// <summary>
		/// 魂の数.
		/// </summary>
		private Evlalin.ValueInt _soulNum;

		/// <summary>
		/// 報酬ID.
		/// </summary>
		private Evlalin.ValueUInt _dropRewardID;
		
		/// <summary>
		/// 材料ID.
		/// </summary>
		private Evlalin.ValueUInt _dropIngredient;
		
		/// <summary>
		/// 特殊材料かどうか.
		/// </summary>
		private bool _specialIngredient;
		
		/// <summary>
		/// 死亡再生フラグ.
		/// </summary>
		private bool _playDie;
		
		/// <summary>
		/// 擬態フラグ.
		/// </summary>
		private bool _mimicking;

		/// <summary>
		/// 召喚されて出現したか.
		/// </summary>
		private bool _summoned;
		
		/// <summary>
		/// 即死かどうか.
		/// </summary>
		private bool _instantDeath;
		
		/// <summary>
		/// 出現済みか.
		/// </summary>
		private bool _appeard;

		/// <summary>
		/// ボスが出現済みか.
		/// </summary>
		private bool _bossAppeard;

		/// <summary>
		/// 休んでいるか.
		/// </summary>
		private bool _resting = true;

		/// <summary>
		/// 死亡した原因のダメージタイプ.
		/// </summary>
		private Defines.DamageType _deathType;

		/// <summary>
		/// AI番号.
		/// アクションの選択に使用された回数で、選択される度に+1されていきます.
		/// </summary>
		private Evlalin.ValueInt _aiRoutineNo;

		/// <summary>
		/// 自動発動スキル一覧を保持したリスト.
		/// </summary>
		private List<BuffBase> _autoSkillList = new List<BuffBase>();
		
		/// <summary>
		/// バフを保持したリスト.
		/// </summary>
		private List<BuffBase> _buffList = new List<BuffBase>();
		
		/// <summary>
		/// デバフを保持したリスト.
		/// </summary>
		private List<BuffBase> _debuffList = new List<BuffBase>();

		/// <summary>
		/// モンスターのアトラス.
		/// </summary>
		private UIAtlas _atlas;

		/// <summary>
		/// 出現エフェクト.
		/// </summary>
		private EffectBase _appearEffect;

		/// <summary>
		/// Awake.
		/// </summary>
		protected override void Awake()
		{
			base.Awake();

			// Registers this monster as the listener of the death animation event component, so
			// the callbacks it raises during the "Dead" animation reach this instance.
			this._animeEvent.SetEventListener( this );
		}
		
		/// <summary>
		/// Start.
		/// </summary>
		protected override void Start()
		{
			base.Start();
		}

		/// <summary>
		/// Update.
		/// </summary>
		protected override void Update()
		{
			base.Update();

			// Move activates and plays the move effect tween, and this check polls it every frame.
			// Once the tween is no longer enabled but its object is still active, the object is
			// hidden and, for a boss, the boss mark that Move hid is shown again.
			if( this._moveEffectTween.gameObject.activeSelf == true )
			{
				if( this._moveEffectTween.enabled == false )
				{
					// エフェクト再生が終了したら消す
					this._moveEffectTween.gameObject.SetActive( false );
					// ボスだったらボスマークを再表示
					if( this._boss == true )
					{
						DungeonCore core = DungeonCore.Instance;
						core.ShowBossMonsterMark( this );
					}
				}
			}
		}
		
		/// <summary>
		/// 初期化処理.
		/// </summary>
		public override void Initialize()
		{
			// Resets only these flags. HP, level, buffs and the other stats keep their values
			// until SetMonster runs.
			this._boss = false;
			this._mimicking = false;
			this._summoned = false;
			this._instantDeath = false;
			this._appeard = false;
		}
		
		/// <summary>
		/// モンスターを設定します.
		/// </summary>
		/// <param name="monsterID">Monster I.</param>
		/// <param name="level">Level.</param>
		/// <param name="boss">If set to <c>true</c> boss.</param>
		/// <param name="dropRewardID">Drop reward I.</param>
		/// <param name="ingredientID">Ingredient I.</param>
		/// <param name="specialIngredient">ドロップに特殊材料を表示させるかどうか.</param>
		/// <param name="mimicking">If set to <c>true</c> mimicking.</param>
		/// <param name="summoned">召喚されて出現したか</param>
		public void SetMonster( uint monsterID, int level, bool boss, uint dropRewardID, uint ingredientID, bool specialIngredient, bool mimicking, bool summoned = false, bool resting = true )
		{
			DungeonCore core = DungeonCore.Instance;

			// Cleared here and set again only in LoadTextureEndCallback, so the monster reports
			// not ready until its atlas has been applied.
			this._ready = false;

			this._monsterID.value = monsterID;
			this._level.value = level;
			this._boss = boss;
			
			// Bosses and normal monsters read their parameters from separate tables, and
			// GetAttackBase makes the same choice, so _boss must be set before this lookup.
			if( this.IsBoss() == true )
			{
				this._maxHP.value = Table.MonsterTable.GetBossParameterInfo( this._monsterID.value, this._level.value )._HP.value;
			}
			else
			{
				this._maxHP.value = Table.MonsterTable.GetParameterInfo( this._monsterID.value, this._level.value )._HP.value;
			}

			// Every monster starts at full HP. Damage reads this state to decide whether a killing
			// hit counts as an instant death.
			this._hp.value = this._maxHP.value;
				
			this._addAttack.value = 0;
			this._addAvoidance.value = 0f;
			// The soul count starts at the dungeon-wide default from the core parameters, and
			// SetSoulNum can change it later.
			this._soulNum.value = core.parameter.monsterDropSoulNum;
			this._summoned = summoned;
			this._instantDeath = false;
			this._appeard = false;
			this._bossAppeard = false;
			this._resting = resting;
			
			this.checkedAction = false;
			this.acted = false;
			
			// Runs before the atlas load below. In the non-mimic branch SetMimicking reuses
			// whatever atlas _atlas already holds, and the load callback then replaces it.
			this.SetMimicking( mimicking );
			this._dropRewardID.value = dropRewardID;
			this._dropIngredient.value = ingredientID;
			this._specialIngredient = specialIngredient;
			
			// アトラス
			this._atlas = Game.TextureLoader<Game.IconTextureLoader>.GetTexture( this._monsterID.value
			                                                                   , new Game.TextureLoader<Game.IconTextureLoader>.LoadTextureEndCallback( this.LoadTextureEndCallback )
			                                                                   , true );
			// GetTexture receives the callback and may also return an atlas immediately. When it
			// does, the callback is called directly here so the sprite and _ready are set without
			// waiting.
			if( this._atlas != null )
			{
				this.LoadTextureEndCallback( this._atlas, this._monsterID.value );
			}
			
			// The labels are filled right after the stats are set. The attack label shows base
			// plus added attack, and _addAttack was just reset to 0, so at this point it shows the
			// table value.
			this._attackLabel.text = "" + this.GetAttack();
			this._hpLabel.text = "" + this._hp.value;
			this._hpGauge.RenewDirect( this._hp.value, this._maxHP.value );
			this._levelLabel.text = "" + this._level.value;
			
			// Sets the viewer's page change wait to the class constant buffViewrPageChangeWait,
			// which is 2.5.
			this.buffViewer.SetPageWait( Monster.buffViewrPageChangeWait );

			// Table auto-skills are added in table order, each bound to this monster. Entries are
			// appended, not replaced, and only OnRemove empties the list.
			int autoSkillNum = Table.MonsterTable.GetMonsterAutoSkillNum( this._monsterID.value );
			for( int i = 0; i < autoSkillNum; ++i )
			{
				MonsterAutoSkill autoSkill = new MonsterAutoSkill( Table.MonsterTable.GetMonsterAutoSkillID( this._monsterID.value, i ) );
				autoSkill.hostMonster = this;
				this._autoSkillList.Add( autoSkill );
			}

			// 【復活】(1210000)は最後に実行する必要があるので無理矢理ここで追加する
			MonsterAutoSkill deathResurrection = new MonsterAutoSkill( 1210000u );
			deathResurrection.hostMonster = this;
			this._autoSkillList.Add( deathResurrection );
			
			// 【クリア時ポイント】(1200187)は最後に実行する必要があるので無理矢理ここで追加する
			MonsterAutoSkill ptAddAtClear = new MonsterAutoSkill( 1200187u );
			ptAddAtClear.hostMonster = this;
			this._autoSkillList.Add( ptAddAtClear );
		}
		
		/// <summary>
		/// モンスターIDを取得します.
		/// </summary>
		/// <returns>The monster I.</returns>
		public uint GetMonsterID()
		{
			return this._monsterID.value;
		}

		/// <summary>
		/// 表示/非表示.
		/// 非表示時にAI更新が走った期待するアクションをするようにAI番号をリセット.
		/// 表示時にボスマークが消えていた場合にマークを追加(ポータルの開始位置問題対応).
		/// </summary>
		/// <param name="visible">If set to <c>true</c> visible.</param>
		public override void SetVisible( bool visible )
		{
			// The AI routine index goes back to 0 on every show or hide, so after reappearing
			// GetNextAction starts again from the first routine.
			this._aiRoutineNo.value = 0;

			// A mimicking boss never touches the boss mark here, so its disguise is not given away
			// by the marker.
			if( this.IsMimicking() == false )
			{
				if( this._boss == true )
				{
					DungeonCore core = DungeonCore.Instance;
					if( visible == true )
					{
						core.ShowBossMonsterMark( this );
					}
					else
					{
						core.HideBossMonsterMark();
					}
				}
			}

			// Hiding clears the appeared flag but leaves _bossAppeard set, so IsBossAppeared still
			// reports a boss that was seen before.
			if( visible == false )
			{
				if( this.IsAppeared() == true )
				{
					this.SetAppeared( false );
				}
			}
			
			base.SetVisible( visible );

			// The buff viewer follows the monster's visibility after the base class has applied
			// it.
			this.buffViewer.SetVisible( visible );
		}

		/// <summary>
		/// 擬態設定.
		/// </summary>
		/// <param name="mimicking">擬態中かどうか.</param>
		public void SetMimicking( bool mimicking )
		{
			this._mimicking = mimicking;
			
			// While mimicking, SetMimicSprite draws the disguise and the attack, HP and level
			// displays are hidden so the stats are not shown.
			if( this.IsMimicking() == true )
			{
				this.SetMimicSprite();
				this._attackObject.SetActive( false );
				this._hpObject.SetActive( false );
				this._levelObject.SetActive( false );
			}
			else
			{
				// The real icon is applied only once an atlas is present. Otherwise
				// LoadTextureEndCallback sets it when loading finishes.
				if( this._atlas != null )
				{
					this._monsterSprite.atlas = this._atlas;
					this._monsterSprite.spriteName = Table.ConvertID.ToString( Table.MonsterTable.GetMonsterGraphicID( this._monsterID.value ) ) + "icon";
					this._monsterSprite.width = 128;
					this._monsterSprite.height = 128;
				}
				this._attackObject.SetActive( true );
				this._hpObject.SetActive( true );
				// The level badge appears only above level 1. A level 1 monster shows attack and
				// HP alone.
				this._levelObject.SetActive( this._level.value > 1 );
			}
		}

		/// <summary>
		/// モンスターのスキルに含まれているeffectのResourceIDを取得します.
		/// </summary>
		/// <returns>The skill effect resource data.</returns>
		/// <param name="monsterID">Monster I.</param>
		public static Action.EffectResourceData[] GetSkillEffectResourceData( uint monsterID )
		{
			// Collects effect resources from two places: the skills named in every action of every
			// AI routine, and the buff parts of the monster's auto-skills. Duplicates are not
			// removed.
			List<Action.EffectResourceData> effectResources = new List<Action.EffectResourceData>();
			
			Table.MonsterTable.RoutineInfo[] routineInfoArray = Table.MonsterTable.GetAIInfo( monsterID )._routineInfos;
			
			foreach( Table.MonsterTable.RoutineInfo routienInfo in routineInfoArray )
			{
				foreach( Table.MonsterTable.ActionInfo actionInfo in routienInfo._actionInfos )
				{
					uint monsterSkillID = actionInfo._monsterSkillID.value;
					if( monsterSkillID != Game.Defines.InvalidID )
					{
						effectResources.AddRange( Monster.GetSkillEffectResourceDataFromSkillID( monsterSkillID ) );
					}
				}
			}
			// バフ生成本体用スキルの場合
			Table.MonsterAutoSkillTable.BuffPartsInfo[] buffs = Monster.GetBuffPartsInfos( monsterID );
			// Buff parts that have no effect data are logged and skipped, so an unsupported part
			// shortens the result instead of stopping the method.
			foreach( Table.MonsterAutoSkillTable.BuffPartsInfo buff in buffs )
			{
				if( buff._monsterBuffPartsID.value != Game.Defines.InvalidID )
				{
					Action.EffectResourceData[] buffEffects = MonsterBuffPartsGenerator.GetBuffEffectResourceData( buff._monsterBuffPartsID.value );
					if( buffEffects != null )
					{
						effectResources.AddRange( buffEffects );
					}
					else
					{
						Evlalin.Debug.Log( "Unsupported chara skill parts :" + Table.ConvertID.ToString( buff._monsterBuffPartsID.value ) );
					}
				}
			}
			return effectResources.ToArray();
		}

		/// <summary>
		/// モンスタースキルで使用するeffectのResourceIDを取得します.
		/// </summary>
		/// <returns>The skill effect resource data from skill I.</returns>
		/// <param name="skillID">Skill I.</param>
		public static Action.EffectResourceData[] GetSkillEffectResourceDataFromSkillID( uint skillID )
		{
			// Gathers effect resources for the parts of one skill. An InvalidID skill yields an
			// empty array, because GetSkillPartsInfosFromSkillID returns no parts for it.
			List<Action.EffectResourceData> effectResources = new List<Action.EffectResourceData>();

			Table.MonsterSkillTable.SkillPartsInfo[] skillArray = Monster.GetSkillPartsInfosFromSkillID( skillID );
			foreach( Table.MonsterSkillTable.SkillPartsInfo skill in skillArray )
			{
				if( skill._monsterSkillPartsID.value != Game.Defines.InvalidID )
				{
					Action.EffectResourceData[] partsEffects = MonsterSkillPartsGenerator.GetSkillEffectResourceData( skill._monsterSkillPartsID.value );
					if( partsEffects != null )
					{
						effectResources.AddRange( partsEffects );
					}
					else
					{
						// A part for which the generator returns null is logged and left out, and
						// the loop goes on with the next part.
						Evlalin.Debug.Log( "Unsupported monster skill parts :" + Table.ConvertID.ToString( skill._monsterSkillPartsID.value ) );
					}
				}
			}
			
			return effectResources.ToArray();
		}

		/// <summary>
		/// モンスターのスキルに含まれているスキルパーツ情報を取得します.
		/// </summary>
		/// <returns>The skill parts infos.</returns>
		/// <param name="monsterID">Monster I.</param>
		public static Table.MonsterSkillTable.SkillPartsInfo[] GetSkillPartsInfos( uint monsterID )
		{
			// Walks the same routine, action and skill path as GetSkillEffectResourceData but
			// returns the raw part infos. Actions with an InvalidID skill add nothing.
			List<Table.MonsterSkillTable.SkillPartsInfo> skills = new List<Table.MonsterSkillTable.SkillPartsInfo>();
			
			Table.MonsterTable.RoutineInfo[] routineInfoArray = Table.MonsterTable.GetAIInfo( monsterID )._routineInfos;
			
			foreach( Table.MonsterTable.RoutineInfo routienInfo in routineInfoArray )
			{
				foreach( Table.MonsterTable.ActionInfo actionInfo in routienInfo._actionInfos )
				{
					uint monsterSkillID = actionInfo._monsterSkillID.value;
					if( monsterSkillID != Game.Defines.InvalidID )
					{
						skills.AddRange( Monster.GetSkillPartsInfosFromSkillID( monsterSkillID ) );
					}
				}
			}
			return skills.ToArray();
		}

		/// <summary>
		/// モンスターの自動発動スキルに含まれているバフパーツ情報を取得します.
		/// </summary>
		/// <returns>The buff parts infos.</returns>
		/// <param name="monsterID">Monster I.</param>
		public static Table.MonsterAutoSkillTable.BuffPartsInfo[] GetBuffPartsInfos( uint monsterID )
		{
			// Flattens the buff part infos of every valid auto-skill, in table order. Unlike the
			// skill path, InvalidID part entries are kept here, and callers such as
			// GetSkillEffectResourceData filter them out.
			List<Table.MonsterAutoSkillTable.BuffPartsInfo> skills = new List<Table.MonsterAutoSkillTable.BuffPartsInfo>();
			
			uint[] autoSkills = Monster.GetAutoSkills( monsterID );

			foreach( uint autoSkill in autoSkills )
			{
				int num = Table.MonsterAutoSkillTable.GetBuffPartsNum( autoSkill );			
				for( int i = 0; i < num; i++ )
				{
					skills.Add( Table.MonsterAutoSkillTable.GetBuffPartsInfo( autoSkill, i ) );
				}
			}
			
			return skills.ToArray();
		}

		/// <summary>
		/// モンスタースキルのスキルパーツ情報を取得します.
		/// </summary>
		/// <returns>The skill parts infos.</returns>
		/// <param name="skillID">Skill I.</param>
		private static Table.MonsterSkillTable.SkillPartsInfo[] GetSkillPartsInfosFromSkillID( uint skillID )
		{
			// スキルパーツ取得
			List<Table.MonsterSkillTable.SkillPartsInfo> skills = new List<Table.MonsterSkillTable.SkillPartsInfo>();
			if( skillID == Game.Defines.InvalidID )
			{
				return skills.ToArray();
			}
			
			// The part count is re-read from the table on each pass of the loop condition. For a
			// skill with 3 parts this returns indices 0, 1 and 2.
			for( int i = 0; i < Table.MonsterSkillTable.GetSkillPartsNum( skillID ); ++i )
			{
				skills.Add( Table.MonsterSkillTable.GetSkillPartsInfo( skillID, i ) ); 
			}
			
			return skills.ToArray();
		}
		
		/// <summary>
		/// モンスタースキルで使用されるバフIDを取得します.
		/// </summary>
		/// <returns>The skill use buff data.</returns>
		public uint[] GetSkillUseBuffData()
		{
			// Instance shortcut that passes the current _monsterID to the static overload.
			return Monster.GetSkillUseBuffData( this._monsterID.value );
		}

		/// <summary>
		/// モンスタースキルで使用されるバフIDを取得します.
		/// </summary>
		/// <returns>The skill use buff data.</returns>
		/// <param name="monsterID">モンスターID</param>
		public static uint[] GetSkillUseBuffData( uint monsterID )
		{
			// An InvalidID monster returns an empty array. Otherwise buff IDs from all skill parts
			// of all routine actions are appended in order, and a part for which the generator
			// returns null contributes nothing.
			List<uint> buffDatas = new List<uint>();
			if( monsterID != Game.Defines.InvalidID )
			{
				// ルーチン情報
				Table.MonsterTable.RoutineInfo[] routineInfoArray = Table.MonsterTable.GetAIInfo( monsterID )._routineInfos;
				// アクション情報
				foreach( Table.MonsterTable.RoutineInfo routienInfo in routineInfoArray )
				{
					// スキルID
					foreach( Table.MonsterTable.ActionInfo actionInfo in routienInfo._actionInfos )
					{
						uint skillID = actionInfo._monsterSkillID.value;
						if( skillID != Game.Defines.InvalidID )
						{
							// スキルパーツ
							for( int j = 0; j < Table.MonsterSkillTable.GetSkillPartsNum( skillID ); ++j )
							{
								Table.MonsterSkillTable.SkillPartsInfo info = Table.MonsterSkillTable.GetSkillPartsInfo( skillID, j ); 
								if( info._monsterSkillPartsID.value != Game.Defines.InvalidID )
								{
									// パーツからバフID取得
									uint[] data = MonsterSkillPartsGenerator.GetSkillUseBuffData( info._monsterSkillPartsID.value );
									if( data != null )
									{
										buffDatas.AddRange( data );
									}
								}
							}
						}
					}
				}
			}
			return buffDatas.ToArray();
		}

		/// <summary>
		/// Returns the monster's auto-skill IDs from the table, skipping InvalidID slots. These are
		/// auto-skill IDs and are meant for the buff part tables, not for skill ID lookups. An
		/// InvalidID monster gives an empty array.
		/// </summary>
		public static uint[] GetAutoSkills( uint monsterID )
		{
			// バフスキルのパーツを取ってくるからAutoSkillIDは返すが、SkillID検索には使えない
			List<uint> autoSkills = new List<uint>();

			if( monsterID != Game.Defines.InvalidID )
			{
				for( int i = 0; i < Table.MonsterTable.GetMonsterAutoSkillNum( monsterID ); ++i )
				{
					uint autoSkillID = Table.MonsterTable.GetMonsterAutoSkillID( monsterID, i );
					if( autoSkillID != Game.Defines.InvalidID )
					{
						autoSkills.Add( autoSkillID );
					}
				}
			}
			return autoSkills.ToArray();
		}

		/// <summary>
		/// ボスかどうか.
		/// </summary>
		/// <returns><c>true</c> if this instance is boss; otherwise, <c>false</c>.</returns>
		public bool IsBoss()
		{
			return this._boss;
		}

		/// <summary>
		/// インジケーターの表示判定.
		/// </summary>
		/// <returns><c>true</c> if this instance is indication show; otherwise, <c>false</c>.</returns>
		public bool IsIndicationShow()
		{
			// 擬態中かつインジケータータイプだったら非表示
			if( ( this.IsMimicking() == true ) &&
			    ( this.mimicryType
			  		== MinoType.MonsterMimicryType.Indication ) )
			{
				// A mimicking monster whose mimicry type is not Indication still shows the
				// indicator.
				return false;
			}

			// 表示
			return true;
		}

		/// <summary>
		/// 擬態判定.
		/// </summary>
		/// <returns><c>true</c> if this instance is mimicking; otherwise, <c>false</c>.</returns>
		public bool IsMimicking()
		{
			return this._mimicking;
		}

		/// <summary>
		/// HP取得.
		/// </summary>
		/// <returns>The H.</returns>
		public int GetHP()
		{
			return this._hp.value;
		}
		
		/// <summary>
		/// HP設定.
		/// </summary>
		/// <param name="hp">Hp.</param>
		public void SetHP( int hp )
		{
			// Negative values are clamped to 0, so IsAlive becomes false exactly when this is
			// given 0 or less. There is no upper clamp against maxHP.
			this._hp.value = hp;
			if( this._hp.value < 0 )
			{
				this._hp.value = 0;
			}
			this._hpLabel.text = "" + this._hp.value;
			this._hpGauge.RenewDirect( this._hp.value, this._maxHP.value );
		}

		/// <summary>
		/// 攻撃力取得.
		/// </summary>
		/// <returns>The attack.</returns>
		public int GetAttack()
		{
			// The attack is rebuilt on every call from the table base plus the stored addition, so
			// a change of level or boss flag is picked up without recalculation.
			return this.GetAttackBase() + this.addAttack;
		}
		
		/// <summary>
		/// テーブルから取得した攻撃力を返します
		/// </summary>
		/// <returns></returns>
		public int GetAttackBase()
		{
			// Reads the boss or normal parameter table for the current ID and level, the same
			// split SetMonster uses for max HP.
			if( this.IsBoss() == true )
			{
				return Table.MonsterTable.GetBossParameterInfo( this._monsterID.value, this._level.value )._attack.value;
			}
			else
			{
				return Table.MonsterTable.GetParameterInfo( this._monsterID.value, this._level.value )._attack.value;
			}
		}

		/// <summary>
		/// 加算攻撃力設定.
		/// </summary>
		/// <param name="attack">Attack.</param>
		public void SetAdditionAttack( int attack )
		{
			// Stores the total addition, not a delta, and refreshes the attack label with the new
			// combined value.
			this._addAttack.value = attack; 
			this._attackLabel.text = "" + this.GetAttack();
		}

		/// <summary>
		/// 攻撃力加算.
		/// </summary>
		/// <param name="add">Add.</param>
		public void AddAttack( int add )
		{
			// Adds on top of the current addition. For example, an addition of 5 with add 3
			// becomes 8.
			this.SetAdditionAttack( this.addAttack + add );
		}
		
		/// <summary>
		/// ディフェンスに基づいて実際のダメージを計算します
		/// </summary>
		/// <param name="targetDefense"></param>
		/// <returns></returns>
		public int GetAttackDamage( int targetDefense )
		{
			// Both sides are compared on a square-root scale, and attack is scaled by 1.2 before
			// the root. Example: attack 100 against defense 100 gives sqrt(120) ≈ 10.95 and
			// sqrt(100) = 10, so rate ≈ 0.0159.
			float atk = Mathf.Sqrt( 1.2f * this.GetAttack() );
			float def = Mathf.Sqrt( targetDefense );
			float rate = ( atk - def ) / 60f;

			// The multiplier 0.07 + rate has a floor of 0.005, and the cast truncates. Continuing
			// the example: 100 × 2.2 × 0.0859 ≈ 18.9, which gives 18. With defense 10000 the rate
			// drops to about -1.48, the floor applies, and 100 × 2.2 × 0.005 = 1.1 gives 1.
			int attack = (int)( this.GetAttack() * 2.2f * Mathf.Max( 0.005f, 0.07f + rate ) );

			return attack;
		}
		
		/// <summary>
		/// 攻撃力減算.
		/// </summary>
		/// <param name="sub">Sub.</param>
		public int SubAttack( int sub )
		{
			// The reduction is capped so the combined attack never drops below 1, and the amount
			// actually removed is returned. Example: attack 10 with sub 15 is capped to 9, leaving
			// attack 1 and returning 9.
			int currentAttack = this.GetAttack();
			if( sub > currentAttack - 1 )
			{
				sub = currentAttack - 1;
			}
			this.SetAdditionAttack( this.addAttack - sub );
			return sub;
		}

		/// <summary>
		/// 回避取得.
		/// </summary>
		/// <returns>The avoidance.</returns>
		public float GetAvoidance()
		{
			// Avoidance has no base value of its own. It is only the buff addition, which
			// AddAvoidance caps at 50.
			return 0f + this.addAvoidance;
		}

		/// <summary>
		/// 加算回避.
		/// </summary>
		/// <param name="add">Add.</param>
		public void AddAvoidance( float add )
		{
			// バフで50%を上限に加算する(CO-668)
			this._addAvoidance.value = Mathf.Min( this._addAvoidance.value + add, 50f );
		}

		/// <summary>
		/// ターゲットの回避を減らす.
		/// </summary>
		/// <param name="sub">Sub.</param>
		public void SubAvoidance( float sub )
		{
			// The cap keeps avoidance from going below 0. Example: avoidance 20 with sub 30
			// removes only 20, which leaves 0.
			float currentAvoidance = this.GetAvoidance();
			if( sub > currentAvoidance )
			{
				sub = currentAvoidance;
			}
			this._addAvoidance.value = this.addAvoidance - sub;
		}

		/// <summary>
		/// 魂数取得.
		/// </summary>
		/// <returns>The sou l_num.</returns>
		public int GetSoulNum()
		{
			return this._soulNum.value;
		}
		
		/// <summary>
		/// 魂数設定.
		/// </summary>
		/// <param name="soulNum">Sou l_num.</param>
		public void SetSoulNum( int soulNum )
		{
			this._soulNum.value = soulNum;
		}

		/// <summary>
		/// ボディアトラスを取得.
		/// </summary>
		/// <returns>The body atlas.</returns>
		public UIAtlas GetBodyAtlas()
		{
			return this._atlas;
		}
		
		/// <summary>
		/// ボディのスプライト名を取得.
		/// </summary>
		public string GetBodySpriteName()
		{
			// Uses the same graphic ID as the icon sprite but with the "body" suffix in place of
			// "icon". The name is meant for the atlas that GetBodyAtlas returns.
			uint resourceTableID = Table.MonsterTable.GetMonsterGraphicID( this._monsterID.value );
			return Table.ConvertID.ToString( resourceTableID ) + "body";
		}

		/// <summary>
		/// 報酬ID取得.
		/// </summary>
		/// <returns>The drop reward I.</returns>
		public uint GetDropRewardID()
		{
			return this._dropRewardID.value;
		}
		
		/// <summary>
		/// 報酬ID設定.
		/// </summary>
		/// <param name="rewardID">Reward I.</param>
		public void SetDropRewardID( uint rewardID )
		{
			this._dropRewardID.value = rewardID;
		}

		/// <summary>
		/// Gets the drop ingredient.
		/// </summary>
		/// <returns>The drop ingredient.</returns>
		public uint GetDropIngredient()
		{
			return this._dropIngredient.value;
		}
		
		/// <summary>
		/// Sets the drop ingredient.
		/// </summary>
		/// <param name="ingredientID">Ingredient I.</param>
		/// <param name="special">If set to <c>true</c> special.</param>
		public void SetDropIngredient( uint ingredientID, bool special )
		{
			this._dropIngredient.value = ingredientID;
			this._specialIngredient = special;
		}
		
		/// <summary>
		/// Determines whether this instance is drop special ingredient.
		/// </summary>
		/// <returns><c>true</c> if this instance is drop special ingredient; otherwise, <c>false</c>.</returns>
		public bool IsDropSpecialIngredient() 
		{
			return this._specialIngredient;
		}

		/// <summary>
		/// 生存判定.
		/// </summary>
		/// <returns><c>true</c> if this instance is alive; otherwise, <c>false</c>.</returns>
		public bool IsAlive()
		{
			// Alive means HP is not exactly 0. The setters clamp negatives to 0, so 0 is the only
			// dead value they can store.
			return this._hp.value != 0;
		}
		
		/// <summary>
		/// 即死フラグ.
		/// </summary>
		/// <returns><c>true</c> if this instance is instant death; otherwise, <c>false</c>.</returns>
		public bool IsInstantDeath()
		{
			return this._instantDeath;
		}

		/// <summary>
		/// 行動するか.
		/// </summary>
		/// <returns><c>true</c> 休む, <c>false</c> 行動.</returns>
		public bool IsResting()
		{
			return this._resting;
		}

		/// <summary>
		/// 休むかどうか設定.
		/// </summary>
		/// <param name="rest">If set to <c>true</c> rest.</param>
		public void SetResting( bool rest )
		{
			this._resting = rest;
		}

		/// <summary>
		/// ダメージ.
		/// </summary>
		/// <param name="damage">Damage.</param>
		/// <param name="damageType">ダメージの発生経路.</param>
		public void Damage( int damage , Defines.DamageType damageType )
		{
			DungeonCore core = DungeonCore.Instance;

			// Checked before the HP change. A kill counts as instant death only when the monster
			// was at full HP when the hit landed.
			bool instantDeath = ( this.GetHP() == this._maxHP.value );
			// calcDamage is the damage actually absorbed, capped at the remaining HP. Example: HP
			// 30 hit for 80 gives calcDamage 30.
			int calcDamage = damage;
			if( calcDamage > this._hp.value )
			{
				calcDamage = this._hp.value;
			}
			
			// The full damage is subtracted and then clamped at 0, which ends at the same HP as
			// subtracting calcDamage.
			this._hp.value -= damage;
			if( this._hp.value < 0 )
			{
				this._hp.value = 0;
			}
			
			// Death type and the instant-death flag are recorded only on the killing hit, and the
			// DiedIn conditions of CheckCondition read them later.
			if( !IsAlive() )
			{
				if( instantDeath == true )
				{
					this._instantDeath = true;
				}
				this._deathType = damageType;
			}

			// ダメージアニメ再生
			this._animator.Play( "Damage", -1, 0.0f );
			
			this._hpLabel.text = "" + this._hp.value;
			this._hpGauge.Renew( this._hp.value, this._maxHP.value );

			// The attack damage counter receives the raw damage while the total damage counter and
			// the play log receive only the absorbed amount. In the HP 30, damage 80 example they
			// get 80 and 30.
			DungeonCounter.AddAttackDamage( damage );
			DungeonCounter.AddTotalDamage( calcDamage )	;
			core.dungeonPlayLog.AddCountPlayerAttackDamage( calcDamage );
		}

		/// <summary>
		/// 回復.
		/// </summary>
		/// <param name="healPoint">Heal point.</param>
		public void Heal( int healPoint )
		{
			// HP is capped at max HP. Death type and the instant-death flag are left unchanged.
			this._hp.value += healPoint;
			if( this._hp.value > this._maxHP.value )
			{
				this._hp.value = this._maxHP.value;
			}
			
			this._hpLabel.text = "" + this._hp.value;
			this._hpGauge.Renew( this._hp.value, this._maxHP.value );
		}

		/// <summary>
		/// 即死.
		/// </summary>
		/// <param name="damageType">ダメージ種別.</param>
		public void Die( Defines.DamageType damageType = Defines.DamageType.None )
		{
			// Sets HP to 0 directly, so none of the damage counters or the instant-death check in
			// Damage are touched.
			this._hp.value = 0;
			// With the default None the earlier death type is kept, so a previous killing hit
			// recorded by Damage still decides the DiedIn conditions.
			if( damageType != Defines.DamageType.None )
			{
				this._deathType = damageType;
			}

			// 擬態フラグ解除
			if( this.IsMimicking() == true )
			{
				// The disguise is dropped before the death animation so the real sprite and stats
				// show while it dies.
				this.SetMimicking( false );
			}	
			// Stays true until OnPutFood clears it, so IsDieEnd reports false for the whole death
			// sequence.
			this._playDie = true;
			// 死亡アニメ再生
			this._animator.Play( "Dead", -1, 0.0f );
		}

		/// <summary>
		/// 死亡アニメーションが終わったかどうか.
		/// </summary>
		/// <returns><c>true</c> if this instance is die end; otherwise, <c>false</c>.</returns>
		public bool IsDieEnd()
		{
			// 死亡演出中でなければ終了と判定
			return !this._playDie;
		}

		/// <summary>
		/// 回避.
		/// </summary>
		public void Avoid()
		{
			// 回避アニメ再生
			this._animator.Play( "Avoid", -1, 0.0f );
		}

		/// <summary>
		/// 逃げる.
		/// </summary>
		public void Escape()
		{
			// 逃げるアニメ再生
			this._animator.Play( "EnemyEscape", -1, 0.0f );
		}

		/// <summary>
		/// ダンジョン1マス分の移動.
		/// </summary>
		/// <param name="col">Col.</param>
		/// <param name="row">Row.</param>
		public void Move( int col, int row )
		{
			DungeonCore core = DungeonCore.Instance;

			// Read before the manager call so the position tween starts from where the monster is
			// drawn now, not from any position the manager sets.
			Vector3 fromPosition = this.transform.localPosition;

			core.monsterManager.Move( this, col, row );

			this._movePostitionTween.from = fromPosition;
			// The destination is the on-screen position of the target square. IsMoving reports
			// true while this position tween stays enabled.
			this._movePostitionTween.to = SquareInfo.GetPosition( col, row );
			this._movePostitionTween.ResetToBeginning();
			this._movePostitionTween.PlayForward();
			this._moveScaleTween.ResetToBeginning();
			this._moveScaleTween.PlayForward();
			// The effect object is switched on here and switched off again by Update once its
			// tween stops being enabled.
			this._moveEffectTween.gameObject.SetActive( true );
			this._moveEffectTween.ResetToBeginning();
			this._moveEffectTween.PlayForward();
			Evlalin.SoundManager.PlaySE( "SE_SKILL_MO_OTH_MOVE_TO_STEPS" );

			// A boss hides its mark while moving, and Update shows it again after the move effect
			// ends.
			if( this._boss == true )
			{
				core.HideBossMonsterMark();
			}
		}
		
		/// <summary>
		/// 移動中か.
		/// </summary>
		/// <returns><c>true</c> if this instance is moving; otherwise, <c>false</c>.</returns>
		public bool IsMoving()
		{
			return this._movePostitionTween.enabled;
		}

		/// <summary>
		/// 回避判定.
		/// </summary>
		/// <returns><c>true</c> if this instance can avoid; otherwise, <c>false</c>.</returns>
		public bool CanAvoid()
		{
			// Any debuff with ID 1400000 in the debuff list makes this false. An empty debuff list
			// means the monster can always avoid.
			foreach( BuffBase debuff in this.debuffList )
			{
				uint debuffID = debuff.buffID;
				if( debuffID == 1400000u )
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// AI情報から行動取得(行動抽選).
		/// </summary>
		/// <returns>The next action.</returns>
		public uint GetNextAction()
		{
			// テーブルから該当モンスター情報取得
			Table.MonsterTable.AIInfo aiInfo = Table.MonsterTable.GetAIInfo( this._monsterID.value );
			
			// 抽選を行い次のルーチン内容を決定する.
			uint nextActionID = Game.Defines.InvalidID;
			
			// まずルーチンを初期化するか確認
			if( aiInfo._resetCondition != MinoType.InterruptCondition.None &&
			    this.CheckCondition( aiInfo._resetCondition ) == true )
			{
				// A reset condition of None never resets the routine. Any other condition that
				// currently holds sends the AI back to routine 0 before this turn's choice.
				this._aiRoutineNo.value = 0;
			}

			// ルーチンに含まれているアクションを条件込みで格納
			List<Table.MonsterTable.ActionInfo> checkedActions = new List<Table.MonsterTable.ActionInfo>();
			
			// The routine index is used directly on the table array, so it must stay below the
			// number of routines. The wrap at the end of this method keeps it there.
			Table.MonsterTable.RoutineInfo targetRoutineInfo = aiInfo._routineInfos[ this._aiRoutineNo.value ];
			foreach( Table.MonsterTable.ActionInfo actionInfo in targetRoutineInfo._actionInfos )
			{
				// Only actions with a valid skill whose select conditions all hold go into the
				// draw. CheckConditions returns true for an empty condition list.
				if( actionInfo._monsterSkillID.value != Game.Defines.InvalidID &&
				    this.CheckConditions( actionInfo._selectConditions ) == true )
				{
					checkedActions.Add( actionInfo );
				}
			}

			// 次ルーチンのアクションを決定
			int random = UnityEngine.Random.Range( 0, 100 );
			// Weighted draw over 0 to 99. The roll is reduced by each action's rate until it falls
			// inside one. Example: rates 30 and 50 with roll 40 go 40 to 10, which is below 50, so
			// the second action is picked.
			foreach( Table.MonsterTable.ActionInfo actionInfo in checkedActions )
			{
				if( random < actionInfo._selectRate.value )
				{
					nextActionID = actionInfo._monsterSkillID.value;
					break;
				}
				// If the remaining rates sum below 100, a high roll passes every action. With
				// rates 30 and 50, a roll of 90 ends at 10 with nothing chosen, and InvalidID is
				// returned.
				random -= actionInfo._selectRate.value;
			}
			
			// 次ルーチン更新
			++this._aiRoutineNo.value;
			// The routine advances even when nothing was chosen, and it wraps at the table's
			// routine count. Example: with 3 routines, the index goes 0, 1, 2, 0.
			if( this._aiRoutineNo.value >= aiInfo._routineNum.value )
			{
				this._aiRoutineNo.value = 0;
			}
			
			return nextActionID;
		}

		/// <summary>
		/// スキルの再生.
		/// </summary>
		/// <returns><c>true</c>, if skill was played, <c>false</c> otherwise.</returns>
		/// <param name="skillID">Skill I.</param>
		public bool PlaySkill( uint skillID )
		{
			// IDが存在するか確認
			if( this._monsterID.value == Game.Defines.InvalidID )
			{
				// Refuses to queue anything for an unset monster or an invalid skill, and returns
				// false so the caller knows no action set was added.
				return false;
			}
			
			if( skillID == Game.Defines.InvalidID )
			{
				return false;
			}

			// 行動セット生成
			ActionManager.MonsterSkillActionSet actionSet = new ActionManager.MonsterSkillActionSet( Action.ActionType.MonsterSkill );

			// 事前アクション
			actionSet.Add( new CommonMonsterSkillBefore( this, skillID != 1000100u ) );

			// パーツ
			for( int i = 0; i < Table.MonsterSkillTable.GetSkillPartsNum( skillID ); ++i )
			{
				Table.MonsterSkillTable.SkillPartsInfo info = Table.MonsterSkillTable.GetSkillPartsInfo( skillID, i ); 
				if( info._monsterSkillPartsID.value != Game.Defines.InvalidID )
				{
					// Each part always gets exactly 10 parameters copied from the table entry, in
					// table order.
					float[] parameters = new float[ 10 ];
					for( int j = 0; j < 10; ++j )
					{
						parameters[ j ] = info._parameters[ j ].value;
					}
					// Parts for which the generator returns null are left out. The set still runs
					// with its before and after actions even if no parts were added.
					MonsterSkillParts parts = MonsterSkillPartsGenerator.Generate( info._monsterSkillPartsID.value, parameters, this );
					if( parts != null )
					{
						actionSet.Add( parts );
					}
				}
			}

			// 事後アクション
			actionSet.Add( new CommonAfterAction( this ) );

			// The set is queued, not run here, so its effects happen later in ActionManager's
			// order.
			ActionManager.Add( actionSet );
			
			return true;
		}

		/// <summary>
		/// バフ追加.
		/// </summary>
		/// <param name="buff">Buff.</param>
		public bool AddBuff( MonsterBuff buff
		                   , bool enter = true )
		{
			// 2つ以上バフを付けられないので削除する
			if( this._buffList.Count >= 1 )
			{
				// Only one buff slot exists. A buff offered while the slot is full is deleted at
				// once and false is returned, so the caller must not keep using it.
				buff.Delete( false );
				return false;
			}
			// リストに登録
			buff.hostMonster = this;
			// Subscribing to Deleting keeps _buffList and the viewer in step whenever the buff
			// removes itself, and OnRemove depends on this to empty the list.
			buff.Deleting += new BuffBase.DeleteEventHandler( this.DeletingBuff );
			this._buffList.Add( buff );
			this._buffViewer.AddBuff( buff, enter );
			return true;
		}

		/// <summary>
		/// バフ削除.
		/// </summary>
		/// <param name="buff">Buff.</param>
		public void DeletingBuff( BuffBase buff )
		{
			// リストから削除
			this._buffList.Remove( buff );
			this._buffViewer.RemoveBuff( buff );
		}

		/// <summary>
		/// バフ状態判定.
		/// </summary>
		/// <returns><c>true</c> if this instance is buff max; otherwise, <c>false</c>.</returns>
		public bool IsBuffMax()
		{
			
			// With the single slot, one buff already counts as full. This matches the limit
			// AddBuff applies.
			return this._buffList.Count >= 1;
		}

		/// <summary>
		/// デバフ追加.
		/// </summary>
		/// <param name="debuff">Debuff.</param>
		public bool AddDebuff( MonsterDebuff debuff
		                     , bool enter = true )
		{
			// 2つ以上デバフを付けられないので削除する
			if( this._debuffList.Count >= 1 )
			{
				// Same single-slot rule as AddBuff. A second debuff is deleted straight away and
				// false is returned.
				debuff.Delete( false );
				return false;
			}
			// リストに登録
			debuff.hostMonster = this;
			debuff.Deleting += new BuffBase.DeleteEventHandler( this.DeletingDebuff );
			this._debuffList.Add( debuff );
			this._buffViewer.AddBuff( debuff, enter );

			// Debuffs 1400004 and 1400006 also start their state effects, and DeletingDebuff stops
			// those effects again.
			if( debuff.buffID == 1400004u )
			{
				this._tamingEffect.Play();
			}

			if( debuff.buffID == 1400006u )
			{
				this._feverEffect.Play();
			}

			return true;
		}

		/// <summary>
		/// デバフ削除.
		/// </summary>
		/// <param name="debuff">Debuff.</param>
		public void DeletingDebuff( BuffBase debuff )
		{
			// リストから削除
			this._debuffList.Remove( debuff );
			this._buffViewer.RemoveBuff( debuff );

			// After removal the remaining debuffs are searched, and each effect is stopped only if
			// no other debuff carries its ID.
			BuffBase tamingDebuff = this.debuffList.Find( delegate( BuffBase buff )
			                                              {
				return buff.buffID == 1400004u;
			} );

			if( tamingDebuff == null )
			{
				this._tamingEffect.Out();
			}

			BuffBase feverDebuff = this.debuffList.Find( delegate( BuffBase buff )
			                                             {
				return buff.buffID == 1400006u;
			});

			if( feverDebuff == null )
			{
				this._feverEffect.Out();
			}
		}
		/// <summary>
		/// デバフ状態判定.
		/// </summary>
		/// <returns><c>true</c> if this instance is debuff max; otherwise, <c>false</c>.</returns>
		public bool IsDebuffMax()
		{
			// One debuff already fills the slot, the same limit AddDebuff applies.
			return this._debuffList.Count >= 1;
		}

		/// <summary>
		/// モンスターの出現.
		/// </summary>
		public void Appear()
		{
			DungeonCore core = DungeonCore.Instance;
			// Showing first lets SetVisible place the boss mark. SetAppeared then records the
			// appearance, and for a boss it also marks the boss as seen.
			this.SetVisible( true );
			this.SetAppeared( true );
			if( this.IsBoss() == true )
			{
				// The effect handle is kept so IsAppearing can ask whether the appearance effect
				// is still playing.
				this._appearEffect = core.effectManager.Play( EffectManager.EffectType.AppearBoss, this.transform.position );
				Evlalin.SoundManager.PlaySE( "SE_DUNGEON_MONSTER_ENCOUNT_02" );
			}
			else
			{
				this._appearEffect = core.effectManager.Play( EffectManager.EffectType.AppearMonster, this.transform.position );
				Evlalin.SoundManager.PlaySE( "SE_DUNGEON_MONSTER_ENCOUNT_01" );
			}
		}

		/// <summary>
		/// 出現エフェクトの再生中かどうか.
		/// </summary>
		/// <returns><c>true</c> if this instance is appearing; otherwise, <c>false</c>.</returns>
		public bool IsAppearing()
		{
			// False when no appearance effect has been started. Otherwise it follows the effect's
			// own playing state.
			if( this._appearEffect == null )
			{
				return false;
			}

			return this._appearEffect.IsPlaying();
		}
		
		/// <summary>
		/// 出現判定をセットします。.
		/// </summary>
		/// <param name="appeard">If set to <c>true</c> appeard.</param>
		public void SetAppeared( bool appeard )
		{
			this._appeard = appeard;
			if( this.IsBoss() == true )
			{
				if( this._appeard == true )
				{
					// The boss flag is only ever set here, never cleared, so later hides leave
					// IsBossAppeared true until SetMonster resets it.
					this._bossAppeard = true;
				}
			}
		}
		
		/// <summary>
		/// 出現判定.
		/// </summary>
		/// <returns><c>true</c> if this instance is appeared; otherwise, <c>false</c>.</returns>
		public override bool IsAppeared()
		{
			return this._appeard;
		}

		/// <summary>
		/// ボス登場済み判定.
		/// </summary>
		/// <returns><c>true</c> if this instance is boss appeared; otherwise, <c>false</c>.</returns>
		public bool IsBossAppeared()
		{
			return this._bossAppeard;
		}

		/// <summary>
		/// 召喚.
		/// </summary>
		public void Summon()
		{
			// 一時的に召喚動作
			this.Appear();
			// 召喚アニメ再生
			this._animator.Play( "Summon", -1, 0.0f );
		}
		
		/// <summary>
		/// 進化.
		/// </summary>
		public void Evolve()
		{
			// 一時的に進化
			this.SetVisible( true );
			// Unlike Appear and Summon, this shows the monster as appeared without any effect,
			// sound or animation.
			this.SetAppeared( true );
		}
		
		/// <summary>
		/// 条件中に指定したコンディションが含まれているかの確認 .
		/// </summary>
		/// <returns><c>true</c> if the specified tile is true; otherwise, <c>false</c>.</returns>
		/// <param name="conditions">Conditions.</param>
		protected bool CheckConditions( MinoType.InterruptCondition[] conditions )
		{
			// All conditions must hold, and the check stops at the first that fails. An empty
			// array counts as satisfied.
			foreach( MinoType.InterruptCondition condition in conditions )
			{
				if( this.CheckCondition( condition ) == false )
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// コンディションのチェック.
		/// </summary>
		/// <returns><c>true</c> if this instance is true the specified condition; otherwise, <c>false</c>.</returns>
		/// <param name="condition">Condition.</param>
		protected virtual bool CheckCondition( MinoType.InterruptCondition condition )
		{
			// Each HP case compares against a percentage of max HP using integer division.
			// Example: max HP 155 at 90% gives 13950 / 100 = 139, and HP 139 satisfies both
			// HpOver90 and HpUnder90 because both bounds are inclusive.
			DungeonCore core = DungeonCore.Instance;

			switch( condition )
			{
			// None always holds, so it never blocks an action.
			case MinoType.InterruptCondition.None:
				{
					return true;
				}
			case MinoType.InterruptCondition.HpMax: 
				{ 
					return this._hp.value == this._maxHP.value;
				}
			case MinoType.InterruptCondition.HpOver90:
				{
					return this._hp.value >= ( this._maxHP.value * 90 ) / 100;
				}
			case MinoType.InterruptCondition.HpUnder90:
				{
					return this._hp.value <= ( this._maxHP.value * 90 ) / 100;
				}
			case MinoType.InterruptCondition.HpOver80:
				{
					return this._hp.value >= ( this._maxHP.value * 80 ) / 100;
				}
			case MinoType.InterruptCondition.HpUnder80:
				{
					return this._hp.value <= ( this._maxHP.value * 80 ) / 100;
				}
			case MinoType.InterruptCondition.HpOver70:
				{
					return this._hp.value >= ( this._maxHP.value * 70 ) / 100;
				}
			case MinoType.InterruptCondition.HpUnder70:
				{
					return this._hp.value <= ( this._maxHP.value * 70 ) / 100;
				}
			case MinoType.InterruptCondition.HpOver60:
				{
					return this._hp.value >= ( this._maxHP.value * 60 ) / 100;
				}
			case MinoType.InterruptCondition.HpUnder60:
				{
					return this._hp.value <= ( this._maxHP.value * 60 ) / 100;
				}
			case MinoType.InterruptCondition.HpOver50:
				{
					return this._hp.value >= ( this._maxHP.value * 50 ) / 100;
				}
			case MinoType.InterruptCondition.HpUnder50:
				{
					return this._hp.value <= ( this._maxHP.value * 50 ) / 100;
				}
			case MinoType.InterruptCondition.HpOver40:
				{
					return this._hp.value >= ( this._maxHP.value * 40 ) / 100;
				}
			case MinoType.InterruptCondition.HpUnder40:
				{
					return this._hp.value <= ( this._maxHP.value * 40 ) / 100;
				}
			case MinoType.InterruptCondition.HpOver30:
				{
					return this._hp.value >= ( this._maxHP.value * 30 ) / 100;
				}
			case MinoType.InterruptCondition.HpUnder30:
				{
					return this._hp.value <= ( this._maxHP.value * 30 ) / 100;
				}
			case MinoType.InterruptCondition.HpOver20:
				{
					return this._hp.value >= ( this._maxHP.value * 20 ) / 100;
				}
			case MinoType.InterruptCondition.HpUnder20:
				{
					return this._hp.value <= ( this._maxHP.value * 20 ) / 100;
				}
			case MinoType.InterruptCondition.HpOver10:
				{
					return this._hp.value >= ( this._maxHP.value * 10 ) / 100;
				}
			case MinoType.InterruptCondition.HpUnder10:
				{
					return this._hp.value <= ( this._maxHP.value * 10 ) / 100;
				}
			case MinoType.InterruptCondition.NonMonsterPanelExist: 
				{
					// True when at least one visible, locatable panel has no monster standing on
					// it.
					Panel[] panels =  core.panelManager.GetLocatableVisibleObjects( delegate(Panel panel)
					{
						return core.monsterManager[ panel.col, panel.row ] == null;
					} );
					return panels.Length > 0;
				}
			case MinoType.InterruptCondition.ItemExist: 
				{
					return core.itemManager.GetLocatableVisibleObjects().Length > 0;
				}
			// The DiedIn cases compare the death type that Damage or Die stored.
			case MinoType.InterruptCondition.DiedInNormalAttack: 
				{
					return this._deathType == Defines.DamageType.NormalAttack;
				}
			case MinoType.InterruptCondition.DiedInSkill: 
				{
					return this._deathType == Defines.DamageType.Skill;
				}
			case MinoType.InterruptCondition.DiedInBuff: 
				{
					return this._deathType == Defines.DamageType.Buff;
				}
			case MinoType.InterruptCondition.DiedInItem: 
				{
					return this._deathType == Defines.DamageType.Item;
				}
			// The stairs and clear gate cases check the grid cell of this monster's current column
			// and row.
			case MinoType.InterruptCondition.OnStairs: 
				{
					return core.stairsManager[ this.col, this.row ] != null;
				}
			case MinoType.InterruptCondition.NotOnStairs: 
				{
					return core.stairsManager[ this.col, this.row ] == null;
				}
			case MinoType.InterruptCondition.OnClearGate: 
				{
					return core.returnCircleManager[ this.col, this.row ] != null;
				}
			case MinoType.InterruptCondition.NotOnClearGate: 
				{
					return core.returnCircleManager[ this.col, this.row ] == null;
				}
			case MinoType.InterruptCondition.PartyAttachedBuffAir: 
				{
					// These cases look for buff ID 600010 or debuff ID 700001 on the player.
					return core.player.buffList.Find( delegate( BuffBase buff )
					{
						return buff.buffID == 600010u;
					} ) != null;
				}
			case MinoType.InterruptCondition.PartyNotAttachedBuffAir: 
				{
					return core.player.buffList.Find( delegate( BuffBase buff )
					{
						return buff.buffID == 600010u;
					} ) == null;
				}
			case MinoType.InterruptCondition.PartyAttachedDebuffSleep: 
				{
					return core.player.debuffList.Find( delegate( BuffBase buff )
					{
						return buff.buffID == 700001u;
					} ) != null;
				}
			case MinoType.InterruptCondition.PartyNotAttachedDebuffSleep: 
				{
					return core.player.debuffList.Find( delegate( BuffBase buff )
					{
						return buff.buffID == 700001u;
					} ) == null;
				}
			case MinoType.InterruptCondition.PartyHaveIngredient: 
				{
					// True when the run's reward info holds at least one ingredient. The next case
					// is its exact opposite.
					return Backup.BackupData.dungeonProcessInfo.rewardInfo.GetRewardIngredientsTotalNum() > 0;
				}
			case MinoType.InterruptCondition.PartyDontHaveIngredient: 
				{
					return Backup.BackupData.dungeonProcessInfo.rewardInfo.GetRewardIngredientsTotalNum() == 0;
				}
			}
			
			// A condition value not handled by the switch counts as not met.
			return false;
		}
		
		/// <summary>
		/// オブジェクト消滅時の処理です.
		/// </summary>
		public override void OnRemove()
		{
			// 自動発動スキルの削除
			while( this._autoSkillList.Count > 0 )
			{
				// Each auto-skill is deleted and then removed by hand. Its deletion is not relied
				// on to update this list.
				this._autoSkillList[ 0 ].Delete(false);
				this._autoSkillList.RemoveAt( 0 );
			}
			this._autoSkillList.Clear();
			
			// These loops delete the first entry until the list is empty. They depend on each
			// Delete raising Deleting, which runs DeletingBuff or DeletingDebuff to remove the
			// entry, and an entry that stays in the list would keep the loop running.
			while( this._buffList.Count > 0 )
			{
				this._buffList[ 0 ].Delete(false);
			}
			while( this._debuffList.Count > 0 )
			{
				this._debuffList[ 0 ].Delete(false);
			}
		}

		/// <summary>
		/// タップ時に呼ばれます.
		/// </summary>
		protected override void OnTap()
		{
			base.OnTap();
			
			// Tap handlers get the monster itself, so one handler can serve many monsters.
			if( this.Taped != null )
			{
				this.Taped( this );
			}
		}

		/// <summary>
		/// 長押し時に呼ばれる.
		/// </summary>
		protected override void OnLongPressStart()
		{
			DungeonCore core = DungeonCore.Instance;
			
			base.OnLongPressStart();
			
			// Long presses do nothing in the tutorial. A visible monster opens the info window,
			// and a mimicking one shows the ingredient or item it imitates.
			if( core.IsTutorial() == false )
			{
				// 擬態していない
				if( this.IsMimicking() == false )
				{	
					MonsterInformationWindow window = core.ShowWindow( Defines.WindowType.MonsterInfo ) as MonsterInformationWindow;
					window.SetParameter( this );
				}
				else
				{
					// For the mimicry types that look like ingredients or items, these lookups
					// return the imitated ID. Other mimicry types give InvalidID for both, so
					// neither branch runs.
					uint ingredientID = this.GetMimicryIngredientID();
					uint itemID = this.GetMimicryItemID();
					if( ingredientID != Game.Defines.InvalidID )
					{
						Game.Prefab.BalloonIngredient balloon = core.ShowBalloon( Defines.BalloonType.IngredientInfo ) as Game.Prefab.BalloonIngredient;
						balloon.SetParameter( ingredientID , false );

						// The balloon is placed at a point baloonOffset local units above the
						// monster, measured relative to the UI root.
						Vector3 position = ( this.transform.TransformPoint( 0f, Monster.baloonOffset, 0f ) - this.transform.root.position );
						balloon.SetPosition( position.x, position.y );

					}
					else if( itemID != Game.Defines.InvalidID )
					{
						// ショートカットモードだったらダイアログを表示しない
						if( Backup.BackupData.GetUserInfo().flgItemShortcut == true )
						{
							// タップイベントを発行する
							if( this.Taped != null )
							{
								// In item shortcut mode a long press on an item disguise behaves
								// like a tap, and no balloon is opened.
								this.Taped( this );
							}
						}
						else
						{
							Game.Prefab.BalloonItem balloon = core.ShowBalloon( Defines.BalloonType.ItemInfo ) as Game.Prefab.BalloonItem;
							balloon.SetParameter( itemID );
							Vector3 position = ( this.transform.TransformPoint( 0f, Monster.baloonOffset, 0f ) - this.transform.root.position );
							balloon.SetPosition( position.x, position.y );
						}
					}
				}
			}
		}

		/// <summary>
		/// 長押しから離した時に呼ばれる.
		/// </summary>
		protected override void OnLongPressRelease()
		{
			DungeonCore core = DungeonCore.Instance;

			base.OnLongPressRelease();
			
			// Closes only the balloons that OnLongPressStart opened. In item shortcut mode no
			// balloon was shown, so none is closed.
			if( core.IsTutorial() == false )
			{
				if( this.IsMimicking() == true )
				{
					if( this.GetMimicryIngredientID() != Game.Defines.InvalidID )
					{	
						core.CloseBalloon( 0 );
					}
					else if( this.GetMimicryItemID() != Game.Defines.InvalidID )
					{
						if( Backup.BackupData.GetUserInfo().flgItemShortcut == false )
							core.CloseBalloon( 0 );
					}
				}
			}
		}

		/// <summary>
		/// モンスター消滅エフェクト.
		/// </summary>
		public void OnDeadMonster()
		{
			DungeonCore core = DungeonCore.Instance;
			
			// Plays the dead effect at the monster's world position. It does not change HP or any
			// flag.
			core.effectManager.Play( EffectManager.EffectType.MonsterDead, this.transform.position );
		}

		/// <summary>
		/// モンスター特殊素材ドロップエフェクト.
		/// </summary>
		public void OnToFood()
		{
			// The ingredient effect plays only when the monster carries a valid drop ingredient.
			if( this._dropIngredient.value != Game.Defines.InvalidID )
			{
				DungeonCore core = DungeonCore.Instance;
				
				core.effectManager.Play( EffectManager.EffectType.ApeearIngredient, this.transform.position );
			}
		}

		/// <summary>
		/// モンスターを食べた時に呼ばれます
		/// </summary>
		public void OnPutFood()
		{
			// とりあえず見えなくしておく
			this.SetVisible( false );
			// Clearing _playDie is what lets IsDieEnd report the death sequence as finished.
			this._appeard = false;
			this._playDie = false;
		}
		
		/// <summary>
		/// アトラスの読み込みが完了したとき呼ばれるコールバック関数.
		/// </summary>
		/// <param name="atlas">Atlas.</param>
		/// <param name="tableID">Table I.</param>
		private void LoadTextureEndCallback( UIAtlas atlas, uint tableID )
		{
			// Marks the monster ready once its atlas is stored. A mimicking monster keeps its
			// disguise, and the real atlas waits in _atlas until SetMimicking(false).
			this._atlas = atlas;
			this._ready = true;
			if( this.IsMimicking() == true )
			{
				this.SetMimicSprite();
			}
			else
			{
				this._monsterSprite.atlas = this._atlas;
				// Unlike the SetMimicking branch, this callback does not reset the sprite size to
				// 128.
				this._monsterSprite.spriteName = Table.ConvertID.ToString( Table.MonsterTable.GetMonsterGraphicID( tableID ) ) + "icon";
			}
		}

		/// <summary>
		/// 擬態用スプライトを設定する.
		/// </summary>
		private void SetMimicSprite()
		{
			// Returns at once when the monster is not mimicking, so a callback that arrives late
			// never puts the disguise on a revealed monster.
			if( this.IsMimicking() == false )
			{
				return;
			}
			
			// The atlas is switched before the type check. A mimicry type with no case keeps the
			// previous sprite name and size on the mimicry atlas.
			this._monsterSprite.atlas = this._mimicryAtlas;
			switch( Table.MonsterTable.GetMonsterMimicryType( this._monsterID.value ) )
			{
			// Stair disguises use 120 pixels, Indication uses 133, and every ingredient and item
			// disguise uses 136.
			case MinoType.MonsterMimicryType.Stair:
				this._monsterSprite.spriteName = "Camouflage_Panel_Stairs";
				this._monsterSprite.width = 120;
				this._monsterSprite.height = 120;
				break;
			case MinoType.MonsterMimicryType.Indication:
				this._monsterSprite.spriteName = "color1";
				this._monsterSprite.width = 133;
				this._monsterSprite.height = 133;
				break;
			case MinoType.MonsterMimicryType.WhippedCream1:
				this._monsterSprite.spriteName = "Camouflage_ING10801";
				this._monsterSprite.width = 136;
				this._monsterSprite.height = 136;
				break;
			case MinoType.MonsterMimicryType.WhippedCream2:
				this._monsterSprite.spriteName = "Camouflage_ING10802";
				this._monsterSprite.width = 136;
				this._monsterSprite.height = 136;
				break;
			case MinoType.MonsterMimicryType.WhippedCream3:
				this._monsterSprite.spriteName = "Camouflage_ING10803";
				this._monsterSprite.width = 136;
				this._monsterSprite.height = 136;
				break;
			case MinoType.MonsterMimicryType.WhippedCream4:
				this._monsterSprite.spriteName = "Camouflage_ING10804";
				this._monsterSprite.width = 136;
				this._monsterSprite.height = 136;
				break;
			case MinoType.MonsterMimicryType.ItemLifeOrb:
				this._monsterSprite.spriteName = "Camouflage_ITM00003";
				this._monsterSprite.width = 136;
				this._monsterSprite.height = 136;
				break;
			case MinoType.MonsterMimicryType.ItemMagicHourglass:
				this._monsterSprite.spriteName = "Camouflage_ITM00001";
				this._monsterSprite.width = 136;
				this._monsterSprite.height = 136;
				break;
			case MinoType.MonsterMimicryType.ItemEarthLens:
				this._monsterSprite.spriteName = "Camouflage_ITM00010";
				this._monsterSprite.width = 136;
				this._monsterSprite.height = 136;
				break;
			case MinoType.MonsterMimicryType.ItemEmptySpacePrism:
				this._monsterSprite.spriteName = "Camouflage_ITM00006";
				this._monsterSprite.width = 136;
				this._monsterSprite.height = 136;
				break;
			case MinoType.MonsterMimicryType.FevaChicken1:
				this._monsterSprite.spriteName = "Camouflage_ING15201";
				this._monsterSprite.width = 136;
				this._monsterSprite.height = 136;
				break;
			case MinoType.MonsterMimicryType.FevaChicken2:
				this._monsterSprite.spriteName = "Camouflage_ING15202";
				this._monsterSprite.width = 136;
				this._monsterSprite.height = 136;
				break;
			case MinoType.MonsterMimicryType.FevaChicken3:
				this._monsterSprite.spriteName = "Camouflage_ING15203";
				this._monsterSprite.width = 136;
				this._monsterSprite.height = 136;
				break;
			case MinoType.MonsterMimicryType.FevaChicken4:
				this._monsterSprite.spriteName = "Camouflage_ING15204";
				this._monsterSprite.width = 136;
				this._monsterSprite.height = 136;
				break;
			case MinoType.MonsterMimicryType.Squid1:
				this._monsterSprite.spriteName = "Camouflage_ING15205";
				this._monsterSprite.width = 136;
				this._monsterSprite.height = 136;
				break;
			case MinoType.MonsterMimicryType.Squid2:
				this._monsterSprite.spriteName = "Camouflage_ING15206";
				this._monsterSprite.width = 136;
				this._monsterSprite.height = 136;
				break;
			case MinoType.MonsterMimicryType.Squid3:
				this._monsterSprite.spriteName = "Camouflage_ING15207";
				this._monsterSprite.width = 136;
				this._monsterSprite.height = 136;
				break;
			case MinoType.MonsterMimicryType.Squid4:
				this._monsterSprite.spriteName = "Camouflage_ING15208";
				this._monsterSprite.width = 136;
				this._monsterSprite.height = 136;
				break;
			case MinoType.MonsterMimicryType.ConsaCarrot1:
				this._monsterSprite.spriteName = "Camouflage_ING15209";
				this._monsterSprite.width = 136;
				this._monsterSprite.height = 136;
				break;
			case MinoType.MonsterMimicryType.ConsaCarrot2:
				this._monsterSprite.spriteName = "Camouflage_ING15210";
				this._monsterSprite.width = 136;
				this._monsterSprite.height = 136;
				break;
			case MinoType.MonsterMimicryType.ConsaCarrot3:
				this._monsterSprite.spriteName = "Camouflage_ING15211";
				this._monsterSprite.width = 136;
				this._monsterSprite.height = 136;
				break;
			case MinoType.MonsterMimicryType.ConsaCarrot4:
				this._monsterSprite.spriteName = "Camouflage_ING15212";
				this._monsterSprite.width = 136;
				this._monsterSprite.height = 136;
				break;
			}
		}

		/// <summary>
		/// 擬態食材IDを返します.
		/// </summary>
		/// <returns>The mimicry ingredient I.</returns>
		public uint GetMimicryIngredientID()
		{
			// The array is indexed by the mimicry type's integer value, so its order must match
			// the enum numbering. Its 23 entries cover values 0 to 22, and value 3, for example,
			// returns 2710801.
			uint[] mimicryIngredients ={
				Game.Defines.InvalidID,
				Game.Defines.InvalidID,
				Game.Defines.InvalidID,
				2710801,												// ホイップクリーム
				2710802,												// ホイップクリーム
				2710803,												// ホイップクリーム
				2710804,												// ホイップクリーム
				Game.Defines.InvalidID,
				Game.Defines.InvalidID,
				Game.Defines.InvalidID,
				Game.Defines.InvalidID,
				2715201,												// 鶏肉
				2715202,												// 鶏肉
				2715203,												// 鶏肉
				2715204,												// 鶏肉
				2715205,												// イカ
				2715206,												// イカ
				2715207,												// イカ
				2715208,												// イカ
				2715209,												// 人参
				2715210,												// 人参
				2715211,												// 人参
				2715212													// 人参
			};
			// The mimicry type is cast to int and used as the array index, so each value must stay
			// within the 23 entries. Types that are not ingredient disguises map to InvalidID.
			return mimicryIngredients[ ( int )Table.MonsterTable.GetMonsterMimicryType( this._monsterID.value ) ];
		}

		/// <summary>
		/// 擬態アイテムIDを返します.
		/// </summary>
		/// <returns>The mimicry item I.</returns>
		public uint GetMimicryItemID()
		{
			// Only the four item disguise types return an item ID. Every other type returns
			// InvalidID, and OnLongPressStart reads that as "not an item".
			uint itemID = Game.Defines.InvalidID;
			switch( Table.MonsterTable.GetMonsterMimicryType( this._monsterID.value ) )
			{
			case MinoType.MonsterMimicryType.ItemLifeOrb:
				itemID = 2900003;
				break;
			case MinoType.MonsterMimicryType.ItemMagicHourglass:
				itemID = 2900001;
				break;
			case MinoType.MonsterMimicryType.ItemEarthLens:
				itemID = 2900010;
				break;
			case MinoType.MonsterMimicryType.ItemEmptySpacePrism:
				itemID = 2900006;
				break;
			}
			return itemID;
		}
	}
}
