/*
 * Lowers the attack of one or more monsters by a percentage of each one's base attack. The Target
 * state fills _targetMonsters once. A loop then draws a random remaining monster, subtracts from
 * its attack, plays an effect on it, waits, logs, and returns to NextTarget until the list is
 * empty. With no targets, the part ends without any effect or log. Update returns false only
 * during the effect wait.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DungeonPlayScene
{
	/// <summary>
	/// モンスターの攻撃力減少のバフパーツ。デバフ非有効。
	/// </summary>
	public class PartyBuffParts_800024 : BuffPartsBase
	{
		#region Constant Members
		// ステート
		protected enum State
		{
			Target,					// ターゲット取得
			NextTarget,				// 次にターゲットを選ぶ
			ReducingAttackPercent,	// 攻撃力減少
			SkillPartsEffect,		// スキルバフパーツの専用エフェクト表示
			SkillPartsEffectWait,	// スキルバフパーツの専用エフェクト表示完了待ち
			Log,					// ログ表示待ち
			End,					// 終了
		}

		protected const float effectWait = 0.01f;	// 表示終了待ち時間（数値に深い意味はないので必要に応じて調整してください。）

		static private readonly Action.EffectResourceData[] effectFileInfos = new []
		{
			new Action.EffectResourceData("SkillReducingAttack", 1),
		};

		static private readonly uint[] useBuffData = new uint[]
		{
			// 無し
		};
		#endregion

		#region Protected Members
		protected State						_state;			// ステート
		/// <summary>
		/// This is read from the second parameter. TimingTarget means the monster the interrupted
		/// action aimed at; any other value is passed to GetMonsterTargets.
		/// </summary>
		protected MinoType.MonsterTarget	_targetType;	// ターゲットの指定
		protected float						_effectWait;	// 待ち時間
		/// <summary>
		/// The list is filled once in Target and loses one monster per loop.
		/// </summary>
		protected List<Monster>				_targetMonsters = new List<Monster>();	// 最終的なモンスターのターゲット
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
		public PartyBuffParts_800024 (uint partsID, float[] parameters, Action interruptedAction, PartyBuffBase owner)
			: base (partsID, parameters, interruptedAction, owner)
		{
			_state = State.Target;
			// The float is cast to the enum, so 2.0 selects the MonsterTarget member whose value
			// is 2.
			_targetType = (MinoType.MonsterTarget)_parameters[1].value;
			targetCharacter = ownerPartyBuff.hostCharacter;
		}

		/// <summary>
		/// バフパーツの更新
		/// </summary>
		public override bool Update ()
		{
			DungeonCore core = DungeonCore.Instance;

			switch (_state) {
			// ターゲット取得
			case State.Target:
				// For TimingTarget, the action's target monster takes priority over its target
				// panel. If neither yields a monster, the list stays empty and the next state ends
				// the part.
				if (_targetType == MinoType.MonsterTarget.TimingTarget) {
					Monster timingTarget = null;
					if (_interruptedAction.targetMonster != null) {
						timingTarget = _interruptedAction.targetMonster;
					} else if (_interruptedAction.targetPanel != null) {
						timingTarget = core.monsterManager[_interruptedAction.targetPanel.col, _interruptedAction.targetPanel.row];
					}
					if (timingTarget != null) {
						_targetMonsters.Add (timingTarget);
					}
				} else {
					_targetMonsters.AddRange (GetMonsterTargets (_targetType, null));
				}
				_state = State.NextTarget;
				break;
			// ターゲット取得
			case State.NextTarget:
				// Random.Range excludes the upper bound, so the pick is among all remaining
				// monsters. The picked entry is removed, so the loop runs once per listed entry,
				// in random order.
				if (_targetMonsters.Count > 0) {
					// ターゲットの更新
					targetMonster = _targetMonsters[Random.Range (0, _targetMonsters.Count)];

					// リストから削除する
					_targetMonsters.Remove (targetMonster);

					_state = State.ReducingAttackPercent;
				} else {
					_state = State.End;
				}
				break;
			// 攻撃力減少
			case State.ReducingAttackPercent:
				// The value is a percent of base attack, truncated, with a minimum of 1. Base 45
				// at 10 gives 4.5, stored as 4. Base 5 at 10 gives 0.5, raised to 1.
				addAttack = (int)((targetMonster.GetAttackBase () * _parameters[0].value) / 100);
				if (addAttack < 1) {
					addAttack = 1;
				}

				// The reduction is applied before the effect plays for this monster.
				targetMonster.SubAttack (addAttack);
				_state = State.SkillPartsEffect;
				break;
			// スキルバフパーツの専用エフェクトの表示
			case State.SkillPartsEffect:
				core.floorSkillEffectManager.Play (effectFileInfos[0], targetMonster.transform.position);

				_effectWait = effectWait;
				_state = State.SkillPartsEffectWait;
				break;
			// スキルバフパーツの専用エフェクトの表示完了待ち
			case State.SkillPartsEffectWait:
				// 一定時間待つ
				if (_effectWait <= 0.0f) {
					_state = State.Log;
				} else {
					_effectWait -= Time.deltaTime;
					return false;
				}
				break;
			// ログ表示
			case State.Log:
				PutSituationMessage (0);
				// Returning to NextTarget instead of End repeats the cycle. Three targets produce
				// three reductions, effects, waits and log messages.
				_state = State.NextTarget;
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
