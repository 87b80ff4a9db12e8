/*
 * Skill part that removes the item the player is holding, run as a small state machine. The caller
 * calls Update once per frame until IsEnd reports true. The Target step succeeds only when the
 * player holds an item. It then plays one effect at the held-item position, waits a short fixed
 * time, records the item ID, posts the situation message and releases the item. With no held item
 * it sets success false and ends at once. The static getters and GetParameters give the caller
 * this part's effect resources, buff list and parameter array without needing an instance.
 */
using UnityEngine;
using System;
using MinoType;
using Defines = Game.Defines;



namespace DungeonPlayScene
{
	/// <summary>
	/// 保持アイテム削除
	/// </summary>
	public class CharaSkillParts_400085 : CharaSkillParts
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
			/// 保持アイテム削除
			/// </summary>
			DeleteKeepItem,

			/// <summary>
			/// 終了
			/// </summary>
			End,
		}

		//────────────────────────────────────────────────────────────
		//変数

		protected State						_state;
		/// <summary>
		/// Seconds left before the delete step; set from effectWait when the effect starts and
		/// reduced by Time.deltaTime on each waiting frame.
		/// </summary>
		protected float						_effectWait;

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
			return CharaSkillParts_400085.effectFileInfos;
		}
		
		/// <summary>
		/// 使用バフデータを取得
		/// </summary>
		public static uint[] GetUseBuffData()
		{
			return CharaSkillParts_400085.useBuffData;
		}

		/// <summary>
		/// パラメータ取得
		/// </summary>
		public static float[] GetParameters(Table.CharaSkillTable.SkillPartsParameter[] parametersInfo, int level, int maxLevel, int soulBoostNum)
		{
			// Only entries 0 and 1 are filled, straight from the table's initial values, so the
			// result is independent of level; any further entries keep the array default of 0
			// before clamping.
			float[] parameters = new float[CharaSkillParts.parameterLength];
		
			parameters[0] = parametersInfo[0]._initial.value;	
			parameters[1] = parametersInfo[1]._initial.value;	
		
			//上限値の調整
			for(int i=0; i<CharaSkillParts.parameterLength; i++)
			{
				// Clamps every entry to the range 0 to its boost maximum, so parametersInfo needs
				// at least parameterLength entries; for example an initial value of 3 with a boost
				// maximum of 2 becomes 2.
				parameters[i] = Mathf.Clamp(parameters[i], 0f, parametersInfo[i]._boostMax.value);
			}
			
			return parameters;
		}
		
		//────────────────────────────────────────────────────────────	
		//関数
		

		/// <summary>
		/// new用
		/// </summary>
		public CharaSkillParts_400085(uint partsID, float[] parameters, Character owner)
		: base(partsID, parameters, owner)
		{
			Initialize();
		}

		/// <summary>
		/// new用
		/// </summary>
		public CharaSkillParts_400085(uint partsID, float[] parameters, uint owner)
		: base(partsID, parameters, owner)
		{
			Initialize();
		}
		
		/// <summary>
		/// 初期化
		/// </summary>
		private void Initialize()
		{
			this._state	= State.Target;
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
					// InvalidID marks an empty held-item slot; only a real held item lets the
					// skill succeed and continue.
					if(dungeonCore.player.GetKeepItem() != Game.Defines.InvalidID)
					{
						this.success	= true;
						this._state		= State.SkillPartsEffect;
					}else{
						this.success	= false;
						this._state		= State.End;
					}
					break;
				
				case State.SkillPartsEffect:
					//何かエフェクト
					dungeonCore.charaSkillEffectManager.Play(CharaSkillParts_400085.effectFileInfos[0], dungeonCore.charaSkillEffectManager.transform.TransformPoint(Defines.keepItemPosition));
					// Waiting 0.1 s lets the effect show before the item goes; at 60 fps the
					// countdown takes about six frames.
					this._effectWait	= CharaSkillParts_400085.effectWait;
					this._state			= State.SkillPartsEffectWait;
					break;
				
				case State.SkillPartsEffectWait:
					//何かエフェクト待ち
					if(this._effectWait <= 0f)
					{
						this._state		= State.DeleteKeepItem;
					}else{
						this._effectWait		-= Time.deltaTime;
						// Returning false marks a frame spent only waiting; every other step
						// returns true.
						return false;
					}
					break;
					
				case State.DeleteKeepItem:
					// The ID is read while the item is still held, before ReleaseItem runs, so
					// targetItemID names the removed item when the message is posted.
					this.targetItemID = dungeonCore.player.GetKeepItem();
					this.PutSituationMessage((uint)0);
					dungeonCore.player.ReleaseItem();
					this._state	= State.End;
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
			// True once the machine reaches End, either after the release or straight from Target
			// when nothing is held.
			return (this._state == State.End);
		}
	}
}
