/*
 * Drives the dungeon turn loop. Player input and events reserve a DungeonState.GameState through
 * ReserveChangeGameState and fill the matching reserve* property. Update applies the reservation,
 * and the DungeonState events call ChangedGameState, which turns the new state into queued actions
 * and clears the reserve* value it used. In MonsterAction, monsters act one at a time in grid
 * order: tamed or fevered ones in a first pass, all others in a second. Leaving MonsterAction ends
 * the turn and fires the TurnEnd and TurnStart interrupts before the loop resumes.
 */
using System;
using System.Collections.Generic;
using MinoType;
using Game;

namespace DungeonPlayScene
{
	public class Core: SystemActionBase
	{
		/// <summary>
		/// 先に動かすモンスターデバフ（手懐け、発情）
		/// </summary>
		enum BuffPermanentID : uint { Tame = 1400004, Fever = 1400006 }

		//------------------------------
		// インスタンス
		//------------------------------
		/// <summary>
		/// ゲームの状態
		/// </summary>
		public DungeonState.GameState gameState
		{
			get{ return _dungeonState.GetState(); }
		}
		
		/// <summary>
		/// モンスターの行動パターン
		/// </summary>
		private enum MonsterActionTurn
		{
			// 手懐けorふれんじー
			TamedOrFevered,
			// 全モンスター
			All,
			// 全モンスターここまで
			Max
		}

		/// <summary>
		/// インスタンスの初期化
		/// </summary>
		public Core()
		{
			_state = State.TimingTurnStart;

			// All reserve* values start empty. Each is set by the caller before the matching game
			// state is reserved and is cleared by ChangedGameState after use.
			this.reserveAtatckTarget = null;
			this.reserveUseItem = null;
			this.reserveUseKeepItem = false;
			this.reserveGetGold = null;
			this.reserveGetIngredient = null;
			this.reserveGetEquipment = null;
			this.reserveGetCookware = null;
			this.reserveOpenPanel = null;
			this.reserveSkillCharacter = null;
			this.reserveMoveStairs = null;
			
			// Subscribes the three handlers to _dungeonState's events; ChangingGameStateInterval
			// and ChangedGameState hold the turn logic.
			_dungeonState.ReservedChangeState += this.ReservedChangeGameState;
			_dungeonState.ChangingStateInterval += this.ChangingGameStateInterval;
			_dungeonState.ChangedState += this.ChangedGameState;
		}

		public Monster reserveAtatckTarget { get; set; }
		public Item reserveUseItem { get; set; }
		public bool reserveUseKeepItem { get; set; }
		public Gold reserveGetGold { get; set; }
		public Ingredient reserveGetIngredient { get; set; }
		public Equipment reserveGetEquipment { get; set; }
		public Cookware reserveGetCookware { get; set; }
		public Panel reserveOpenPanel { get; set; }
		public Character reserveSkillCharacter { get; set; }
		public Stairs reserveMoveStairs { get; set; }

