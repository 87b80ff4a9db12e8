/*
 * Runs dungeon play steps as small state machines, each a SystemActionBase subclass that keeps its
 * progress in a protected _state enum and is driven by repeated Update calls until IsEnd sees the
 * End state. Each Update moves at most one state forward, so interrupt timings, queued child
 * actions and waits happen in a fixed order across frames. Update returns false while waiting on
 * network responses or loading, and right after some child actions are queued. StartDungeon chains
 * most of the work: it loads effects and voices, queues GetHierarchyData and then SetupFloor,
 * fades in, fires start interrupts and starts any tutorial. State is shared through
 * DungeonCore.Instance, Backup.BackupData and PlayData.DungeonData.
 */
using UnityEngine;
using System.Collections.Generic;
using Evlalin;
using Defines = Game.Defines;

namespace DungeonPlayScene
{
	// ダンジョンデータを取得する
	public class GetHierarchyData : SystemActionBase
	{
		// 状態
		protected enum State
		{
			GetHierarchyData,
			GetHierarchyDataWait,
			End
		}

		// パラメーター
		protected State _state;

		// コンストラクタ
		public GetHierarchyData()
		{
			// Starting here means the first Update sends the request at once.
			_state = State.GetHierarchyData;
		}

		void Initialise()
		{
		}

		public override bool Update()
		{
			switch( _state)
			{
				case State.GetHierarchyData:
					{
						// The request uses the area, dungeon and hierarchy IDs stored in the
						// backup floor info, so the fetched hierarchy is the one the saved
						// progress points at.
						Network.NetworkCommand.RequestUserDungeonHierarchy param = new Network.NetworkCommand.RequestUserDungeonHierarchy();
						param.areaID = Backup.BackupData.dungeonProcessInfo.floorInfo.GetAreaID();
						param.dungeonID = Backup.BackupData.dungeonProcessInfo.floorInfo.GetDungeonID();
						param.hierarchyID = Backup.BackupData.dungeonProcessInfo.floorInfo.GetHierarchyID();
						Game.GameNetworkRequestSet.GetHierarchyData(	ResponseGetHierarchyDataCallback,
																		param,
																		Game.GameNetworkManager.ConnectingWindowType.Mask,
																		null);
						// Only the response callback moves the state past the wait, so every
						// Update until then goes through the wait case and returns false.
						_state = State.GetHierarchyDataWait;
					}
					break;
					
				case State.GetHierarchyDataWait:
					return false;
			}
			
			// Reached after sending the request and in the End state; only the wait case returns
			// false.
			return true;
		}
		
		public override bool IsEnd()
		{
			// End is set only in the response callback, so this action finishes only after a
			// server response has arrived.
			return ( _state == State.End);
		}

		// レスポンス
		private void ResponseGetHierarchyDataCallback( Game.GameNetworkCommand.ResponseUserDungeonHierarchy hierarchyData)
		{
			// ダンジョンデータをセット
			PlayData.DungeonData.SetHierarchyData( hierarchyData);

			// 開始フロアをセット
			PlayData.DungeonData.SetHierarchyStartFloor( DungeonCore.SerchFloorCount( hierarchyData._floorDatas[0]._floorID.value));
			
			// The hierarchy is stored first, then the start floor is derived from the first
			// floor's ID through SerchFloorCount; setting End last is what lets IsEnd report
			// completion.
			_state = State.End;
		}
	}
	
	
	// ギブアップ
	public class GiveUp : SystemActionBase
	{
		// 状態
		protected enum State
		{
			TimingGiveUpBefore,
			GiveUp,
			End
		}

		// パラメーター
		protected State _state;

		// コンストラクタ
		public GiveUp()
		{
			// Begins with the GiveUpBefore timing, so the scene change is queued one Update later.
			_state = State.TimingGiveUpBefore;
		}

		void Initialise()
		{
		}

		public override bool Update()
		{
			switch( _state)
			{
				case State.TimingGiveUpBefore:
					// Fires the GiveUpBefore interrupt with this action as context before the
					// result scene is requested, so anything registered for that timing runs
					// first.
					InterruptManager.Interrupt( MinoType.InterruptSource.PlayerNormalAction, MinoType.InterruptTiming.GiveUpBefore, this);
					_state = State.GiveUp;
					break;
					
				case State.GiveUp:
					// Queues a scene change carrying the GiveUp result and ends in the same
					// Update, without waiting for the change to happen.
					ActionManager.Add( new ChangeScene( Game.DungeonResult.GiveUp));
					_state = State.End;
					break;
			}

			return true;
		}
		
		public override bool IsEnd()
		{
			return ( _state == State.End);
		}
	}

	// アイテム取得
	public class KeepItem : SystemActionBase
	{
		// 状態
		protected enum State {
			KeepItem,
			End
		}

		// パラメーター
		protected State _state;

		/// <summary>
		/// The item to pick up is kept in the inherited targetItem field and used in a single
		/// Update.
		/// </summary>
		public KeepItem(Item item)
		{
			_state = State.KeepItem;
			targetItem = item;
		}

		void Initialise()
		{
		}

