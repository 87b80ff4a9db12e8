/*
 * Skill part that deletes a number of randomly chosen ingredients, with the count taken from
 * parameter 0. Update is called once per frame until IsEnd is true. The Target step picks the
 * victims once. Then the loop NextTarget, SkillPartsEffect, SkillPartsEffectWait and
 * DeleteIngredient handles one ingredient per pass: it plays an effect at the ingredient, waits
 * briefly, removes it from the ingredient manager and posts a message. _targetIngredients keeps
 * the chosen set while _deleteIngredients is a copy drained one entry per pass. When no ingredient
 * is chosen, success is false and the machine ends at once.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using MinoType;



namespace DungeonPlayScene
{
	/// <summary>
	/// 素材ランダム削除
	/// </summary>
	public class CharaSkillParts_400086 : CharaSkillParts
	{
		//────────────────────────────────────────────────────────────
		//定数

		protected const float				effectWait			= 0.18f;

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
			/// ターゲット設定次
			/// </summary>
			NextTarget,

			/// <summary>
			/// エフェクト
			/// </summary>
			SkillPartsEffect,

			/// <summary>
			/// エフェクト待ち
			/// </summary>
			SkillPartsEffectWait,

			/// <summary>
			/// 素材削除
			/// </summary>
			DeleteIngredient,

			/// <summary>
			/// 終了
			/// </summary>
			End,
		}

		//────────────────────────────────────────────────────────────
		//変数

		protected State						_state;
		/// <summary>
		/// Maximum number of ingredients to delete: the truncated value of parameter 0.
		/// </summary>
		protected int						_skillCount;

		protected float						_effectWait;

		/// <summary>
		/// Ingredients picked in the Target step; filled once, because Target runs only at the
		/// start.
		/// </summary>
		protected List<Ingredient>			_targetIngredients	= new List<Ingredient>();
		/// <summary>
		/// Working copy of the picked ingredients; NextTarget removes one per pass, and End is
		/// reached when it is empty.
		/// </summary>
		protected List<Ingredient>			_deleteIngredients	= new List<Ingredient>();

		//────────────────────────────────────────────────────────────
		//静的

		/// <summary>
		/// エフェクトファイル情報
		/// </summary>
		private static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[]
		{
			new Action.EffectResourceData("SkillDeleteIngredientRandom", 1),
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
			return CharaSkillParts_400086.effectFileInfos;
		}
		
		/// <summary>
		/// 使用バフデータを取得
		/// </summary>
		public static uint[] GetUseBuffData()
		{
			return CharaSkillParts_400086.useBuffData;
		}

		/// <summary>
		/// パラメータ取得
		/// </summary>
		public static float[] GetParameters(Table.CharaSkillTable.SkillPartsParameter[] parametersInfo, int level, int maxLevel, int soulBoostNum)
		{
			// Entries 0 and 1 come straight from the table's initial values, so the delete count
			// is independent of level and soul boost; the clamp below caps each entry at its boost
			// maximum.
			float[] parameters = new float[CharaSkillParts.parameterLength];
		
			parameters[0] = parametersInfo[0]._initial.value;	
			parameters[1] = parametersInfo[1]._initial.value;	
		
			//上限値の調整
			for(int i=0; i<CharaSkillParts.parameterLength; i++)
			{
				parameters[i] = Mathf.Clamp(parameters[i], 0f, parametersInfo[i]._boostMax.value);
			}
			
			return parameters;
		}
		
		//────────────────────────────────────────────────────────────	
		//関数
		

		/// <summary>
		/// new用
		/// </summary>
		public CharaSkillParts_400086(uint partsID, float[] parameters, Character owner)
		: base(partsID, parameters, owner)
		{
			Initialize();
		}

		/// <summary>
		/// new用
		/// </summary>
		public CharaSkillParts_400086(uint partsID, float[] parameters, uint owner)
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
			// The cast truncates, so a parameter of 2.9 deletes at most 2 ingredients.
			this._skillCount	= (int)this._parameters[0].value;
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
					this._targetIngredients.AddRange(dungeonCore.ingredientManager.GetLocatableTargetObjects(null));
					if(this._targetIngredients.Count > 0)
					{
						// Removes random entries until only _skillCount remain; for example, 5
						// candidates and a count of 2 drop 3. If there are no more candidates than
						// the count, targetMax is 0 or less and every candidate is kept.
						int targetMax	= this._targetIngredients.Count - this._skillCount;
						for(int i=0; i<targetMax; ++i)
						{
							// Random.Range with int bounds excludes the upper bound, so the index
							// is valid for the current list size.
							this._targetIngredients.RemoveAt(UnityEngine.Random.Range(0, this._targetIngredients.Count));
						}
					}
					if(this._targetIngredients.Count > 0)
					{
						this.success			= true;
						// Copies the list so that the per-pass removals leave _targetIngredients
						// intact.
						this._deleteIngredients	= new List<Ingredient>(this._targetIngredients);
						this._state				= State.NextTarget;
					}else{
						this.success			= false;
						this._state				= State.End;
					}
					break;
				
				case State.NextTarget:
					if(this._deleteIngredients.Count > 0)
					{
						// The deletion order is random as well as the choice; the chosen
						// ingredient is taken out of the list so it is handled only once.
						this.targetIngredient = this._deleteIngredients[UnityEngine.Random.Range(0, this._deleteIngredients.Count)];
						this._deleteIngredients.Remove(this.targetIngredient);
						this._state				= State.SkillPartsEffect;
					}else{
						this._state				= State.End;
					}
					break;
				
				case State.SkillPartsEffect:
					//何かエフェクト
					dungeonCore.charaSkillEffectManager.Play(CharaSkillParts_400086.effectFileInfos[0], this.targetIngredient.transform.position);
					// A 0.18 s pause, about eleven frames at 60 fps, between the effect and the
					// removal.
					this._effectWait	= CharaSkillParts_400086.effectWait;
					this._state			= State.SkillPartsEffectWait;
					break;
				
				case State.SkillPartsEffectWait:
					//何かエフェクト待ち
					if(this._effectWait <= 0f)
					{
						this._state		= State.DeleteIngredient;
					}else{
						this._effectWait		-= Time.deltaTime;
						return false;
					}
					break;
					
				case State.DeleteIngredient:
					// The effect was already placed using this ingredient's position, before the
					// ingredient is removed here.
					dungeonCore.ingredientManager.Remove(this.targetIngredient);
					this.PutSituationMessage((uint)0);
					// Goes back to NextTarget rather than End so the next chosen ingredient is
					// handled; NextTarget ends the machine once the copy is empty.
					this._state							= State.NextTarget;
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
			return (this._state == State.End);
		}
	}
}
