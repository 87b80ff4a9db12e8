/*
 * Lowers the defence of party targets as a skill effect, run as a state machine that advances one
 * step per Update call. It picks targets, plays one effect, waits a short time, subtracts defence
 * from each target, then posts log messages. GetParameters turns table data into the parameter
 * array this class reads: index 0 is the amount, index 1 selects the targets.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


namespace DungeonPlayScene
{
	// スキル発動効果：防御力を 減 する
	public class CharaSkillParts_400041 : CharaSkillParts
	{
		// ================================ メソッド群 ================================ //

		// コンストラクタ
		#region CharaSkillParts
		public CharaSkillParts_400041(uint partsID, float[] parameters, Character owner) : base(partsID, parameters, owner, null)
		{
			Initialize();
		}
		public CharaSkillParts_400041(uint partsID, float[] parameters, uint owner) : base(partsID, parameters, owner, null)
		{
			Initialize();
		}
		#endregion


		// 使用するエフェクト一覧
		#region エフェクトの種類
		static readonly Action.EffectResourceData[]	effectFileInfos =
		new Action.EffectResourceData[]{
			new Action.EffectResourceData("SkillReduceDefense",	6),
		};

		//種族と属性一致ボーナス適用対象
		static readonly uint[]	useBuffData = new uint[]{
		};

		public static Action.EffectResourceData[] GetEffectResourceData(){
			return effectFileInfos;
		}

		public static uint[] GetUseBuffData()
		{
			return useBuffData;
		}
		#endregion

		public static float[] GetParameters( Table.CharaSkillTable.SkillPartsParameter[] parametersInfo , int level , int maxLevel,int soulBoostNum) {
			float[] parameter = new float[10];
			// Interpolates linearly from initial to levelMax by level; for example, initial 10,
			// levelMax 30, level 5 and maxLevel 11 give 20*4/10+10 = 18. Mathf.Max keeps the
			// divisor at least 1 when maxLevel is 1.
			float value = ( ( parametersInfo[0]._levelMax.value - parametersInfo[0]._initial.value ) * ( level - 1 ) / Mathf.Max( maxLevel - 1, 1 ) + parametersInfo[0]._initial.value );
			// Each soul boost adds 2%: 5 boosts turn 18 into 19.8, which the floor makes 19.
			value *= (1+0.02f*soulBoostNum);
			value = Mathf.Floor(value);
			parameter[0] = value;

			float value2 = (parametersInfo[1]._initial.value);
			parameter[1] = value2;

			// parametersInfo needs at least ten entries, since every slot is clamped to its own
			// boostMax.
			for ( int i = 0; i < 10; ++i ) {
				parameter[i] = Mathf.Clamp(parameter[i],0f,parametersInfo[i]._boostMax.value);
			}
			return parameter;
		}

		// ================================ メンバ変数郡 ================================ //

		protected enum State
		{
			Target  = 0,
			SkillPartsEffect,
			SkillPartsEffectWait,
			SubDefense,
			Log,
			End,
		}

		// 各種定数
		protected const float effectWait = 0.1f;

		// 各種変数
		protected State	_state;
		/// <summary>
		/// Holds the targets chosen in the Target state; the SubDefense state reads them.
		/// </summary>
		protected List<Character>	_targetCharacters		= new List<Character>();
		protected float				_effectWait;

		/// <summary>
		/// Holds each target and the defence actually removed from it; the Log state reads it.
		/// </summary>
		protected Dictionary<Character,int>		_addValues = new Dictionary<Character, int>();


		// ================================ メソッド群 2 ================================ //

		void Initialize()
		{
			_state	= State.Target;
		}

		//	上書き 
		#region override Parts
		// ダンジョンシーンの更新処理
		public override bool Update()
		{
			DungeonCore core = DungeonCore.Instance;

			switch (_state)
			{
			// 対象を決定する
			case State.Target:
				// 開始。
				_targetCharacters.AddRange(Action.GetPartyTargetCharacters( (MinoType.PartyTarget)(int)_parameters[1].value , ownerCharacter,(Character character)=>{
						// Only characters whose defence is above zero can be targets.
						return character.GetCharacter().defence > 0;
				} ,true ) );
				if( _targetCharacters.Count > 0 ){
					_state = State.SkillPartsEffect;
				}else{
					success = false;
					_state = State.End;
				}
				break;
			case State.SkillPartsEffect:
				core.charaSkillEffectManager.Play(effectFileInfos[0], Vector3.zero);
				_effectWait	= effectWait;
				_state		= State.SkillPartsEffectWait;
				break;
			case State.SkillPartsEffectWait:
				// Update returns false while the wait counts down by Time.deltaTime, and true on
				// every other step.
				if( _effectWait <= 0f ){
					_state = State.SubDefense;
				} else {
					_effectWait -= Time.deltaTime;
					return false;
				}
				break;
			case State.SubDefense:
				foreach( var item in _targetCharacters ){
					addDefense = (int)_parameters[0].value;
					targetCharacter = item;

					// The applied amount is whatever SubDefense returns, which is then recorded
					// for this target.
					addDefense = item.SubDefense(addDefense);
					_addValues.Add(targetCharacter,addDefense);
				}
				_state = State.Log;
				break;
			case State.Log:
				if( _addValues.Count > 0 ){
					// If every target lost the same amount, one combined message is posted.
					// Otherwise one message is posted per target, with targetCharacter and
					// addDefense set before each one.
					if( Action.IsSameValue<Character>(_addValues,addDefense) ){
						PutSituationMessage(1);
					}else{
						foreach( var item in _addValues ){
							targetCharacter = item.Key;
							addDefense = item.Value;
							PutSituationMessage(0);
						}
					}
				}
				_state = State.End;
				break;
			};
			return true;
		}

				// スキル発動が完了しているかどうか
		public override bool IsEnd()
		{
			return _state == State.End;
		}
		#endregion
	} // class CharaSkillParts_400041
} // namespace DungeonPlayScene