		public override bool Update()
		{
			DungeonCore core = DungeonCore.Instance;
			switch( _state)
			{
				case State.KeepItem:
					// The currently kept item ID is read before KeepItem replaces it; InvalidID
					// means nothing was held, so nothing is put back on the floor.
					uint oldItemID = core.player.GetKeepItem();
					// Column and row are copied before Remove so the old item can be placed on the
					// cell the picked-up item occupied.
					int col = targetItem.col;
					int row = targetItem.row;
					// The effect is played at the item's position while the item still exists,
					// before it is removed.
					core.effectManager.Play( EffectManager.EffectType.KeepItem, targetItem.transform.position, 0);
					core.player.KeepItem( targetItem.GetItemID());
					core.itemManager.Remove(targetItem);
					if( oldItemID != Game.Defines.InvalidID )
					{
						// Gets an Item at the saved column and row, gives it the previously kept
						// ID and shows it, so a swap leaves the old item where the new one lay.
						Item item = core.itemManager.Locate( col, row);
						item.SetItem( oldItemID);
						item.Appear();
					}
					PutSituationMessage(CommonProgramText.LogMessage.Txt90002);	// そうびを とった！
					SoundManager.PlaySE( "SE_DUNGEON_PLAYER_ITEM_PICKUP");
					
					// All the pickup work happens in one Update, which then ends the action.
					_state = State.End;
					break;
			}
			return true;
		}
		
		public override bool IsEnd()
		{
			return ( _state == State.End);
		}
	}

	// 異常強化終了前のメッセージ処理
	public class MessageDeleteBuff : SystemActionBase
	{
		// 状態
		protected enum State {
			Message,
			End
		}

		// パラメーター

		protected State _state;

		/// <summary>
		/// Update checks ownerPartyBuff first and ownerMonsterBuff second, so the overload used
		/// decides which message branch can run.
		/// </summary>
		public MessageDeleteBuff(PartyBuffBase owner)
			: base(owner)
		{
			_state = State.Message;
		}

		public MessageDeleteBuff(MonsterBuffBase owner)
			: base(owner)
		{
			_state = State.Message;
		}

		void Initialise()
		{
		}

		public override bool Update()
		{
			switch( _state)
			{
				case State.Message:
					if (( ownerPartyBuff != null))
					{
						// The buff ID's type picks the message: buff and debuff each have their
						// own text, and any other ID type logs nothing.
						switch( Table.ConvertID.GetIDType( ownerPartyBuff.buffID))
						{
							case MinoType.IDType.PartyBuffID:
								PutSituationMessage( CommonProgramText.LogMessage.Txt90009);
								break;
								
							case MinoType.IDType.PartyDebuffID:
								PutSituationMessage( CommonProgramText.LogMessage.Txt90010);
								break;
						}
					}
					else if (( ownerMonsterBuff != null))
					{
						// The host is stored as targetMonster before the message is put out; if
						// the host is no longer alive, no message is logged at all.
						targetMonster = ownerMonsterBuff.hostMonster;
						if (targetMonster.IsAlive())
						{
							switch( Table.ConvertID.GetIDType( ownerMonsterBuff.buffID))
							{
								case MinoType.IDType.MonsterBuffID:
									PutSituationMessage( CommonProgramText.LogMessage.Txt90034);
									break;
									
								case MinoType.IDType.MonsterDebuffID:
									PutSituationMessage( CommonProgramText.LogMessage.Txt90035);
									break;
							}
						}
					}
					// End follows in the same Update whether or not a message was logged.
					_state = State.End;
					break;
			}
			return true;
		}
		
		public override bool IsEnd()
		{
			return ( _state == State.End);
		}
	}
	
	// パワーアップメッセージ処理
	public class MessagePowerUp : SystemActionBase
	{
		// 状態
		protected enum State {
			Message,
			End
		}

		protected State _state;
		/// <summary>
		/// The characters to announce, one message each, in array order.
		/// </summary>
		protected Character[] _characters;
	
		public MessagePowerUp( Character[] characters)
		{
			_state = State.Message;
			_characters = characters;
		}
		
		void Initialise()
		{
		}
		
		public override bool Update()
		{
			switch( _state)
			{
				case State.Message:
					// targetCharacter is set before each message so every message is issued with
					// that character as target; an empty array logs nothing and still ends.
					foreach (Character c in _characters)
					{
						targetCharacter = c;
						PutSituationMessage( CommonProgramText.LogMessage.Txt90018);
					}
					_state = State.End;
					break;
			}
			return true;
		}
		
		public override bool IsEnd()
		{
			return ( _state == State.End);
		}
	}

	// 敵の行動
	public class MonsterAI : SystemActionBase
	{
		// 状態
		protected enum State {
			TimingMonsterAIStart,
			TimingMonsterAIBefore,
			MonsterAI,
			TimingMonsterAIAfter,
			TimingMonsterAIEnd,
			End
		}

		// パラメーター
		protected State _state;
		/// <summary>
		/// Captured at construction, before the start timing clears the monster's flag, so this
		/// turn's action is still skipped for a monster that was resting.
		/// </summary>
		protected bool _resting;

		// コンストラクタ
		public MonsterAI(Monster owner)
			: base(owner)
		{
			_state = State.TimingMonsterAIStart;
			_resting = ownerMonster.IsResting();
		}

		void Initialise()
		{
		}

