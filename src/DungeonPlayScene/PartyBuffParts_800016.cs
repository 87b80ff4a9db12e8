/*
 * Heals the player by a percentage of max HP, with interrupt points on both sides of the heal.
 * Update plays an effect at the world origin, waits briefly, fires a HealBefore interrupt, heals,
 * fires a HealAfter interrupt and logs, advancing one state per call. The heal amount is computed
 * only after HealBefore has run, so a max HP changed during that interrupt is the one used. Update
 * returns false only during the effect wait.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DungeonPlayScene
{
	/// <summary>
	/// HP回復のバフパーツ。バフ有効
	/// </summary>
	public class PartyBuffParts_800016 : BuffPartsBase
	{
		#region Constant Members
		// ステート
		protected enum State
		{
			SkillPartsEffect,		// スキルバフパーツの専用エフェクト表示
			SkillPartsEffectWait,	// スキルバフパーツの専用エフェクト表示完了待ち
			TimingHealBefore,		// 回復前割り込み
			RecoverHPPercentage,	// カウントターン数分、HP回復
			TimingHealAfter,		// 回復後割り込み
			Log,					// ログ表示待ち
			End,					// 終了
		}

		/// <summary>
		/// The value is measured in seconds. A 0.016 s frame turns 0.01 into -0.006 on the first
		/// wait call, which returns false, and the next call moves to TimingHealBefore.
		/// </summary>
		protected const float effectWait = 0.01f;	// 表示終了待ち時間（数値に深い意味はないので必要に応じて調整してください。）

		static private readonly Action.EffectResourceData[] effectFileInfos = new []
		{
			new Action.EffectResourceData("SkillRecoverHp01", 1),
		};

		static private readonly uint[] useBuffData = new uint[]
		{
			// 無し
		};
		#endregion

		#region Protected Members
		protected State						_state;		// ステート
		protected float						_effectWait;	// 待ち時間
		protected List<EffectBase>			_effectList = new List<EffectBase>();	// エフェクトリスト
		#endregion

		#region Public Members
		public static Action.EffectResourceData[] GetEffectResourceData ()
		{
			return effectFileInfos;
		}

		public static uint[] GetUseBuffData ()
		{
			return useBuffData;
		}
		#endregion

		#region PartyBuffPartsBase
		public PartyBuffParts_800016 (uint partsID, float[] parameters, Action interruptedAction, PartyBuffBase owner)
			: base (partsID, parameters, interruptedAction, owner)
		{
			_state = State.SkillPartsEffect;
		}

		/// <summary>
		/// バフパーツの更新
		/// </summary>
		public override bool Update ()
		{
			DungeonCore core = DungeonCore.Instance;

			switch (_state) {
			// スキルバフパーツの専用エフェクトの表示
			case State.SkillPartsEffect:
				// Vector3.zero places the effect at the world origin rather than on a character.
				core.floorSkillEffectManager.Play (effectFileInfos [0], Vector3.zero);

				_effectWait = effectWait;
				_state = State.SkillPartsEffectWait;
				break;
			// スキルバフパーツの専用エフェクトの表示完了待ち
			case State.SkillPartsEffectWait:
				// 一定時間待つ
				if (_effectWait <= 0.0f) {
					_state = State.TimingHealBefore;
				} else {
					_effectWait -= Time.deltaTime;
					return false;
				}
				break;
			// 回復前に割り込み
			case State.TimingHealBefore:
				// This part is passed as the interrupt's context, and the source is fixed as
				// CharaSkill whatever buff owns the part.
				InterruptManager.Interrupt
					(MinoType.InterruptSource.CharaSkill,
						MinoType.InterruptTiming.HealBefore,
						this);
				_state = State.RecoverHPPercentage;
				break;
			// カウントターン数分、回復する
			case State.RecoverHPPercentage:
				// A float percentage of max HP is truncated to an int. Max HP 250 at 3 gives 7.5,
				// stored as 7. Max HP 20 at 3 gives 0.6, stored as 0 and raised to 1 below, so the
				// heal is at least 1.
				healPoint = (int)((core.player.GetMaxHP() * _parameters[0].value) / 100);
				if (healPoint < 1) {
					healPoint = 1;
				}

				core.player.Heal(healPoint, true);

				_state = State.TimingHealAfter;
				break;
			// 回復後に割り込み
			case State.TimingHealAfter:
				// This interrupt fires only after Heal has been called.
				InterruptManager.Interrupt
					(MinoType.InterruptSource.CharaSkill,
						MinoType.InterruptTiming.HealAfter,
						this);
				_state = State.Log;
				break;
			// ログ表示
			case State.Log:
				PutSituationMessage (0);
				_state = State.End;
				break;
			}

			// 完了済み
			return true;
		}

		/// <summary>
		/// 終了しているか
		/// </summary>
		public override bool IsEnd ()
		{
			return _state == State.End;
		}
		#endregion
	}
}
