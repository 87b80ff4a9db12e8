/*
 * Runs the shared cleanup after a player or monster routine as a state machine that moves at most
 * one state per Update call and reports completion through IsEnd. A dead player gets the game-over
 * sequence. Otherwise every dead monster on the grid is collected, its death effect is awaited,
 * and a post-death interrupt fires for each one, with the player rechecked after each. If the
 * player survives, soul from non-summoned monsters is totalled with the combo bonus, soul and drop
 * effects are spawned, and the monsters are removed. After a short wait the soul goes to the
 * gauge, then combo-clear and soul-boost actions are queued.
 */
using UnityEngine;
using System.Collections.Generic;
using Defines = Game.Defines;

namespace DungeonPlayScene
{
	/// <summary>
	/// ルーチン完了後アクション（通常攻撃、スキル、アイテム使用）
	/// </summary>
	public class CommonAfterAction : CommonActionBase
	{
		// 共通行動、敵を倒した際、魂が集まる演出を行う時間
		protected const float		soulEffectWait = 0.3f;

		/// <summary>
		/// ステート
		/// </summary>
		protected enum State
		{
			/// <summary>
			/// States mostly run in declaration order. CheckSoul shares one case with
			/// GetSoulBefore, and TimingClearComboBonusBefore shares one with ClearCombBonus, so
			/// each pair acts as a single step.
			/// </summary>
			CheckPlayerDead = 0,				// プレイヤー死亡チェック
			TimingPlayerDeadEffectBefore,		// プレイヤー死亡演出タイミング前
			PlayerDeadEffectWait,				// プレイヤー死亡演出
			TimingPlayerDeadEffectAfter,		// プレイヤー死亡演出タイミング後
			PlayerDead,							// プレイヤー死亡時処理（セーブ、画面遷移等）
			CheckMonsterDead,					// モンスター死亡チェック
			MonsterDeadEffectWait,				// モンスター死亡演出
			TimingDeadEffectAfter,				// モンスター死亡演出タイミング
			CheckPlayerDead2,					// プレイヤー死亡チェック
			CheckSoul,							// 魂
			GetSoulBefore,						// 魂獲得（タイミング前）
			GetSoulEffectAndDropIngredient,		// 魂獲得演出開始＆装備or材料ドロップ処理
			GetSoulEffectWait,					// 魂獲得待ち
			TimingGetSoulAfter,					// 魂獲得（タイミング後）
			TimingClearComboBonusBefore,
			ClearCombBonus,						// コンボボーナスクリア
			SoulBoost,							// ソウルブースト発動判定
			Finalize,							// 終了処理
			End,								// 終了
		}

		// ステート
		protected State				_state = State.CheckPlayerDead;
		// モンスター死亡演出のタイミング用
		protected int				_targetMonsterIndex = 0;
		// 魂獲得でのウェイト値
		protected float				_effectWait = 0;
		/// <summary>
		/// Monsters found dead in CheckMonsterDead; later states read them by index, and the soul
		/// step removes each one from the monster manager.
		/// </summary>
		protected List<Monster>		_deadMonsterList = new List<Monster>();