		public override bool Update()
		{
			switch( _state)
			{
				case State.TimingMonsterAIStart:
					if ( _resting)
					{
						// Only the monster's own flag is cleared here; the stored copy keeps the
						// old value for the MonsterAI step.
						ownerMonster.SetResting( false);
					}
					InterruptManager.Interrupt( MinoType.InterruptSource.MonsterNormalAction, MinoType.InterruptTiming.MonsterAIStart, this);
					_state = State.TimingMonsterAIBefore;
					break;
				
				case State.TimingMonsterAIBefore:
					InterruptManager.Interrupt( MinoType.InterruptSource.MonsterNormalAction, MinoType.InterruptTiming.MonsterAIBefore, this);
					_state = State.MonsterAI;
					break;

				case State.MonsterAI:
					// A monster acts only if it was not resting when this action was built and is
					// not mimicking; acted is set only in that case.
					if (( !_resting) && ( !ownerMonster.IsMimicking()))
					{
						// InvalidID means no skill was chosen, so a Normal ActionSet is queued
						// instead, holding the before-attack, attack, after-attack and
						// after-action steps in that order.
						uint skillID = ownerMonster.GetNextAction();
						if( skillID != Game.Defines.InvalidID)
						{
							ownerMonster.PlaySkill( skillID);
						}
						else
						{
							ActionManager.ActionSet actionSet = new ActionManager.ActionSet( Action.ActionType.Normal);
							actionSet.Add( new CommonMonsterAttackBefore( ownerMonster));
							actionSet.Add( new MonsterAttack( ownerMonster));
							actionSet.Add( new CommonMonsterAttackAfter( ownerMonster));
							actionSet.Add( new CommonAfterAction( ownerMonster));
							ActionManager.Add( actionSet);
						}
						ownerMonster.acted = true;
					}
					// The After timing fires in this same step, right after the skill is played or
					// the attack set queued, so the next state is TimingMonsterAIEnd.
					InterruptManager.Interrupt( MinoType.InterruptSource.MonsterNormalAction, MinoType.InterruptTiming.MonsterAIAfter, this);
					_state = State.TimingMonsterAIEnd;
					break;

				case State.TimingMonsterAIEnd:
					InterruptManager.Interrupt( MinoType.InterruptSource.MonsterNormalAction, MinoType.InterruptTiming.MonsterAIEnd, this);
					_state = State.End;
					break;
			}
			return true;
		}
		
		public override bool IsEnd()
		{
			return _state == State.End;
		}
	}

	// プレイヤーの攻撃前の共通アクション
	public class PlayerAttackBefore : SystemActionBase
	{
		// 状態
		protected enum State {
			TimingPlaySkillBefore,
			AddAttack,
			End
		}

		// パラメーター
		protected State _state;
	
		// コンストラクタ
		public PlayerAttackBefore( Monster monster)
		{
			_state = State.TimingPlaySkillBefore;
			// The monster is kept as targetMonster and later passed to the PlayerAttack.
			targetMonster = monster;
		}

		void Initialise()
		{
		}

		public override bool Update()
		{
			switch( _state)
			{
				case State.TimingPlaySkillBefore:
					// AttackBefore fires one Update before the attack is created, with this action
					// as context.
					InterruptManager.Interrupt( MinoType.InterruptSource.PlayerNormalAction, MinoType.InterruptTiming.AttackBefore, this);
					_state = State.AddAttack;
					break;
					
				case State.AddAttack:
					PlayerAttack attack = new PlayerAttack( targetMonster);
					ActionManager.Add( attack);
					actionSet.Add( attack);
					_state = State.End;
					break;
			}
			return true;
		}
		
		public override bool IsEnd()
		{
			return ( _state == State.End);
		}
	}
	
	// 偽装解除
	public class ReleaseMimicry : SystemActionBase
	{
		// 状態
		protected enum State {
			TimingReleaseMimicryBefore,
			ReleaseMimicry,
			TimingReleaseMimicryAfter,
			End
		}

		// パラメーター
		protected State _state;

		// コンストラクタ
		public ReleaseMimicry(Monster monster)
		{
			_state = State.TimingReleaseMimicryBefore;
			// The monster to reveal; the release itself happens one Update later, after the Before
			// timing.
			targetMonster = monster;
		}
		