		/// <summary>
		/// 更新
		/// </summary>
		public override bool Update()
		{
			DungeonCore core = DungeonCore.Instance;

			switch( _state )
			{
				case State.TimingTurnStart:
					InterruptManager.Interrupt( InterruptSource.PlayerNormalAction, InterruptTiming.TurnStart, null );
					_state = State.Turn;
					break;
					
				case State.Turn:
					// Repeats state handling within one Update until a step must wait, a
					// transition is in progress, or a new action was queued.
					bool loop = true;
					while( loop )
					{
						// Taken before each pass; if the count differs afterwards, an action was
						// queued and the loop stops so that action can run.
						int actionCount = ActionManager.GetActionCount();
						
						//--------------
						// 状態の更新
						//--------------
						_dungeonState.Update();
						
						// While a transition is running, nothing else is handled.
						if( _dungeonState.IsChanging() )
						{
							// 更新を止めて、遷移するまで待つ。
							loop = false;
						}
						else if( _reserveChangeState != DungeonState.GameState.Max )
						{
							// 予約した状態に遷移
							_dungeonState.Change( _reserveChangeState );
							
							// Entering Start, Attack, MoveFloor, UseSkill or UseItem reserves an
							// auto-save.
							switch( _reserveChangeState )
							{
							case DungeonState.GameState.Start:
							case DungeonState.GameState.Attack:
							case DungeonState.GameState.MoveFloor:
							case DungeonState.GameState.UseSkill:
							case DungeonState.GameState.UseItem:
								// 自動セーブ
								core.ReserveAutoSave();
								break;
							
							}
							// Max is the value for nothing reserved, so each reservation is
							// consumed exactly once.
							_reserveChangeState = DungeonState.GameState.Max;
						}
						else
						{
							// A dead player overrides all other state handling and reserves
							// GameOver.
							if( core.player.IsAlive() == false )
							{
								this.ReserveChangeGameState( DungeonState.GameState.GameOver );
							}
							else
							{
								//--------------
								// 状態遷移処理
								//--------------
								// 現在の状態ごとの処理
								switch( _dungeonState.GetState() )
								{
								case DungeonState.GameState.Start:
									this.ReserveChangeGameState( DungeonState.GameState.Wait );
									break;
									
								case DungeonState.GameState.Wait:
									// Input is re-enabled only from the locked Noting mode, and
									// only when no monster is still moving.
									if( core.inputController.GetMode() == InputController.InputMode.Noting )
									{
										// モンスターのアクション確認
										Monster[] monsters = core.monsterManager.GetLocatableObjects( (monster)=>{
											return monster.IsMoving();
										});
										// アクション終了時に操作を受け付けて良いか
										if( monsters.Length == 0 )
										{
											core.inputController.SetMode( InputController.InputMode.All );
										}
									}
									loop = false;
									break;
									
								case DungeonState.GameState.Attack:
								case DungeonState.GameState.PanelOpen:
									ReserveChangeGameState( DungeonState.GameState.MonsterAction );
									break;
									
								case DungeonState.GameState.MoveFloor:
								case DungeonState.GameState.UseSkill:
								case DungeonState.GameState.UseItem:
								case DungeonState.GameState.GetIngredient:
								case DungeonState.GameState.GetCookware:
								case DungeonState.GameState.GetGold:
								case DungeonState.GameState.GetEquipment:
									ReserveChangeGameState( DungeonState.GameState.Wait );
									break;
									
								case DungeonState.GameState.MonsterAction:
									// A true result means a monster's action was queued or another
									// pass remains, so Update returns true at once; false means
									// every monster has acted.
									if( this.MonsterActionUpdate() == false )
									{
										ReserveChangeGameState( DungeonState.GameState.Wait );
									}
									else
									{
										return true;
									}
									break;
									
								case DungeonState.GameState.Clear:
									loop = false;
									break;
									
								default:
									loop = false;
									break;
								}
							}
						}
						
						if( actionCount != ActionManager.GetActionCount() )
						{
							loop = false;
						}
					}
					
					// Apart from the MonsterAction return above, the Turn state returns false. It
					// is left only when ChangingGameStateInterval sets TimingTurnEnd.
					return false;
					
				case State.TimingTurnEnd:
					InterruptManager.Interrupt( InterruptSource.PlayerNormalAction, InterruptTiming.TurnEnd, null );
					// Loops straight back to the TurnStart interrupt for the next turn.
					_state = State.TimingTurnStart;
					break;
			}
			
			return true;
		}
		/// <summary>
		/// モンスターのアクション開始
		/// </summary>
		private bool MonsterActionUpdate()
		{
			//  手懐けor発情しているモンスターを更に先に動かすため、一回専用のチェックを挟む
			CheckMonsterCallback[] Callback = new CheckMonsterCallback[]
			{
				( monster ) =>
				{
					return ( monster.debuffList.Find( (buff ) =>
					                               {
													   return ( buff.buffID == (uint)BuffPermanentID.Tame ||
					                          	                buff.buffID == (uint)BuffPermanentID.Fever ) ? true : false;
												   } ) != null );
				},
				null
			};
			
			// The scan starts one cell right of the monster that acted last, or at (0, 0) on the
			// first call of a pass.
			int gridX = 0;
			int gridY = 0;
			if( _activeMonster != null )
			{
				// 超直近の次マスから探す
				gridX = _activeMonster.col + 1;
				gridY = _activeMonster.row;
			}
			_activeMonster = GetNextActionMonster( gridX, gridY, Callback[(int)_monsterActionTurn] );
			// Nothing found after the last monster: rescan from the top left, which picks up any
			// unchecked monster before it.
			if( _activeMonster == null )
			{
				// 最初の行動がセットされませんでした。左上から探す
				_activeMonster = GetNextActionMonster( 0, 0, Callback[(int)_monsterActionTurn] );
				if( _activeMonster == null )
				{
					// No candidate is left in this pass. Move to the next pass (All, whose check
					// is null) and return true so the next call scans again; after the All pass,
					// Max is reached and the method returns false.
					_monsterActionTurn += 1;
					if( _monsterActionTurn < MonsterActionTurn.Max )
					{
						// もう一度
						return true;
					}
				}
			}
			
			if( _activeMonster != null )
			{
				// アクション実行対象
				_activeMonster.checkedAction = true;
				
				ActionManager.ActionSet actionSet = new ActionManager.ActionSet( Action.ActionType.Normal );
				actionSet.Add( new MonsterAI( _activeMonster ) );
				actionSet.Add( new CommonAfterAction( ownerMonster ) );
				ActionManager.Add( actionSet );
				return true;
			}
		
			return false;
		}
		/// <summary>
		/// 次に行動するモンスターを取得
		/// </summary>
		private Monster GetNextActionMonster( int gridX, int gridY, CheckMonsterCallback check = null )
		{
			DungeonCore core = DungeonCore.Instance;
			
			Monster activeMonster = null;
			// Row-major scan over a 5-column, 6-row grid from (gridX, gridY), with gridX reset to
			// 0 after the first row. Example: a start of (5, 2) skips row 2 and continues at (0,
			// 3).
			for( ; gridY < 6; ++gridY )
			{
				for( ; gridX < 5; ++gridX )
				{
					activeMonster = core.monsterManager[ gridX, gridY ];
					// Only appeared monsters not yet checked this turn qualify, and then only if
					// the pass's check accepts them.
					if( activeMonster != null && !activeMonster.checkedAction )
					{
						// アクション実行対象
						if( activeMonster.IsAppeared() )
						{
							if( check == null || check( activeMonster ) )
							{
								return activeMonster;
							}
						}
					}
				}
				gridX = 0;
			}
			return null;
		}
		
