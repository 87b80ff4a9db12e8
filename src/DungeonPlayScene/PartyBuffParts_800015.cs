/*
 * Plays a skill effect on the party buff's host character, waits briefly, adds a skill charge
 * amount to that character and posts a log message, advancing one state per Update call. The
 * charge amount is read once in the constructor from the first parameter. Update returns false
 * only while the effect wait is still counting down. It returns true on every other call,
 * including calls made after End is reached, and IsEnd reports when the state is End.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DungeonPlayScene
{
	/// <summary>
	/// スキルのバフパーツ。ストック減少無効
	/// </summary>
	public class PartyBuffParts_800015 : BuffPartsBase
	{
		#region Constant Members
		// ステート
		protected enum State
		{
			Target,					// ターゲット取得
			SkillPartsEffect,		// スキルバフパーツの専用エフェクト表示
			SkillPartsEffectWait,	// スキルバフパーツの専用エフェクト表示完了待ち
			AddCharge,				// チャージ増加
			Log,					// ログ表示待ち
			End,					// 終了
		}

		/// <summary>
		/// With a frame time of 0.016 s, the first wait call takes 0.01 down to -0.006 and returns
		/// false, and the next call moves on. The wait therefore spans at least one call that
		/// returns false.
		/// </summary>
		protected const float effectWait = 0.01f;	// 表示終了待ち時間（数値に深い意味はないので必要に応じて調整してください。）

		static private readonly Action.EffectResourceData[] effectFileInfos = new []
		{
			new Action.EffectResourceData("SkillAddCharge", 3),
		};

		static private readonly uint[] useBuffData = new uint[]
		{
			// 無し
		};
		#endregion

		#region Protected Members
		protected State					_state;				// ステート
		protected float					_effectWait;		// 待ち時間
		protected List<EffectBase>		_effectList = new List<EffectBase>();	// エフェクトリスト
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
		public PartyBuffParts_800015 (uint partsID, float[] parameters, Action interruptedAction, PartyBuffBase owner)
			: base (partsID, parameters, interruptedAction, owner)
		{
			_state = State.Target;
			// The cast truncates toward zero, so a parameter of 2.7 adds 2 charge. _parameters
			// must hold at least one entry.
			addSkillCharge = (int)_parameters[0].value;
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
				// Target does no lookup and only moves on, so the first Update call neither plays
				// the effect nor waits.
				_state = State.SkillPartsEffect;
				break;
			// スキルバフパーツの専用エフェクトの表示
			case State.SkillPartsEffect:
				core.floorSkillEffectManager.Play (effectFileInfos [0], ownerPartyBuff.hostCharacter.transform.position);

				_effectWait = effectWait;
				_state = State.SkillPartsEffectWait;
				break;
			// スキルバフパーツの専用エフェクトの表示完了待ち
			case State.SkillPartsEffectWait:
				// 一定時間待つ
				if (_effectWait <= 0.0f) {
					_state = State.AddCharge;
				} else {
					_effectWait -= Time.deltaTime;
					return false;
				}
				break;
			// チャージ増加
			case State.AddCharge:
				// The charge goes to the buff's host character as read at this step, not at
				// construction.
				targetCharacter = ownerPartyBuff.hostCharacter;
				targetCharacter.AddSkillCharge (addSkillCharge);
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