		public override bool Update()
		{
			DungeonCore core = DungeonCore.Instance;
			switch( _state)
			{
				case State.TimingReleaseMimicryBefore:
					InterruptManager.Interrupt( MinoType.InterruptSource.MonsterNormalAction, MinoType.InterruptTiming.ReleaseMimicryBefore, this);
					_state = State.ReleaseMimicry;
					break;
					
				case State.ReleaseMimicry:
					// The release runs only if the monster is still mimicking; otherwise this step
					// just moves on, and both the Before and After timings still fire.
					if( targetMonster.IsMimicking())
					{
						targetMonster.SetMimicking( false);
						targetMonster.Appear();
						//探索度算出
						core.SetupIndication();
						// The autosave is reserved after the mimicking flag is cleared and the
						// indication is recomputed.
						core.ReserveAutoSave();

						// 偽装モンスターの出現ログを流す
						CommonProgramText.LogMessage[] mimicryLogTable = new CommonProgramText.LogMessage[]
						{
							CommonProgramText.LogMessage.Max,			// None
							CommonProgramText.LogMessage.Txt90033,		// Flame
							CommonProgramText.LogMessage.Max,			// Ice
							CommonProgramText.LogMessage.Txt90036,		// Wind
							CommonProgramText.LogMessage.Txt90037,		// Thunder
							CommonProgramText.LogMessage.Txt90038,		// Water
							CommonProgramText.LogMessage.Txt90039,		// Earth
							CommonProgramText.LogMessage.Txt90042,		// IronBlackBox
							CommonProgramText.LogMessage.Txt90042,		// ToughShell
							CommonProgramText.LogMessage.Txt90042,		// GlassArmor
							CommonProgramText.LogMessage.Txt90042,		// EnfeebleResist
							CommonProgramText.LogMessage.Txt90048,		// DrainResist
							CommonProgramText.LogMessage.Txt90048,		// StunResist
							CommonProgramText.LogMessage.Txt90048,		// PetrificationResist
							CommonProgramText.LogMessage.Txt90048,		// ToxicationResist
							CommonProgramText.LogMessage.Txt90048,		// ChangeStatusResist
							CommonProgramText.LogMessage.Txt90048,		// FireResist
							CommonProgramText.LogMessage.Txt90048,		// WaterResist
							CommonProgramText.LogMessage.Txt90048,		// EarthResist
							CommonProgramText.LogMessage.Txt90048,		// ThunderResist
							CommonProgramText.LogMessage.Txt90048,		// IceResist
							CommonProgramText.LogMessage.Txt90048,		// WindResist
							CommonProgramText.LogMessage.Txt90048,
						};
						// The table is indexed by mimicryType cast to int, and entries holding
						// LogMessage.Max mean no log: the entry marked None logs nothing, while
						// the one marked Flame logs Txt90033.
						if( mimicryLogTable[(int)targetMonster.mimicryType] != CommonProgramText.LogMessage.Max)
						{
							PutSituationMessage( mimicryLogTable[(int)targetMonster.mimicryType]);
						}
					}
					_state = State.TimingReleaseMimicryAfter;
					break;
					
				case State.TimingReleaseMimicryAfter:
					InterruptManager.Interrupt( MinoType.InterruptSource.MonsterNormalAction, MinoType.InterruptTiming.ReleaseMimicryAfter, this);
					_state = State.End;
					break;
			}
			return true;
		}
		
		public override bool IsEnd()
		{
			return ( _state == State.End);
		}
	}

	// RemoveResist 
	public class RemoveResist : SystemActionBase
	{
		// 状態
		protected enum State {
			RemoveResist,
			Log,
			End
		}

		// パラメーター
		protected State _state;
		/// <summary>
		/// The action whose damage is being changed; its target monster becomes this action's
		/// target.
		/// </summary>
		protected Action _interruptedAction;
		/// <summary>
		/// Records whether the attack's own element was resisted before the values are reset, since
		/// the reset removes that information.
		/// </summary>
		protected bool _resistedDamage = false;
	
		// コンストラクタ
		public RemoveResist( Action interruptedAction, MonsterBuffBase owner)
			: base(owner)
		{
			_state = State.RemoveResist;
			_interruptedAction = interruptedAction;
			targetMonster = _interruptedAction.targetMonster;
		}
		
		public override bool Update()
		{
			switch( _state)
			{
				case State.RemoveResist:
					// A resist value under 1.0 for the attacking element counts as resisted: 0.5
					// sets the flag, while 1.0 or 1.5 does not.
					if( _interruptedAction.damage.elementsResist[(int)_interruptedAction.damage.attackElementType].value < 1.0f)
					{
						_resistedDamage = true;
					}
					// Walks element indexes 0 to 6 from None and raises each value under 1.0 to
					// exactly 1.0; values at or above 1.0 are left as they are.
					for( MinoType.ElementType i = MinoType.ElementType.None; (int)i < 7; i++)
					{
						if( _interruptedAction.damage.elementsResist[(int)i].value < 1.0f)
						{
							_interruptedAction.damage.elementsResist[(int)i].value = 1.0f;
						}
					}
					_state = State.Log;
					break;

				case State.Log:
					// The message is logged one Update after the reset, and only when the
					// attacking element had been resisted.
					if( _resistedDamage)
					{
						PutSituationMessage( CommonProgramText.LogMessage.Txt90043);
					}
					_state = State.End;
					break;
			}
			return true;
		}
		
		public override bool IsEnd()
		{
			return ( _state == State.End);
		}
	}
	
	// ソウルブースト
	public class SoulBoost : SystemActionBase
	{
		// 状態
		protected enum State {
			TimingSoulBoostBefore,
			SoulBoost,
			SoulBoostWait,
			TimingPowerUp,
			TimingSoulBoostAfter,
			Log,
			End
		}

		// パラメーター
		protected State _state;
		/// <summary>
		/// Index of the party member being checked in TimingPowerUp; reset to 0 each time the
		/// SoulBoost state is entered.
		/// </summary>
		protected int _characterIndex;
		/// <summary>
		/// Each member's soul boost count as of the start of the current boost round; TimingPowerUp
		/// compares live counts against these to find gains.
		/// </summary>
		protected int[] _poworUpCount = new int[ Game.Defines.PartyCharaNum];

