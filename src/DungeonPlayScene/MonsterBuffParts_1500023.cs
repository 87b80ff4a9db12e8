/*
 * Applies a buff to monsters. It first collects monsters of the target kind given in parameter 1,
 * keeping only those for which IsBuffMax is false. It then visits them in random order, queuing
 * one AddMonsterBuff action per monster with buff data 1300001 and strength from parameter 0. Each
 * Update call runs one state: Target, then repeating NextTarget, AddBuff and AddBuffWait, and
 * finally End. Update always returns true, and IsEnd reports completion.
 */
namespace DungeonPlayScene
{
	/// <summary>
	/// モンスター行動パーツ(モンスターへのバフ付与)
	/// 
	///  0:効果値
	///  1:効果対象(MonsterTarget)
	/// </summary>
	public class MonsterBuffParts_1500023 : BuffPartsBase
	{
		/// <summary>
		/// Candidates still waiting for a buff; NextTarget removes each one as it is picked.
		/// </summary>
		protected System.Collections.Generic.List<Monster> _targetMonsters = new System.Collections.Generic.List<Monster>();
		protected State _state;

		/// <summary>
		/// 状態
		/// </summary>
		protected enum State
		{
			Target,
			NextTarget,
			AddBuff,
			AddBuffWait,
			End
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="partsID">パーツID</param>
		/// <param name="parameters">パラメータ</param>
		/// <param name="interruptedAction">処理を中断するアクション</param>
		/// <param name="owner">モンスター行動</param>
		public MonsterBuffParts_1500023(uint partsID, float[] parameters, Action interruptedAction, MonsterBuffBase owner) : base(partsID, parameters, interruptedAction, owner)
		{
			_state = State.Target;
		}

		private static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[]
		{
			new Action.EffectResourceData("SkillTakingIndignation", 5)
		};

		private static readonly uint[] useBuffData = new uint[]
		{
			1300001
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
			switch (_state)
			{
				case State.Target:
					{
						_targetMonsters.AddRange(GetMonsterTargets((MinoType.MonsterTarget)(int)_parameters[1].value, delegate (Monster monster)
						{
							return !monster.IsBuffMax();
						}));

						if (_targetMonsters.Count > 0)
						{
							_state = State.NextTarget;
						}
						else
						{
							// success is cleared only when no candidate exists at the start;
							// running out of candidates later leaves it unchanged.
							success = false;
							_state = State.End;
						}

						break;
					}

				case State.NextTarget:
					{
						targetMonster = null;
						while (_targetMonsters.Count > 0)
						{
							// Range with int bounds excludes the upper bound, so the index always
							// lies within 0 to Count-1.
							Monster monster = _targetMonsters[UnityEngine.Random.Range(0, _targetMonsters.Count)];
							_targetMonsters.Remove(monster);

							// The filter ran when the list was built, so IsBuffMax is checked
							// again at pick time, and monsters that now fail are dropped without a
							// buff.
							if (!monster.IsBuffMax())
							{
								targetMonster = monster;
								break;
							}
						}

						if (targetMonster != null)
						{
							_state = State.AddBuff;
						}
						else
						{
							_state = State.End;
						}
						
						break;
					}

				case State.AddBuff:
					{
						// The ID passed here must match the entry reported by GetUseBuffData.
						ActionManager.Add(new AddMonsterBuff(this, 1300001, _parameters[0].value, effectFileInfos[0], false, ownerMonsterBuff.GetInterruptSource()));
						_state = State.AddBuffWait;
						break;
					}

				case State.AddBuffWait:
					{
						// This state uses up one Update call before the next target is chosen.
						_state = State.NextTarget;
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