				/// <summary>
		/// コンストラクタ
		/// </summary>
		public CommonAfterAction()
		{
			Initialise();
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="owner">調査対象</param>
		public CommonAfterAction(Character owner)
			: base(owner)
		{
			Initialise();
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="owner">調査対象</param>
		public CommonAfterAction(Monster owner)
			: base(owner)
		{
			Initialise();
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="owner">調査対象</param>
		public CommonAfterAction(PartyBuffBase owner)
			: base(owner)
		{
			Initialise();
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="owner">調査対象</param>
		public CommonAfterAction(MonsterBuffBase owner)
			: base(owner)
		{
			Initialise();
		}

		/// <summary>
		/// 初期化
		/// </summary>
		void Initialise()
		{
			_state = State.CheckPlayerDead;
		}

		/// <summary>
		/// 更新
		/// </summary>
		/// <returns>継続しているならtrue</returns>
		public override bool Update()
		{
			// Each call handles one state and sets the next. The wait states return false without
			// changing state, so the same check runs again on the next call; every other path
			// returns true.
			DungeonCore core = DungeonCore.Instance;

			switch (_state) {
			case State.CheckPlayerDead:
				if (core.player.IsAlive()) {
					_state = State.CheckMonsterDead;
				} else {
					// IsPlayedGameOver stops the game-over sequence from starting twice; if it has
					// already run, the flow skips straight to Finalize.
					if (core.IsPlayedGameOver()) {
						// すでにゲームオーバー済み
						_state = State.Finalize;
					} else {
						// ゲームオーバー処理
						core.PlayGameOver();
						PutSituationMessage(CommonProgramText.LogMessage.Txt90015);

						_state = State.TimingPlayerDeadEffectBefore;
					}
				}
				break;
			// プレイヤー死亡時（すでに行動していたパターン）の演出
			case State.TimingPlayerDeadEffectBefore:
				InterruptManager.Interrupt(MinoType.InterruptSource.PlayerNormalAction, MinoType.InterruptTiming.DeadEffectBefore, this);

				_state = State.PlayerDeadEffectWait;
				break;
			case State.PlayerDeadEffectWait:
				// Holds here while the game-over presentation started by PlayGameOver is still
				// playing.
				if (!core.IsPlayingGameOver()) {
					_state = State.TimingPlayerDeadEffectAfter;
				} else {
					return (false);
				}
				break;
			case State.TimingPlayerDeadEffectAfter:
				InterruptManager.Interrupt(MinoType.InterruptSource.PlayerNormalAction, MinoType.InterruptTiming.DeadEffectAfter, this);
				_state = State.PlayerDead;

				break;
			case State.PlayerDead:
				// This state only hands over to Finalize, so once the player is dead, soul, combo
				// clearing and soul boost are all skipped.
				_state = State.Finalize;
				break;
			// モンスター行動時の死亡チェック
			case State.CheckMonsterDead:
				// Scans a 5-column by 6-row grid, and the indexer takes the column first. Each
				// dying monster gets Die and is collected before any effect wait, and kill
				// statistics are recorded only for non-summoned monsters.
				for (int row = 0; row < 6; ++row) {
					for (int col = 0; col < 5; ++col) {
						targetMonster = core.monsterManager[col, row];

						if (targetMonster != null) {
							if (!targetMonster.IsAlive()) {
								_deadMonsterList.Add(targetMonster);
								targetMonster.Die(Defines.DamageType.None);
								PutSituationMessage(CommonProgramText.LogMessage.Txt90006);

								if (targetMonster.summoned == false) {
									Backup.BackupData.dungeonProcessInfo.rewardInfo.AddRewardTotalKilledMonsterCount(1);
									DungeonCounter.AddKillMonsterID(targetMonster.GetMonsterID());

									// 一撃死ダメージによる死亡のとき
									if (targetMonster.IsInstantDeath())
									{
										DungeonCounter.AddOneAttackKillMonsterCount();
									}

									core.dungeonPlayLog.AddCountKillMonsterNum( new Evlalin.ValueUInt( targetMonster.GetMonsterID() ), 1 );
								}
							}
						}
					}
				}

				// なにか死んでいたら
				if (_deadMonsterList.Count > 0) {
					// The crush sound plays once for the whole batch. With no deaths, the flow
					// skips the death and soul states and goes straight to SoulBoost.
					Evlalin.SoundManager.PlaySE("SE_DUNGEON_PLAYER_ATTACK_CRUSH", 0.0f, -1);
					_state = State.MonsterDeadEffectWait;
				} else {
					_state = State.SoulBoost;
				}
				break;
			case State.MonsterDeadEffectWait:
				bool bIsPlaying = false;

				// モンスターの死ぬ演出終了待ち
				foreach (Monster deadMonster in _deadMonsterList) {
					// A single monster that has not reached IsDieEnd is enough to keep waiting.
					if (!deadMonster.IsDieEnd()) {
						bIsPlaying = true;
						break;
					}
				}

				if (!bIsPlaying) {
					_state = State.TimingDeadEffectAfter;
					// Resets the cursor so TimingDeadEffectAfter starts from the first dead
					// monster.
					_targetMonsterIndex = 0;
				} else {
					return (false);
				}

				break;
			case State.TimingDeadEffectAfter:
				// モンスターの死亡演出完了後（１体ずつ）
				targetMonster = _deadMonsterList[_targetMonsterIndex];
				// Each pass through TimingDeadEffectAfter and CheckPlayerDead2 handles one
				// monster. Example: with 3 dead monsters the index goes 1, 2, 3, and at 3 the test
				// 3 >= 3 moves on to CheckSoul.
				_targetMonsterIndex++;

				// 対象モンスターのいた場所に紋章陣
				ReturnCircle returnCircle = core.returnCircleManager[targetMonster.col, targetMonster.row];
				// The monster's cell may have no return circle; only an existing one has its
				// effect turned on.
				if (returnCircle != null) {
					returnCircle.SetEffectActive(true);
				}

				InterruptManager.Interrupt(MinoType.InterruptSource.MonsterNormalAction, MinoType.InterruptTiming.DeadEffectAfter, this);
				_state = State.CheckPlayerDead2;
				break;
			case State.CheckPlayerDead2:
				if (core.player.IsAlive()) {
					// The player is rechecked after every per-monster interrupt, and a death here
					// stops the loop before any soul is counted.
					if (_targetMonsterIndex >= _deadMonsterList.Count) {
						_state = State.CheckSoul;
					} else {
						_state = State.TimingDeadEffectAfter;
					}
				} else {
					// モンスターを除去
					for (int index = 0; index < _deadMonsterList.Count; index++) {
						targetMonster = _deadMonsterList[index];
						// On player death the dead monsters are removed here, because the soul
						// step that would otherwise remove them is skipped. The game-over branch
						// below mirrors CheckPlayerDead.
						core.monsterManager.Remove(targetMonster);
					}

					if (core.IsPlayedGameOver()) {
						_state = State.Finalize;
					} else {
						// ゲームオーバー処理
						core.PlayGameOver();
						PutSituationMessage(CommonProgramText.LogMessage.Txt90015);

						_state = State.TimingPlayerDeadEffectBefore;
					}
				}
				break;
			// 魂
			case State.CheckSoul:
			case State.GetSoulBefore:
				// Resets the running soul total before the GetSoulBefore interrupt fires.
				gotSoulNum = 0;
				InterruptManager.Interrupt(MinoType.InterruptSource.PlayerNormalAction, MinoType.InterruptTiming.GetSoulBefore, this);
				_state = State.GetSoulEffectAndDropIngredient;
				break;
			case State.GetSoulEffectAndDropIngredient:
				// 最高値持ちモンスターを探す
				Monster maxSoulMonster = null;
				// Looks for the non-summoned monster with the highest soul value. The comparison
				// is strict, so on a tie the earlier monster in the list wins, and if every value
				// is 0 no monster is chosen.
				int nMaxSoulNum = 0;

				for (int j = 0; j < _deadMonsterList.Count; j++) {
					targetMonster = _deadMonsterList[j];

					// 巻物
					if (targetMonster.summoned) {
					} else {
						if (targetMonster.GetSoulNum() > nMaxSoulNum) {
							nMaxSoulNum = targetMonster.GetSoulNum();
							maxSoulMonster = targetMonster;
						}
					}
				}

				// Summoned monsters add no soul, effects or drops, but every monster, summoned or
				// not, is removed from the monster manager at the end of its iteration.
				for (int i = 0; i < _deadMonsterList.Count; i++) {
					targetMonster = _deadMonsterList[i];

					// 巻物
					if (targetMonster.summoned == false) {
						int nSoulNum = targetMonster.GetSoulNum();

						// ソウルブーストボーナス付き
						if (core.IsComboToAllMonsterSoul() ||
							(targetMonster == maxSoulMonster))
						{
							// The combo bonus multiplies the soul of the top monster, or of every
							// monster when IsComboToAllMonsterSoul is set. Example: souls 3 and 5
							// with bonus 2 and the flag off give 3 + 5 × 2 = 13.
							nSoulNum *= core.combo.GetBonus();
						}

						gotSoulNum += nSoulNum;

						EffectSoulNum effectSoulNum = core.effectManager.Play(EffectManager.EffectType.SoulNum, targetMonster.transform.position, 0.0f) as EffectSoulNum;
						// The flag is true only when the bonus applied and actually changed the
						// value, so a bonus of 1 shows as unboosted.
						effectSoulNum.SetSoul(nSoulNum, ((core.IsComboToAllMonsterSoul() || (targetMonster == maxSoulMonster)) && (nSoulNum != targetMonster.GetSoulNum())));

						const int MaxSoulEffectCount = 30;
						// Caps particles at 30 per monster. Each particle's third Play argument
						// grows by 0.016, so the 30th gets 29 × 0.016 = 0.464.
						int soulEffectCount = System.Math.Min(nSoulNum, MaxSoulEffectCount);

						for (int k = 0; k < soulEffectCount; ++k) {
							float fParam = 0.016f * (float)k;
							EffectBase tweenPos = core.effectManager.Play(EffectManager.EffectType.SoulGet, targetMonster.transform.position, fParam);

							TweenPosition tween = tweenPos.GetComponent<TweenPosition>();
							// Each particle's position tween restarts from the monster's local
							// position.
							tween.from = targetMonster.transform.localPosition;
							tween.ResetToBeginning();
							tween.PlayForward();
						}

						// 魂獲得待ち
						_effectWait = soulEffectWait;

						// 装備ID持ちドロップ
						if (targetMonster.GetDropRewardID() != Game.Defines.InvalidID) {
							// A reward ID takes precedence over an ingredient drop. Only a reward
							// whose target is an equipment ID places anything: an equipment at the
							// monster's cell, using the reward's first parameter.
							uint nRewardID = targetMonster.GetDropRewardID();
							uint targetID = Table.RewardTable.GetTargetID(nRewardID);
							MinoType.IDType IDtype = Table.ConvertID.GetIDType(targetID);

							switch (IDtype) {
							case MinoType.IDType.EquipmentID:
								targetEquipment = core.equipmentManager.Locate(targetMonster.col, targetMonster.row);
								targetEquipment.SetEquipment(targetID, Table.RewardTable.GetParameter(nRewardID, 0));
								targetEquipment.Appear();
								PutSituationMessage(CommonProgramText.LogMessage.Txt90041);
								break;
							}
						} else if (targetMonster.GetDropIngredient() != Game.Defines.InvalidID) {
							// 材料ドロップ
							targetIngredient = core.ingredientManager.Locate(targetMonster.col, targetMonster.row);
							// Places the ingredient at the monster's cell along with its
							// special-drop flag.
							targetIngredient.SetIngredient(targetMonster.GetDropIngredient(),
															targetMonster.IsDropSpecialIngredient());
							targetIngredient.Appear();
							PutSituationMessage(CommonProgramText.LogMessage.Txt90007);
						}
					}

					core.monsterManager.Remove(targetMonster);
				}

				// 魂を１つでも獲得したら（魂指示）
				if ((gotSoulNum > 0) && (maxSoulMonster != null)) {
					// The soul message and sound need both a positive total and a chosen top
					// monster; a combo bonus above 1 picks the bonus message.
					addComboBonus = core.combo.GetBonus();

					if (addComboBonus > 1) {
						PutSituationMessage(CommonProgramText.LogMessage.Txt90040);
					} else {
						PutSituationMessage(CommonProgramText.LogMessage.Txt90017);
					}

					Evlalin.SoundManager.PlaySE("SE_DUNGEON_PLAYER_SOUL_GET", 0.0f, -1);
				}

				core.SetupIndication();

				_state = State.GetSoulEffectWait;
				break;
			case State.GetSoulEffectWait:
				// _effectWait is set only when a non-summoned monster was processed; otherwise it
				// keeps its earlier value. Soul reaches the gauge only once the wait drops below
				// zero.
				_effectWait -= Time.deltaTime;

				// ウェイト終了
				if (_effectWait < 0.0f) {
					core.soulGauge.AddSoul(gotSoulNum);
					_state = State.TimingGetSoulAfter;
				} else {
					return (false);
				}
				break;
			case State.TimingGetSoulAfter:
				InterruptManager.Interrupt(MinoType.InterruptSource.PlayerNormalAction, MinoType.InterruptTiming.GetSoulAfter, this);
				_state = State.TimingClearComboBonusBefore;
				break;
			case State.TimingClearComboBonusBefore:
			case State.ClearCombBonus:
				// コンボボーナス初期化
				if (gotSoulNum > 0) {
					// The combo bonus is cleared through a queued action, and only when some soul
					// was gained.
					ActionManager.Add(new ClearComboBonus(this));
				}
				_state = State.SoulBoost;
				break;
			case State.SoulBoost:
				// ソウルブースト
				if (core.soulGauge.CanSoulBoost()) {
					// Soul boost is queued only when the gauge allows it.
					ActionManager.Add(new SoulBoost());
				}

				// 発動するなしにかかわらずガード処理しておく
				_state = State.Finalize;
				break;
			case State.Finalize:
				// Every path reaches Finalize, so the all-monster combo flag is reset before End.
				core.SetComboToAllMonsterSoul(false);
				_state = State.End;
				break;
			}

			return (true);
		}

		/// <summary>
		/// 完了したか
		/// </summary>
		/// <returns>完了しているならtrue</returns>
		public override bool IsEnd()
		{
			return (_state == State.End);
		}
	}
}