		// コンストラクタ
		public SoulBoost()
		{
			_state = State.TimingSoulBoostBefore;
		}

		void Initialise()
		{
		}

		public override bool Update()
		{
			DungeonCore core = DungeonCore.Instance;
			switch( _state)
			{
				case State.TimingSoulBoostBefore:
					InterruptManager.Interrupt( MinoType.InterruptSource.PlayerNormalAction, MinoType.InterruptTiming.SoulBoostBefore, this);
					_state = State.SoulBoost;
					break;
					
				case State.SoulBoost:
					_characterIndex = 0;
					for( int i = 0; i < Game.Defines.PartyCharaNum; i++)
					{
						// The counts are stored before the boost is applied, so any increase
						// afterwards counts as a power-up.
						_poworUpCount[i] = core.characters[i].GetSoulBoostCount();
					}
					SoundManager.PlaySE( "SE_DUNGEON_COMMON_SOUL_BOOST");
					
					// With auto power-up on, WindowSoulBoost.AutoPowerUp is called instead of
					// showing the window; a returned index other than -1 gets an effect on that
					// character.
					if (Backup.BackupData.dungeonProcessInfo.autoPowerup)
					{
						int charaNo = WindowSoulBoost.AutoPowerUp();
						core.autoSoulBoost.PlaySoulBoost();
						// The auto flag is read again after PlaySoulBoost, and if it has turned
						// off, autoSoulBoost is set to match.
						if (!Backup.BackupData.dungeonProcessInfo.autoPowerup)
						{
							core.autoSoulBoost.SetAuto(Backup.BackupData.dungeonProcessInfo.autoPowerup);
						}
						if (charaNo != -1)
						{
							core.effectManager.Play( EffectManager.EffectType.AutoSoulBoostChara, core.characters[charaNo].transform.position, 0);
						}
					}
					else
					{
						core.ShowWindow( Defines.WindowType.SoulBoost );
					}
					_state = State.SoulBoostWait;
					// Returns false right after starting the boost; the next Update refreshes the
					// displays.
					return false;
					
				case State.SoulBoostWait:
					// The status view, every party member and the soul gauge are refreshed from
					// current values after the boost.
					core.statusView.SetAttack( core.player.GetAttack());
					core.statusView.SetDefense( core.player.GetDefense());
					core.statusView.SetHP( core.player.GetHP(), core.player.GetMaxHP());
					for(uint i = 0; i < Game.Defines.PartyCharaNum; i++)
					{
						core.characters[i].Refresh();
					}
					core.soulGauge.Refresh();
					if (Backup.BackupData.dungeonProcessInfo.autoPowerup)
					{
						core.statusView.PlayAutoSoulBosstEffect();
					}
					_state = State.TimingPowerUp;
					break;
				
				case State.TimingPowerUp:
					// One PowerUp interrupt fires per Update for each gained count. If member 2
					// went from 1 to 3, two Updates each raise the stored count and fire PowerUp
					// with that member as targetCharacter, and a third moves the index on.
					if( core.characters[_characterIndex].GetSoulBoostCount() > _poworUpCount[_characterIndex])
					{
						_poworUpCount[_characterIndex]++;
						targetCharacter = core.characters[_characterIndex];
						InterruptManager.Interrupt( MinoType.InterruptSource.PlayerNormalAction, MinoType.InterruptTiming.PowerUp, this);
					}
					else
					{
						if( _characterIndex < Game.Defines.PartyCharaNum - 1)
						{
							_characterIndex++;
						}
						else
						{
							// After the last member, another round starts if the gauge still
							// allows a boost, taking new snapshots; otherwise the After timing
							// follows.
							if( core.soulGauge.CanSoulBoost())
							{
								_state = State.SoulBoost;
							}
							else
							{
								_state = State.TimingSoulBoostAfter;
							}
						}
					}
					break;
					
				case State.TimingSoulBoostAfter:
					InterruptManager.Interrupt( MinoType.InterruptSource.PlayerNormalAction, MinoType.InterruptTiming.SoulBoostAfter, this);
					_state = State.Log;
					break;
					
				case State.Log:
					// The Log state puts out no message and only ends the action.
					_state = State.End;
					break;
			}
			return true;
		}
		
		public override bool IsEnd()
		{
			return ( _state == State.End);
		}
	}

	// ダンジョン開始
	// フィールドイン
	public class StartDungeon : SystemActionBase
	{
		// 状態
		protected enum State
		{
			Initialize,
			SendTutorialProgress,
			SendTutorialProgressWait,
			InitializeCharaSkillEffect,
			InitializeCharaSkillEffectWait,
			InitializeCharaSkillEffectSoundWait,
			InitializeCharaVoice,
			InitializeCharaVoiceWait,
			GetHierarchyData,
			SetupFloor,
			TutorialInitialize,
			TutorialInitializeWait,
			TimingStartDungeonBefore,
			FadeIn,
			FadeInWait,
			FadeInAfterWait,
			CutInSettingHelp,
			TimingStartDungeonAfter,
			TimingMoveFloorAfter,
			TutorialStart,
			End
		}

