/*
 * Makes the party's helper character use its skill one or more times as one skill step. The repeat
 * count comes from the first parameter slot. GetParameters fills that slot from the table's
 * initial value alone, ignoring level and soul boosts. Each Update call advances one state: it
 * picks the helper, posts the log message, then alternates skill use and a count check until the
 * count runs out.
 */
using UnityEngine;

namespace DungeonPlayScene
{
	// サブキャラスキル
	public class CharaSkillParts_400016 : CharaSkillParts
	{
		protected enum SITUATION_MESSAGE { BASE }

		#region 変数

		// 状態
		protected enum State
		{
			Log,						// ログ
			PlaySkill,					// 号令使用
			MonsterDieJudge,			// モンスター死亡判定
			TimingMonsterAlive,			// モンスター生存タイミング
			LoopCheck,					// ループ確認
			End,						// 終了
		}
		
		protected State _state = State.Log;

		#endregion

		#region コンストラクタ

		public CharaSkillParts_400016(uint partsID, float[] parameters, Character owner)
			: base(partsID, parameters, owner)
		{
			Initialize();
		}
		
		public CharaSkillParts_400016(uint partsID, float[] parameters, uint owner)
			: base(partsID, parameters, owner)
		{
			Initialize();
		}

		#endregion
		
		#region staticメソッド

		private static readonly Action.EffectResourceData[] effectFileInfos =
			new Action.EffectResourceData[]
			{
			};
		
		private static readonly uint[] useBuffData = new uint[]
		{
		};

		public static Action.EffectResourceData[] GetEffectResourceData()
		{
			return effectFileInfos;
		}
		
		public static uint[] GetUseBuffData()
		{
			return useBuffData;
		}

		// パラメータの取得
		public static float[] GetParameters(Table.CharaSkillTable.SkillPartsParameter[] parametersInfo, int level, int maxLevel, int soulBoostNum)
		{
			float[] parameters = new float[CharaSkillParts.parameterLength];
			// Level, maxLevel and soulBoostNum play no part here; only the clamp below can change
			// the value.
			float rate = (float)parametersInfo[0]._initial.value;
			parameters[0] = rate;
			for (int cnt = 0; cnt < CharaSkillParts.parameterLength; ++cnt)
			{
				parameters[cnt] = Mathf.Clamp(parameters[cnt], 0, parametersInfo[cnt]._boostMax.value);
			}
			
			return parameters;
		}

		#endregion

		#region 関数

		// 初期化
		private void Initialize()
		{
			_state = State.Log;
			// The float parameter is truncated, so a value of 2.9 gives 2 repetitions.
			this.loopCount = (int)this._parameters[0].value;
		}
		
		// 更新
		public override bool Update()
		{
			DungeonCore core = DungeonCore.Instance;
			switch(_state)
			{
			case State.Log:
				// The target is fixed here, before the first skill use, and is reused for every
				// repetition.
				this.targetCharacter = core.characters[Game.Defines.PartyCharacterHelperIndex];
				PutSituationMessage((int)SITUATION_MESSAGE.BASE);
				_state = State.PlaySkill;
				break;

			case State.PlaySkill:
				this.targetCharacter.PlaySkill(false);
				_state = State.LoopCheck;
				break;

			case State.LoopCheck:
				// The count drops after each use, so the skill always runs at least once. A count
				// of 3 gives three uses, and a count of 0 or below gives one.
				this.loopCount--;
				if(this.loopCount > 0)
				{
					_state = State.PlaySkill;
				}
				else
				{
					_state = State.End;
				}
				break;
			}
			
			// Every call returns true, because this part has no waiting step.
			return true;
		}
		
		// 終了判定
		public override bool IsEnd()
		{
			return _state == State.End;
		}
		
		#endregion
	}
}
