/*
 * Lowers the attack of party characters chosen by the target kind in parameter 1, by the
 * percentage in parameter 0. Each Update call runs one state. Characters are handled in list
 * order, and each gets a ReduceAttack step followed by a Log message. After the last one, the
 * skill effect plays once at the origin and the action waits 0.2 seconds before ending. Update
 * returns false only while that wait is still counting down.
 */
namespace DungeonPlayScene
{
	/// <summary>
	/// モンスター行動パーツ(攻撃力低下(スキル))
	/// 
	///  0:付加効果(%)
	///  1:効果対象(PartyTarget)
	/// </summary>
	public class MonsterBuffParts_1500026 : BuffPartsBase
	{
		protected System.Collections.Generic.List<Character> _targetCharacters = new System.Collections.Generic.List<Character>();
		protected State _state;
		protected Character _character;
		protected MinoType.PartyTarget _partyTarget;
		protected float _reduceRate;                        // 攻撃力
		/// <summary>
		/// Length of the effect wait in seconds; _effectWait holds the time still remaining.
		/// </summary>
		protected const float effectWait = 0.2f;           // エフェクトの待ち秒数
		protected float _effectWait;

		/// <summary>
		/// 状態
		/// </summary>
		protected enum State
		{
			Target,
			NextTarget,
			ReduceAttack,
			Log,
			SkillPartsEffect,
			SkillPartsEffectWait,
			End
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="partsID">パーツID</param>
		/// <param name="parameters">パラメータ</param>
		/// <param name="interruptedAction">処理を中断するアクション</param>
		/// <param name="owner">モンスター行動</param>
		public MonsterBuffParts_1500026(uint partsID, float[] parameters, Action interruptedAction, MonsterBuffBase owner) : base(partsID, parameters, interruptedAction, owner)
		{
			_state = State.Target;
			// Turns the percentage into a rate, so a parameter of 25 gives 0.25.
			_reduceRate = _parameters[0].value / 100;
			_partyTarget = (MinoType.PartyTarget)(int)_parameters[1].value;
        }

		private static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[]
		{
			new Action.EffectResourceData("SkillReduceAttack", 5)
		};

		/// <summary>
		/// Empty because this part applies no buff data.
		/// </summary>
		private static readonly uint[] useBuffData = new uint[]
		{
		};

		/// <summary>
		/// パーツが使用するエフェクト情報の取得
		/// </summary>
		/// <returns>エフェクト情報</returns>
		public static Action.EffectResourceData[] GetEffectResourceData()
		{
			return effectFileInfos;
		}

		/// <summary>
		/// パーツが使用するBuffDataの取得
		/// </summary>
		/// <returns>BuffDataのID</returns>
		public static uint[] GetUseBuffData()
		{
			return useBuffData;
		}

		/// <summary>
		/// 更新
		/// </summary>
		/// <returns>処理が完了したらtrue</returns>
		public override bool Update()
		{
			DungeonCore core = DungeonCore.Instance;

			switch (_state)
			{
				case State.Target:
					{
						_targetCharacters.AddRange(Action.GetPartyTargetCharacters(_partyTarget, null, null, true));

						if (_targetCharacters.Count > 0)
						{
							_state = State.NextTarget;
						}
						else
						{
							// With no targets, the effect and wait are skipped entirely.
							_state = State.End;
						}

						break;
					}

				case State.NextTarget:
					{
						if (_targetCharacters.Count > 0)
						{
							// Takes targets from the head of the list in order rather than at
							// random.
							targetCharacter = _targetCharacters[0];
							_targetCharacters.Remove(targetCharacter);
							_state = State.ReduceAttack;
						}
						else
						{
							_state = State.SkillPartsEffect;
						}

						break;
					}

				case State.ReduceAttack:
					{
						// The amount truncates toward zero but never goes below 1. For example,
						// attackBase 30 at 0.25 gives 7.5, which becomes 7, while attackBase 2
						// gives 0.5, which becomes 0 and is raised to 1.
						addAttack = UnityEngine.Mathf.Max(1, (int)(targetCharacter.GetCharacter().attackBase * _reduceRate));
						// Keeps whatever SubAttack returns in place of the requested amount.
						addAttack = targetCharacter.SubAttack(addAttack);
						_state = State.Log;
						break;
					}

				case State.Log:
					{
						PutSituationMessage(0);
						_state = State.NextTarget;
						break;
					}

				case State.SkillPartsEffect:
					{
						core.floorSkillEffectManager.Play(effectFileInfos[0], UnityEngine.Vector3.zero);
						_effectWait = effectWait;
						_state = State.SkillPartsEffectWait;
						break;
					}

				case State.SkillPartsEffectWait:
					{
						// The frame on which the timer reaches zero or below moves to End and
						// returns true. At about 60 frames per second, roughly 12 frames return
						// false before that.
						if (_effectWait <= 0)
						{
							_state = State.End;
						}
						else
						{
							_effectWait -= UnityEngine.Time.deltaTime;
							return false;
						}

						break;
					}
			}

			return true;
		}

		/// <summary>
		/// 終了しているか
		/// </summary>
		/// <returns>行動が終了していたらtrue</returns>
		public override bool IsEnd()
		{
			return _state == State.End;
		}
	}
}