		/// <summary>
		/// Floor used for a new run; a resumed run replaces it in the constructor.
		/// </summary>
		private const int startFloor = 1;
		/// <summary>
		/// Both waits are in seconds and are counted down with Time.deltaTime.
		/// </summary>
		private const float fadeInAfterWait = 0.5f;
		private const float cutInSettingHelpBeforeWait = 1.0f;

		protected State _state;

		protected int _targetFloor;
		protected float _waitTime;
		/// <summary>
		/// True when resuming a saved run; it skips the start interrupts and restores the saved
		/// floor stay time.
		/// </summary>
		protected bool _dungeonProgressing = false;
		protected Game.FixedBlockPlace _fixedBlockPlace;
		protected string _fixedPanelFilePath = string.Empty;

		public StartDungeon()
		{
			_state = State.Initialize;
			_targetFloor = startFloor;
			Backup.BackupData.DungeonProcessInfo info = Backup.BackupData.dungeonProcessInfo;
			// When resuming, the target floor is the floor count found for the saved floorID; a
			// result of 0 logs a warning but is still used.
			if ( info.progress)
			{
				_dungeonProgressing = info.progress;
				Backup.BackupData.DungeonProcessInfo.FloorInfo floorInfo = info.floorInfo;
				int serchCount = DungeonCore.SerchFloorCount(floorInfo.floorID.value);
				if (serchCount == 0)
				{
					Evlalin.Debug.LogWarning("Invalid floorID");
				}
				_targetFloor = serchCount;
			}
		}

		void Initialise()
		{
		}

