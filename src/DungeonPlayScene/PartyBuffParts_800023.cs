/*
 * Raises the party buff host's defense by a flat amount taken from the first parameter in the
 * constructor. Update plays an effect at the world origin, waits briefly, adds the defense and
 * logs, advancing one state per call. Update returns false only while the wait counts down, and
 * IsEnd is true once End is reached.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DungeonPlayScene
{
	/// <summary>
	/// 対象キャラの防御力増加のバフパーツ。バフ有効。
	/// </summary>
	public class PartyBuffParts_800023 : BuffPartsBase
	{
		#region Constant Members
		// ステート
		protected enum State
		{
			SkillPartsEffect,		// スキルバフパーツの専用エフェクト表示
			SkillPartsEffectWait,	// スキルバフパーツの専用エフェクト表示完了待ち
			AddDefense,				// 防御力増加
			Log,					// ログ表示待ち
			End,					// 終了
		}

		/// <summary>
		/// The value is in seconds. A 0.016 s frame takes it to -0.006 on the first wait call,
		/// which returns false, and the next call moves to AddDefense.
		/// </summary>
		protected const float effectWait = 0.01f;	// 表示終了待ち時間（数値に深い意味はないので必要に応じて調整してください。）

		static private readonly Action.EffectResourceData[] effectFileInfos = new []
		{
			new Action.EffectResourceData("SkillAddDefense", 1),
		};

		static private readonly uint[] useBuffData = new uint[]
		{
			// 無し
		};
		#endregion

		#region Protected Members
		protected State						_state;		// ステート
		protected float						_effectWait;// 待ち時間
		protected List<EffectBase>			_effectList = new List<EffectBase>();	// エフェクトリスト
		#endregion

		#region Public Members
		public static uint[] GetUseBuffData ()
		{
			return useBuffData;
		}

		public static Action.EffectResourceData[] GetEffectResourceData ()
		{
			return effectFileInfos;
		}
		#endregion

		#region PartyBuffPartsBase
		public PartyBuffParts_800023 (uint partsID, float[] parameters, Action interruptedAction, PartyBuffBase owner)
			: base (partsID, parameters, interruptedAction, owner)
		{
			_state = State.SkillPartsEffect;

			// The value is truncated toward zero, so 7.9 adds 7 defense. No minimum is applied.
			addDefense = (int)_parameters[0].value;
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
					_state = State.AddDefense;
				} else {
					// The check comes before the subtraction, so the wait costs at least one call
					// that returns false before the defense is added.
					_effectWait -= Time.deltaTime;
					return false;
				}
				break;
			// 防御力増加
			case State.AddDefense:
				// The host character is read at this step, not when the part is built.
				targetCharacter = ownerPartyBuff.hostCharacter;
				targetCharacter.AddDefense (addDefense);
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
