/*
 * Skill part that lowers the attack of a randomly chosen visible monster by the amount in
 * parameter 0. Update is called once per frame until IsEnd is true. Target gathers visible
 * monsters, drops dead ones and those with attack 1 or less, and keeps _skillCount of them at
 * random. Each pass then subtracts attack, plays an effect at the monster, waits briefly and posts
 * a message before returning to NextTarget. Unlike the deletion parts, the reduction is applied
 * before the effect. GetParameters scales parameter 0 with level and soul boost.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using MinoType;



namespace DungeonPlayScene
{
	/// <summary>
	/// 攻撃値削減
	/// </summary>
	public class CharaSkillParts_400089 : CharaSkillParts
	{
		//────────────────────────────────────────────────────────────
		//定数

		protected const float				effectWait			= 0.1f;

		//────────────────────────────────────────────────────────────
		//列挙

		/// <summary>
		/// ステップ
		/// </summary>
		protected enum State : int
		{
			/// <summary>
			/// ターゲット設定
			/// </summary>
			Target,

			/// <summary>
			/// エフェクト
			/// </summary>
			SkillPartsEffect,

			/// <summary>
			/// エフェクト待ち
			/// </summary>
			SkillPartsEffectWait,

			/// <summary>
			/// 攻撃力削減
			/// </summary>
			ReduceMonsterAttack,

			/// <summary>
			/// ターゲット設定次
			/// </summary>
			NextTarget,

			/// <summary>
			/// ログ
			/// </summary>
			Log,

			/// <summary>
			/// 終了
			/// </summary>
			End,
		}

		//────────────────────────────────────────────────────────────
		//変数

		protected State						_state;
		/// <summary>
		/// Number of monsters to affect, fixed at 1 in Initialize.
		/// </summary>
		protected int						_skillCount;

		protected float						_effectWait;

		/// <summary>
		/// Candidates gathered by Target and drained one per pass by NextTarget.
		/// </summary>
		protected List<Monster>				_targetMonsters	= new List<Monster>();

		//────────────────────────────────────────────────────────────
		//静的

		/// <summary>
		/// エフェクトファイル情報
		/// </summary>
		private static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[]
		{
			new Action.EffectResourceData("SkillReducingAttack", 5),
		};

		/// <summary>
		/// 使用バフデータ
		/// </summary>
		private static readonly uint[] useBuffData = new uint[]
		{
		};
		
		/// <summary>
		/// エフェクトリソースデータを取得
		/// </summary>
		public static Action.EffectResourceData[] GetEffectResourceData()
		{
			return CharaSkillParts_400089.effectFileInfos;
		}
		
		/// <summary>
		/// 使用バフデータを取得
		/// </summary>
		public static uint[] GetUseBuffData()
		{
			return CharaSkillParts_400089.useBuffData;
		}

		/// <summary>
		/// パラメータ取得
		/// </summary>
		public static float[] GetParameters(Table.CharaSkillTable.SkillPartsParameter[] parametersInfo, int level, int maxLevel, int soulBoostNum)
		{
			float[] parameters = new float[CharaSkillParts.parameterLength];
		
			// A linear step from the initial value at level 1 to the level maximum at maxLevel;
			// Max keeps the divisor at least 1, so maxLevel 1 does not divide by zero. Example:
			// initial 2, level maximum 6, level 3 of 5 gives 4 * 2 / 4 + 2 = 4.
			parameters[0] = (parametersInfo[0]._levelMax.value - parametersInfo[0]._initial.value) * (level - 1) / Mathf.Max(maxLevel - 1, 1)	+ parametersInfo[0]._initial.value;	
			// Soul boost adds the gap to the boost maximum in fiftieths per boost; with a boost
			// maximum of 10 and 25 boosts, the example adds 8 * 25 / 50 = 4, giving 8.
			parameters[0] += Mathf.Max(parametersInfo[0]._boostMax.value - parametersInfo[0]._initial.value) * soulBoostNum / 50f;
			// Floored so that the attack reduction is a whole number.
			parameters[0] = Mathf.Floor(parameters[0]);
			parameters[1] = parametersInfo[1]._initial.value;	
		
			//上限値の調整
			for(int i=0; i<CharaSkillParts.parameterLength; i++)
			{
				// The clamp caps the result at the boost maximum, so 50 boosts in the example give
				// 4 + 8 = 12, clamped to 10.
				parameters[i] = Mathf.Clamp(parameters[i], 0f, parametersInfo[i]._boostMax.value);
			}
			
			return parameters;
		}
		
		//────────────────────────────────────────────────────────────	
		//関数
		

		/// <summary>
		/// new用
		/// </summary>
		public CharaSkillParts_400089(uint partsID, float[] parameters, Character owner)
		: base(partsID, parameters, owner)
		{
			Initialize();
		}

		/// <summary>
		/// new用
		/// </summary>
		public CharaSkillParts_400089(uint partsID, float[] parameters, uint owner)
		: base(partsID, parameters, owner)
		{
			Initialize();
		}
		
		/// <summary>
		/// 初期化
		/// </summary>
		private void Initialize()
		{
			this._state			= State.Target;
			this._skillCount	= 1;
		}
		
		/// <summary>
		/// 更新
		/// </summary>
		public override bool Update()
		{
			DungeonCore dungeonCore	= DungeonCore.Instance;
			
			switch(this._state)
			{
				case State.Target:
					this._targetMonsters.AddRange(this.GetMonsterTargets(MonsterTarget.VisibleAll));
					this._targetMonsters.RemoveAll(monster => !monster.IsAlive());
					// Only monsters with attack above 1 stay candidates; if none remain, the skill
					// fails.
					this._targetMonsters.RemoveAll(monster => monster.GetAttack() <= 1);
					if(this._targetMonsters.Count > 0)
					{
						// With _skillCount at 1, removes random entries until one remains; for
						// example, 4 candidates drop 3.
						int targetMax	= this._targetMonsters.Count - this._skillCount;
						for(int i=0; i<targetMax; ++i)
						{
							this._targetMonsters.RemoveAt(UnityEngine.Random.Range(0, this._targetMonsters.Count));
						}
					}
					if(this._targetMonsters.Count > 0)
					{
						this._state				= State.NextTarget;
					}else{
						this.success			= false;
						this._state				= State.End;
					}
					break;
				
				case State.NextTarget:
					if(this._targetMonsters.Count > 0)
					{
						this.targetMonster = this._targetMonsters[UnityEngine.Random.Range(0, this._targetMonsters.Count)];
						this._targetMonsters.Remove(this.targetMonster);
						this._state				= State.ReduceMonsterAttack;
					}else{
						this._state				= State.End;
					}
					break;
					
				case State.ReduceMonsterAttack:
					// Requests at least 1 point even when parameter 0 is 0 or less; the cast
					// truncates the already floored value.
					this.addAttack = (int)Mathf.Max(this._parameters[0].value, 1f);
					// addAttack is overwritten with what SubAttack returns, so the message step
					// later sees that result rather than the requested amount.
					this.addAttack = this.targetMonster.SubAttack(this.addAttack);
					this._state = State.SkillPartsEffect;
					break;
				
				case State.SkillPartsEffect:
					//何かエフェクト
					dungeonCore.charaSkillEffectManager.Play(CharaSkillParts_400089.effectFileInfos[0], this.targetMonster.transform.position);
					// A 0.1 s wait, about six frames at 60 fps, each returning false.
					this._effectWait	= CharaSkillParts_400089.effectWait;
					this._state			= State.SkillPartsEffectWait;
					break;
				
				case State.SkillPartsEffectWait:
					//何かエフェクト待ち
					if(this._effectWait <= 0f)
					{
						this._state		= State.Log;
					}else{
						this._effectWait		-= Time.deltaTime;
						return false;
					}
					break;
					
				case State.Log:
					// The message is posted after the wait, with targetMonster and addAttack still
					// holding this pass's values.
					this.PutSituationMessage((uint)0);
					// Goes back to NextTarget, which reaches End once the candidate list is empty.
					this._state = State.NextTarget;
					break;
			}
			return true;
		}
		
		/// <summary>
		/// 終了判定
		/// </summary>
		/// <returns>true:終了した,false:動作中</returns>
		public override bool IsEnd()
		{
			// True after every candidate is handled, or when Target found none.
			return (this._state == State.End);
		}
	}
}