		public override bool Update()
		{
			DungeonCore core = DungeonCore.Instance;

			switch( _state)
			{
				case State.Initialize:
					// 進捗で分岐
					switch (DungeonCore.GetTutorialType(_targetFloor))
					{
						// Dungeon1_1 floors send tutorial progress first; Dungeon2_1 sets a
						// different notification; every other type goes straight to effect
						// loading.
						case Tutorial.TutorialType.Dungeon1_1:
							Game.Utility.Plugin.SetLocalNotification(MinoType.LocalNotificationType.PlayingDungeon);
							_state = State.SendTutorialProgress;
							break;
						case Tutorial.TutorialType.Dungeon2_1:
							Game.Utility.Plugin.SetLocalNotification(MinoType.LocalNotificationType.UnStartedNewDungeon);
							_state = State.InitializeCharaSkillEffect;
							break;
						default:
							_state = State.InitializeCharaSkillEffect;
							break;
					}

					// ダンジョンを続けるときのログ
					if( _dungeonProgressing)
					{
						// A resumed run logs the continue message only when dungeonContinue is
						// set; a new run always logs the start message.
						if( Backup.BackupData.dungeonProcessInfo.dungeonContinue)
						{
							PutSituationMessage( CommonProgramText.LogMessage.Txt90016);
						}
					}
					else	// 始めてのダンジョンのメッセージ
					{
						PutSituationMessage( CommonProgramText.LogMessage.Txt90027);
					}
					break;

				case State.SendTutorialProgress:
					// The state is set to wait before the request is sent; the callback then moves
					// on to loading on success or back here to resend on failure.
					_state = State.SendTutorialProgressWait;
					Network.NetworkCommand.RequestUserTutorialProgressUpdate param0 = new Network.NetworkCommand.RequestUserTutorialProgressUpdate();
					param0.tutorialProgress = (int)MinoType.TutorialProgress.NotReadyTimer;
					Game.GameNetworkRequestSet.SetTutorialProgress(ResponseTutorialIsSuccessCallback, param0, Game.GameNetworkManager.ConnectingWindowType.Mask, null);
					break;

				case State.SendTutorialProgressWait:
					return false;

				case State.InitializeCharaSkillEffect:
					// ロード対象スキルを集める
					uint dungeonID = Backup.BackupData.dungeonProcessInfo.floorInfo.GetDungeonID();
					int hierarchyNum = Table.DungeonTable.GetHierarchyNum(dungeonID);
					List<Action.EffectResourceData> resourceList = new List<Action.EffectResourceData>();
					// パーティー
					foreach ( Character chara in core.characters)
					{
						resourceList.AddRange( chara.GetSkillEffectResourceData());
						uint[] skillItems = chara.GetSkillItems();
						foreach( uint itemID in skillItems)
						{
							resourceList.AddRange( Item.GetSkillEffectResourceData( itemID));
						}
					}
					// 階層
					for( int hierarchyIndex = 0; hierarchyIndex < hierarchyNum; hierarchyIndex++)
					{
						uint hierarchyID = Table.DungeonTable.GetHierarchyID( dungeonID, hierarchyIndex);
						int floorNum = Table.HierarchyTable.GetFloorNum( hierarchyID);
						for( int floorIndex = 0; floorIndex < floorNum; floorIndex++)
						{
							uint floorID = Table.HierarchyTable.GetFloorID( hierarchyID, floorIndex);
							// アイテム
							int appearItemNum = Table.FloorTable.GetAppearItemNum( floorID);
							for( int appearItemIndex = 0; appearItemIndex < appearItemNum; appearItemIndex++)
							{
								Table.FloorTable.AppearItemInfo appearItemInfo = Table.FloorTable.GetAppearItemInfo( floorID, appearItemIndex);
								resourceList.AddRange( Item.GetSkillEffectResourceData( appearItemInfo._itemID.value));
							}
							// モンスター
							int appearMonsterNum = Table.FloorTable.GetAppearMonsterInfoNum( floorID);
							for( int appearMonsterIndex = 0; appearMonsterIndex < appearMonsterNum; appearMonsterIndex++)
							{
								Table.FloorTable.AppearMonsterInfo appearMonsterInfo = Table.FloorTable.GetAppearMonsterInfo( floorID, appearMonsterIndex);
								// 自動スキル
								int autoSkillNum = Table.MonsterTable.GetMonsterAutoSkillNum( appearMonsterInfo._monsterID.value);
								for( int autoSkillIndex = 0; autoSkillIndex < autoSkillNum; autoSkillIndex++)
								{
									uint autoSkillID = Table.MonsterTable.GetMonsterAutoSkillID( appearMonsterInfo._monsterID.value, autoSkillIndex);
									int buffPartsNum = Table.MonsterAutoSkillTable.GetBuffPartsNum( autoSkillID);
									for( int buffPartsIndex = 0; buffPartsIndex < buffPartsNum; buffPartsIndex++)
									{
										Table.MonsterAutoSkillTable.BuffPartsInfo buffPartsInfo = Table.MonsterAutoSkillTable.GetBuffPartsInfo( autoSkillID, buffPartsIndex);
										// エネミーシステムアイテム使用
										if( ( buffPartsInfo._monsterBuffPartsID.value == 1500010u) ||
											( buffPartsInfo._monsterBuffPartsID.value == 1500051u))
										{
											// For those two buff part IDs, the first parameter is
											// read as an item ID.
											resourceList.AddRange( Item.GetSkillEffectResourceData( (uint)buffPartsInfo._parameters[0].value));
										}
									}
								}
							}
						}
					}
					// タクティカルボーナス加算
					resourceList.AddRange( TacticalBonus.GetEffectResourceData());
					// フロア完了ボーナス加算
					resourceList.AddRange( FloorCompleteBonus.GetEffectResourceData());
					// The whole list is handed over at once, and the next two states poll until
					// the effects and then their sounds have loaded.
					core.charaSkillEffectManager.Initialize( resourceList.ToArray());
					_state = State.InitializeCharaSkillEffectWait;
					break;
					
				case State.InitializeCharaSkillEffectWait:
					if( core.charaSkillEffectManager.IsInitialized())
					{
						core.charaSkillEffectManager.LoadEffectSound();
						_state = State.InitializeCharaSkillEffectSoundWait;
					}
					else
					{
						return false;
					}
					break;

				case State.InitializeCharaSkillEffectSoundWait:
					if( !core.charaSkillEffectManager.IsLoadingEffectSound())
					{
						_state = State.InitializeCharaVoice;
					}
					else
					{
						return false;
					}
					break;

				case State.InitializeCharaVoice:
					// Skill voices are loaded for the characters at indexes 0 to 5, and the next
					// state polls until loading ends.
					Game.Utility.CharaVoice.Load( new uint[]{ core.characters[0].GetCharaID(), core.characters[1].GetCharaID(), core.characters[2].GetCharaID(), core.characters[3].GetCharaID(), core.characters[4].GetCharaID(), core.characters[5].GetCharaID()}, Game.Utility.CharaVoice.VoiceType.Skill);
					_state = State.InitializeCharaVoiceWait;
					break;
					
				case State.InitializeCharaVoiceWait:
					if( !Game.Utility.CharaVoice.IsLoading() )
					{
						_state = State.GetHierarchyData;
					}
					else
					{
						return false;
					}
					break;

				case State.GetHierarchyData:
					// Dungeon parameters are set from the dungeon table before the hierarchy fetch
					// is queued.
					core.parameter.SetParameter( Table.DungeonTable.GetDungeonParamaterID(Backup.BackupData.dungeonProcessInfo.floorInfo.GetDungeonID()));
					// GetHierarchyData is queued one Update ahead of SetupFloor, which reads floor
					// data from PlayData.DungeonData, the data the hierarchy response stores.
					ActionManager.Add( new GetHierarchyData());
					_state = State.SetupFloor;
					break;
					
				case State.SetupFloor:
					ActionManager.Add( new SetupFloor(PlayData.DungeonData.GetFloorData(_targetFloor), DungeonCore.GetTutorialType(_targetFloor), _dungeonProgressing));
					if ( core.IsTutorial())
					{
						_state = State.TutorialInitialize;
					}
					else
					{
						_state = State.TimingStartDungeonBefore;
					}
					// Returns false after queuing the floor setup; tutorial runs go through the
					// tutorial load first.
					return false;
					
				case State.TutorialInitialize:
					core.tutorial.LoadScene( false, (int)DungeonCore.GetTutorialType( _targetFloor));
					_state = State.TutorialInitializeWait;
					break;
					
				case State.TutorialInitializeWait:
					// Setup(true) is called on every Update until IsSetuped reports true.
					if( !core.tutorial.IsSetuped())
					{
						core.tutorial.Setup( true);
						return false;
					}
					_state = State.TimingStartDungeonBefore;
					break;
					
				case State.TimingStartDungeonBefore:
					// Start interrupts fire only on a fresh run, never when resuming.
					if( !_dungeonProgressing)	// 始めから
					{
						InterruptManager.Interrupt( MinoType.InterruptSource.PlayerNormalAction, MinoType.InterruptTiming.StartDungeonBefore, this);
					}
					_state = State.FadeIn;
					break;
					
				case State.FadeIn:
					SceneManager.GetInstance().SetSceneFadeInStart();
					_state = State.FadeInWait;
					break;
					
				case State.FadeInWait:
					// Waits until both the scene fade and the loading window have finished, then
					// starts the half-second pause.
					if (( !SceneManager.GetInstance().IsSceneChangeFade()) && 
							( !SceneManager.GetInstance().GetLoadingClass().IsLoadingWindowActive()))
					{
						_waitTime = fadeInAfterWait;
						_state = State.FadeInAfterWait;
					}
					else
					{
						return false;
					}
					break;

				case State.FadeInAfterWait:
					// With the 0.5 s pause at 60 frames per second, about 30 Updates pass before
					// StartFloorEffect is queued and the 1 s cut-in countdown begins.
					_waitTime -= UnityEngine.Time.deltaTime;
					if( _waitTime <= 0.0f)
					{
						ActionManager.Add( new StartFloorEffect( _targetFloor, _dungeonProgressing));
						_state = State.CutInSettingHelp;
						_waitTime = cutInSettingHelpBeforeWait;
					}
					else
					{
						return false;
					}
					break;

				case State.CutInSettingHelp:
					// The setting-help cut-in appears once: only while its end flag is unset and
					// the listed areas have finished their opening animation. After the 1 s
					// countdown the window is shown and the flag saved; if the condition is false,
					// this step passes at once.
					if( !Backup.BackupData.userInfo.tutorialNewSettingHelpEndFlag && Backup.BackupData.areaInfo.GetIsFinishedOpenAnime( Defines.newSettingHelpAreaIDs))
					{
						if( _waitTime <= 0.0f)
						{
							core.ShowWindow(Defines.WindowType.CutInSettingHelp);
							Backup.BackupData.userInfo.tutorialNewSettingHelpEndFlag = true;
							Backup.BackupData.userInfo.Save();
						}
						else
						{
							_waitTime -= UnityEngine.Time.deltaTime;
							return false;
						}
					}
					_state = State.TimingStartDungeonAfter;
					break;

				case State.TimingStartDungeonAfter:
					if (_dungeonProgressing)
					{
						Backup.BackupData.DungeonProcessInfo info = Backup.BackupData.dungeonProcessInfo;
						// A resumed run passes the negated saved stay time, so 42 s stayed becomes
						// ResetFloorStartTime(-42); dungeonContinue is cleared after its message
						// was shown in Initialize.
						core.ResetFloorStartTime(-info.floorStayTime.value);
						if (info.dungeonContinue)
						{
							info.dungeonContinue = false;
						}
					}
					else
					{
						core.ResetFloorStartTime(0.0f);
					}
					if( !_dungeonProgressing)	// 始めから
					{
						InterruptManager.Interrupt( MinoType.InterruptSource.PlayerNormalAction, MinoType.InterruptTiming.StartDungeonAfter, this);
					}
					_state = State.TimingMoveFloorAfter;
					break;
					
				case State.TimingMoveFloorAfter:
					if( !_dungeonProgressing)	// 始めから
					{
						InterruptManager.Interrupt( MinoType.InterruptSource.PlayerNormalAction, MinoType.InterruptTiming.MoveFloorAfter, this);
					}
					_state = State.TutorialStart;
					break;

				case State.TutorialStart:
					Tutorial.TutorialType type = DungeonCore.GetTutorialType( _targetFloor);
					// Max means the floor has no tutorial to start.
					if( type != Tutorial.TutorialType.Max)
					{
						core.tutorial.StartTutorial( type);
					}
					_state = State.End;
					break;
			}

			return true;
		}
		
		public override bool IsEnd()
		{
			return (_state == State.End);
		}

		/// <summary>
		/// On success the local progress is set to NotReadyTimer only for floor 1 of the first
		/// tutorial dungeon while that tutorial is unfinished and at SendDungeonStartData, then
		/// loading starts; on failure the next Update resends the request.
		/// </summary>
		private void ResponseTutorialIsSuccessCallback(bool success)
		{
			if (success)
			{
				if (!Backup.BackupData.userInfo.IsTutorialEnd(MinoType.TutorialType.First)
					&& Backup.BackupData.userInfo.GetTutorialProgress() == MinoType.TutorialProgress.SendDungeonStartData)
				{
					uint dungeonID = Backup.BackupData.dungeonProcessInfo.floorInfo.GetDungeonID();
					if (dungeonID == Game.Defines.DungeonIDFirstTutorial && _targetFloor == 1)
					{
						Backup.BackupData.userInfo.SetTutorialProgress((uint)MinoType.TutorialProgress.NotReadyTimer);
						Backup.BackupData.userInfo.Save();
					}
				}
				_state = State.InitializeCharaSkillEffect;
			}
			else
			{
				_state = State.SendTutorialProgress;
			}
		}
	}
}