		/// <summary>
		/// ゲームの状態変更を予約
		/// </summary>
		public void ReserveChangeGameState( DungeonState.GameState state )
		{
			DungeonCore core = DungeonCore.Instance;
			
			_reserveChangeState = state;
			
			// 操作できない状態に設定しておく
			core.inputController.SetMode( InputController.InputMode.Noting );
		}
		private void ReservedChangeGameState( DungeonState.GameState beforeState, DungeonState.GameState afterState )
		{
		}
		private void ChangingGameStateInterval( DungeonState.GameState beforeState, DungeonState.GameState afterState )
		{
			// Leaving MonsterAction ends the turn, so Update next runs TimingTurnEnd.
			switch( beforeState )
			{
				case DungeonState.GameState.MonsterAction:
					_state = State.TimingTurnEnd;
					break;
			}
		}
		private void ChangedGameState( DungeonState.GameState beforeState, DungeonState.GameState afterState )
		{
			DungeonCore core = DungeonCore.Instance;
			
			ActionManager.ActionSet actionSet = new ActionManager.ActionSet( Action.ActionType.Normal );
			switch( beforeState )
			{
				case DungeonState.GameState.MonsterAction:
					// Clears the per-turn flags on every monster so all can be picked again in the
					// next turn's MonsterAction.
					Monster[] monsters = core.monsterManager.GetLocatableObjects();
					foreach( Monster monster in monsters )
					{
						monster.checkedAction = false;
						monster.acted = false;
					}
					break;
			}
			
			switch( afterState )
			{
				case DungeonState.GameState.Start:
					actionSet.Add( new StartDungeon() );
					actionSet.Add( new CommonAfterAction() );
					break;
				
				case DungeonState.GameState.Wait:
					// ランダムシード値更新
					Backup.BackupData.DungeonProcessInfo dungeonProcessInfo = Backup.BackupData.dungeonProcessInfo;
					// Seeds UnityEngine.Random from the saved value and stores the next draw as
					// the new seed, so each Wait starts from a value kept in the backup.
					UnityEngine.Random.seed = dungeonProcessInfo.randomSeed.value;
					dungeonProcessInfo.randomSeed.value = UnityEngine.Random.Range( Int32.MinValue, Int32.MaxValue );
					
					// カットイン表示速度遅延解除
					core.monsterCutIn.startSpeed = 1.0f;
					
					break;

				case DungeonState.GameState.Attack:
					actionSet.Add( new PlayerAttackBefore( reserveAtatckTarget ) );
					actionSet.Add( new CommonAfterAction() );
					
					reserveAtatckTarget = null;
					break;
				
				case DungeonState.GameState.PanelOpen:
					actionSet.Add( new PanelOpen( reserveOpenPanel ) );
					actionSet.Add( new CommonAfterAction() );
					
					reserveOpenPanel = null;
					break;
				
				case DungeonState.GameState.MoveFloor:
					// Check Clear Floor ID
					DungeonCounter.AddClearFloorID( DungeonCore.SerchFloorID( PlayData.DungeonData.GetCurrentFloor() ) );
					
					core.dungeonPlayLog.AddCountStayFloorTime( PlayData.DungeonData.GetCurrentFloor(), core.GetFloorStayTime() );
					
					actionSet.Add( new MoveFloor( PlayData.DungeonData.GetCurrentFloor() + 1, reserveMoveStairs ) );
					actionSet.Add( new CommonAfterAction() );
					
					reserveMoveStairs = null;
					break;

				case DungeonState.GameState.UseSkill:
					// Counters and the play log record the skill only if PlaySkill returns true;
					// the reservation is cleared either way.
					if( reserveSkillCharacter.PlaySkill( true ) )
					{
						DungeonCounter.AddUseSkillID( reserveSkillCharacter.GetSkillID() );
						core.dungeonPlayLog.AddCountUseCharaSkill( new Evlalin.ValueUInt( reserveSkillCharacter.GetCharacter().managementCharaID ), new Evlalin.ValueUInt( reserveSkillCharacter.GetCharaID() ), 1 );
					}
					reserveSkillCharacter = null;
					break;

				case DungeonState.GameState.UseItem:
					// reserveUseKeepItem selects the player's kept item over reserveUseItem. The
					// kept item is released only when its skill plays, while a floor item is
					// removed from itemManager whether or not it played.
					if( reserveUseKeepItem )
					{
						if( Item.PlaySkill( core.player.GetKeepItem() ) )
						{
							DungeonCounter.AddUseItemID( core.player.GetKeepItem() );
							core.dungeonPlayLog.AddCountUseItem( new Evlalin.ValueUInt( core.player.GetKeepItem() ), 1 );
							
							core.player.ReleaseItem();
						}
						
						reserveUseKeepItem = false;
					}
					else
					{
						if( reserveUseItem.PlaySkill() )
						{
							DungeonCounter.AddUseItemID( reserveUseItem.GetItemID() );
							core.dungeonPlayLog.AddCountUseItem( new Evlalin.ValueUInt( reserveUseItem.GetItemID() ), 1 );
						}
						
						core.itemManager.Remove( reserveUseItem );
						reserveUseItem = null;
					}
					break;

				case DungeonState.GameState.GetIngredient:
					actionSet.Add( new GetIngredient( reserveGetIngredient ) );
					actionSet.Add( new CommonAfterAction() );
					
					// High-quality and normal ingredients are logged under separate counters.
					if( reserveGetIngredient.IsSpecial() )
					{
						core.dungeonPlayLog.AddCountGetIngredientHighQuality( new Evlalin.ValueUInt( reserveGetIngredient.GetIngredientID() ), 1 );
					}
					else
					{
						core.dungeonPlayLog.AddCountGetIngredientNormal( new Evlalin.ValueUInt( reserveGetIngredient.GetIngredientID() ), 1 );
					}
					
					reserveGetIngredient = null;
					break;
					
				case DungeonState.GameState.GetEquipment:
					actionSet.Add( new GetEquipment( reserveGetEquipment ) );
					actionSet.Add( new CommonAfterAction() );
					
					core.dungeonPlayLog.AddCountGetEquipment( new Evlalin.ValueUInt( reserveGetEquipment.GetEquipmentID() ), 1 );
					
					reserveGetEquipment = null;
					break;
					
				case DungeonState.GameState.GetCookware:
					actionSet.Add( new GetCookware( reserveGetCookware ) );
					actionSet.Add( new CommonAfterAction() );
					
					core.dungeonPlayLog.AddCountGetCookWare( new Evlalin.ValueUInt( reserveGetCookware.GetCookwareID() ), 1 );
					
					reserveGetCookware = null;
					break;
					
				case DungeonState.GameState.GetGold:
					actionSet.Add( new GetGold( reserveGetGold ) );
					actionSet.Add( new CommonAfterAction() );

					reserveGetGold = null;
					break;
				
				case DungeonState.GameState.MonsterAction:
					
					Monster[] objects = core.monsterManager.GetLocatableVisibleObjects( ( monster ) => { return !monster.IsMimicking(); } );
					// An auto-save is reserved only when a visible non-mimicking monster exists;
					// the log message is written only when one of those is also not resting.
					if ( objects.Length > 0 )
					{
						core.ReserveAutoSave();
						
						objects = core.monsterManager.GetLocatableVisibleObjects( ( monster ) => { return !monster.IsResting() && !monster.IsMimicking(); } );
						if ( objects.Length > 0 )
						{
							this.PutSituationMessage( CommonProgramText.LogMessage.Txt90012 );
						}
					}
					
					_activeMonster = null;
					// 最初は手懐けor発情モンスターから
					_monsterActionTurn = MonsterActionTurn.TamedOrFevered;
					break;

				case DungeonState.GameState.Clear:
					// Check Clear Floor ID
					DungeonCounter.AddClearFloorID( DungeonCore.SerchFloorID( PlayData.DungeonData.GetCurrentFloor() ) );
					actionSet.Add( new Clear() );
					break;
				
				case DungeonState.GameState.GameOver:
					actionSet.Add( new GameOver() );
					break;
			}
			
			// States that add no actions, such as Wait or UseSkill, queue nothing.
			if( actionSet._actionList.Count > 0 )
			{
				ActionManager.Add( actionSet );
			}
		}
		
		/// <summary>
		/// 終了しているかどうか
		/// </summary>
		/// <returns></returns>
		public override bool IsEnd()
		{
			return (_state == State.End);
		}

		#region フィールド
		protected enum State
		{
			TimingTurnStart,
			Turn,
			TimingTurnEnd,
			End,
		}
		
		protected State _state;
		#endregion
		
		/// <summary>
		/// Max means no change is reserved.
		/// </summary>
		private DungeonState.GameState _reserveChangeState = DungeonState.GameState.Max;
		private DungeonState _dungeonState = new DungeonState();
		
		/// <summary>
		/// Last monster chosen in the current pass; the next scan starts after its cell.
		/// </summary>
		private Monster _activeMonster;
		
		private MonsterActionTurn _monsterActionTurn;
		
		#region デリゲート
		private delegate bool CheckMonsterCallback( Monster monster );
		#endregion
	}
	
}
