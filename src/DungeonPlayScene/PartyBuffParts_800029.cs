/*
 * Raises the host character's max HP by a percentage of its base max HP, with interrupt points
 * around the change. The amount is fixed in the constructor. Update plays an effect at the world
 * origin, waits briefly, fires MaxHPAdditionBefore, adds the max HP, fires MaxHPAdditionAfter and
 * logs, one state per call. Update returns false only during the wait.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DungeonPlayScene
{
	/// <summary>
	/// 対象キャラの最大HP増加のバフパーツ。バフ有効。
	/// 最大HPをパラメーターの%引き、ゼロなら１足して最大HPを上げる
	/// </summary>
	public class PartyBuffParts_800029 : BuffPartsBase
	{
		#region Constant Members
		// ステート
		protected enum State
		{
			SkillPartsEffect,				// スキルバフパーツの専用エフェクト表示
			SkillPartsEffectWait,			// スキルバフパーツの専用エフェクト表示完了待ち
			TimingMaxHPAdditionBefore,		// 最大HP加算時の前割り込み
			AddingMaxHPPercentage,			// 最大HP加算
			TimingMaxHPAdditionAfter,		// 最大HP加算時の後割り込み
			Log,							// ログ表示待ち
			End,							// 終了
		}

		/// <summary>
		/// The value is in seconds. A 0.016 s frame clears it in one countdown call, which returns
		/// false, before TimingMaxHPAdditionBefore runs.
		/// </summary>
		protected const float effectWait = 0.01f;	// 表示終了待ち時間（数値に深い意味はないので必要に応じて調整してください。）

		static private readonly Action.EffectResourceData[] effectFileInfos = new []
		{
			new Action.EffectResourceData("SkillAddMaxHp", 1),
		};

		static private readonly uint[] useBuffData = new uint[]
		{
			// 無し
		};
		#endregion

		#region Protected Members
		protected State		_state;		// ステート
		protected float		_effectWait;	// 待ち時間
		protected List<EffectBase>	_effectList = new List<EffectBase>();	// エフェクトリスト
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
		public PartyBuffParts_800029 (uint partsID, float[] parameters, Action interruptedAction, PartyBuffBase owner)
			: base (partsID, parameters, interruptedAction, owner)
		{
			_state = State.SkillPartsEffect;
			// The host is captured here and used both for the amount and for AddMaxHp.
			targetCharacter = ownerPartyBuff.hostCharacter;
			// Float math is truncated to an int. maxHPBase 300 at 5 gives 15. maxHPBase 10 at 5
			// gives 0.5, truncated to 0 and raised to 1 below.
			addMaxHP = (int)((targetCharacter.GetCharacter().maxHPBase * _parameters[0].value) / 100);
			if (addMaxHP < 1) {
				addMaxHP = 1;
			}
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
				core.floorSkillEffectManager.Play (effectFileInfos[0], Vector3.zero);

				_effectWait = effectWait;
				_state = State.SkillPartsEffectWait;
				break;
			// スキルバフパーツの専用エフェクトの表示完了待ち
			case State.SkillPartsEffectWait:
				// 一定時間待つ
				if (_effectWait <= 0.0f) {
					_state = State.TimingMaxHPAdditionBefore;
				} else {
					_effectWait -= Time.deltaTime;
					return false;
				}
				break;
			// 最大HP加算時の前割り込み
			case State.TimingMaxHPAdditionBefore:
				// The source comes from this part's own GetInterruptSource rather than a fixed
				// value, and this part is passed as context. The next state reads the addMaxHP
				// field after this interrupt returns.
				InterruptManager.Interrupt
					(GetInterruptSource(),
					MinoType.InterruptTiming.MaxHPAdditionBefore,
					this);
				_state = State.AddingMaxHPPercentage;
				break;
			// 最大HP加算
			case State.AddingMaxHPPercentage:
				// This adds the stored addMaxHP; it is not recomputed from maxHPBase.
				targetCharacter.AddMaxHp (addMaxHP);
				_state = State.TimingMaxHPAdditionAfter;
				break;
			// 最大HP加算時の後割り込み
			case State.TimingMaxHPAdditionAfter:
				// This interrupt fires only after AddMaxHp has been called, and with the same
				// source and context as the before interrupt.
				InterruptManager.Interrupt
					(GetInterruptSource(),
					MinoType.InterruptTiming.MaxHPAdditionAfter,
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
