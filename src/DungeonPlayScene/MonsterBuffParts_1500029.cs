/*
 * Runs a monster buff part as a state machine that handles one step per Update call. It plays an
 * element effect and waits 0.2 seconds. It then sets the damage to a percentage of the player's
 * max HP and raises DamageBefore and DamageAfter interrupts around applying that damage to the
 * player. Finally it writes a situation message and reaches End, which IsEnd reports. Parameter 0
 * is the percent of max HP, parameter 1 picks the element and effect, and a non-zero parameter 2
 * changes the HP value handed to GetDamage.
 */
using UnityEngine;
using DungeonPlayScene;
using Game;
using MinoType;

namespace DungeonPlayScene
{
	/// <summary>
	/// パーツを持つモンスターバフ「テンパード・マイン(炎)」
	/// </summary>
	public class MonsterBuffParts_1500029 : BuffPartsBase
	{
		// 状態
		protected enum State
		{
			/// <summary>
			/// States run in declaration order, one per Update call, so inserting a state shifts
			/// where the timing interrupts fall relative to the damage step.
			/// </summary>
			SkillPartsEffect = 0,
			SkillPartsEffectWait,
			TimingDamageBefore,
			Damage,
			DamageWait,
			TimingDamageAfter,
			Log,
			PlayerDieJudge,
			TimingPlayerAlive,
			End
		}

		protected const float effectWait = 0.2f; // スキルエフェクトのウェイト時間

		// -------- メンバ変数 --------
		protected State _state; // 状態

		// モンスタースキル
		protected EffectBase _skillEffect; // エフェクト

		protected float _effectWait;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="partsID">パーツID</param>
		/// <param name="parameters">パーツの引数</param>
		/// <param name="interruptedAction">割り込まれた時のAction</param>
		/// <param name="owner">バフのオーナー</param>
		public MonsterBuffParts_1500029(uint partsID, float[] parameters, Action interruptedAction, MonsterBuffBase owner) : base(partsID, parameters, interruptedAction, owner)
		{
			// 開始状態設定
			_state = State.SkillPartsEffect;
		}

		/// <summary>
		/// 必要なエフェクトの情報を取得
		/// </summary>
		/// <returns>エフェクトの情報</returns>
		private static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[]
		{
			new Action.EffectResourceData("SkillEnemyAttackNormal01", 5),
			new Action.EffectResourceData("SkillEnemyAttackFire01", 5),
			new Action.EffectResourceData("SkillEnemyAttackThunder01", 5),
			new Action.EffectResourceData("SkillEnemyAttackIce01", 5),
			new Action.EffectResourceData("SkillEnemyAttackWind01", 5)
			
		};

		public static Action.EffectResourceData[] GetEffectResourceData()
		{
			return effectFileInfos;
		}

		/// <summary>
		/// 必要なUseBuff情報を取得
		/// 必ずリソースリストで公開すること
		/// </summary>
		/// <returns>必要なバフ情報</returns>
		private static readonly uint[] useBuffData = new uint[0];

		public static uint[] GetUseBuffData()
		{
			return useBuffData;
		}

		/// <summary>
		/// 状態更新
		/// </summary>
		/// <returns>状態終了</returns>
		public override bool Update()
		{
			DungeonCore core = DungeonCore.Instance;

			switch (_state)
			{
				case State.SkillPartsEffect:
					{ 
						// Maps parameter 1 to an effect slot: values 0 to 4 pick the matching
						// entry, and 5 or 6 both reuse entry 4, so the table covers 0 to 6.
						// Example: parameter 1 = 6.0 casts to 6 and plays SkillEnemyAttackWind01.
						int[] effectIndexes = new int[] { 0, 1, 2, 3, 4, 4, 4 };

						// The effect plays at the world origin, not at a monster or the player.
						core.floorSkillEffectManager.Play(effectFileInfos[effectIndexes[(int)_parameters[1].value]], Vector3.zero);

						_effectWait = effectWait;

						_state = State.SkillPartsEffectWait;
						break;
					}

				case State.SkillPartsEffectWait:
					// Counts the wait down by frame time and returns false while time remains; the
					// call that finds it at or below zero moves on to TimingDamageBefore.
					if (_effectWait <= 0f)
					{
						_state = State.TimingDamageBefore;
					}
					else
					{
						_effectWait -= Time.deltaTime;

						return false;
					}

					break;

				case State.TimingDamageBefore:
					// Damage is max HP times parameter 0 over 100, truncated to int, with
					// parameter 1 cast to the element. Example: max HP 250 and parameter 0 = 12
					// give 250 * 12 / 100 = 30.
					damage.SetDamage((int)((float)core.player.GetMaxHP() * _parameters[0].value / 100.0f), (ElementType)(int)_parameters[1].value);

					// Raised after SetDamage, so handlers at DamageBefore receive this part with
					// its damage already set.
					InterruptManager.Interrupt(GetInterruptSource(), InterruptTiming.DamageBefore, this); // パーツによる割り込み

					_state = State.Damage;
					break;

				case State.Damage:
					{
						// With parameter 2 non-zero, GetDamage gets current HP minus one instead
						// of current HP, e.g. 29 rather than 30; the resulting lastDamage is what
						// the player then receives.
						bool cant = _parameters[2].value != 0.0f;

						// プレイヤーにダメージを与える
						damage.GetDamage(false, cant ? core.player.GetHP() - 1 : core.player.GetHP());

						// プレイヤー側でダメージを受ける
						core.player.Damage(damage.lastDamage);

					}
					_state = State.DamageWait;
					break;

				case State.DamageWait:
					_state = State.TimingDamageAfter;
					break;
					
				case State.TimingDamageAfter:
					InterruptManager.Interrupt(GetInterruptSource(), InterruptTiming.DamageAfter, this); // パーツによる割り込み

					_state = State.Log;
					break;

				case State.Log:
					PutSituationMessage(0);

					_state = State.PlayerDieJudge;
					break;
					
				// DamageWait, PlayerDieJudge and TimingPlayerAlive do nothing but use up one
				// Update call each.
				case State.PlayerDieJudge:
					_state = State.TimingPlayerAlive;
					break;

				case State.TimingPlayerAlive:
					_state = State.End;
					break;
			}

			return true;
		}

		/// <summary>
		/// パーツの小ネタが終わったか取得
		/// </summary>
		/// <returns>パーツの小ネタが終わったか</returns>
		public override bool IsEnd()
		{
			// After End, Update matches no case and simply returns true.
			return _state == State.End;
		}
	}
}
