using UnityEngine;
using System.Collections.Generic;

namespace DungeonPlayScene
{
	/// <summary>
	/// キャラスキルパーツ400012 闘気の香り
	/// </summary>
	public class CharaSkillParts_400012 : CharaSkillParts
	{
		// 定数定義
		/// <summary>
		/// エフェクト待機
		/// </summary>
		protected const float effectWait = 0.1f;

		/// <summary>
		/// ステート
		/// </summary>
		protected enum State
		{
			Target,
			SkillPartsEffect,
			SkillPartsEffectWait,
			SubAttack,
			Log,
			End
		}

		/// <summary>
		/// ステート
		/// </summary>
		protected State _state = State.Target;

		/// <summary>
		/// 対象者
		/// </summary>
		protected List<Character> _targetCharacters = new List<Character>();

		/// <summary>
		/// 増減攻撃力
		/// </summary>
		protected Dictionary<Character, int> _addValues = new Dictionary<Character, int>();

		/// <summary>
		/// エフェクト待機時間
		/// </summary>
		protected float _effectWait = 0.0f;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CharaSkillParts_400012( uint partsID, float[] parameters, Character owner ) : base( partsID, parameters, owner ) { Initialize(); }

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CharaSkillParts_400012( uint partsID, float[] parameters, uint owner ) : base( partsID, parameters, owner ) { Initialize(); }

		// スキルデータ
		/// <summary>
		/// エフェクトリソース情報
		/// </summary>
		private static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[]
		{
			new Action.EffectResourceData("SkillReduceAttack", 6 ),
		};

		/// <summary>
		/// 消費バフ
		/// </summary>
		private static readonly uint[] useBuffData = new uint[]
		{
		};

		/// <summary>
		/// エフェクトファイル情報の取得
		/// </summary>
		/// <returns></returns>
		public static Action.EffectResourceData[] GetEffectResourceData()
		{
			return effectFileInfos;
		}

		/// <summary>
		/// 必要バフの取得
		/// </summary>
		/// <returns></returns>
		public static uint[] GetUseBuffData(){
			return( useBuffData );
		}

		/// <summary>
		/// パーツデータから値の取得
		/// </summary>
		/// <returns>値</returns>
		/// <param name="parametersInfo">パーツデータのパラメーター情報</param>
		/// <param name="level">スキルレベル</param>
		/// <param name="maxLevel">スキルレベルの最大</param>
		/// <param name="soulBoostNum">魂のブースト値</param>
		public static float[] GetParameters(Table.CharaSkillTable.SkillPartsParameter[] parametersInfo, int level, int maxLevel, int soulBoostNum )
		{
			// Ten slots are filled and clamped, so parametersInfo needs at least 10 entries. Only
			// slots 0 and 1 get values here; the rest start at 0.
			float[] result = new float[10];

			//[減少値] = [感嘆初期値] + ([感嘆限界Lv値] - [感嘆初期値]) ／（[最大レベル] - 1）×（[現在レベル] - 1）
			float lParam = ( parametersInfo[0]._levelMax.value - parametersInfo[0]._initial.value ) * ( level - 1 ) / Mathf.Max( maxLevel - 1, 1 ) + parametersInfo[0]._initial.value;
			// Each soul boost point adds 2%. For example, initial 10, level-max 30 and level 3 of
			// 5 give 20, and 5 boosts make that 22. A maxLevel of 1 gives the
			// initial value.
			lParam *= 1f + ( 0.02f * soulBoostNum );	//2%上昇
			// Floor keeps slot 0 whole before Update casts it to int.
			lParam = Mathf.Floor( lParam );

			result[0] = lParam;

			// Slot 1 is the party target selector and is not scaled by level or boost.
			float yParam = parametersInfo[1]._initial.value;	//個別値が増える可能性をみて
			result[1] = yParam;

			for( int i = 0; i < 10; ++i ) {
				// Each slot is capped to 0 through its _boostMax, which also caps the boosted
				// reduction.
				result[i] = Mathf.Clamp( result[i], 0, parametersInfo[i]._boostMax.value );
			}
			return result;
		}

		/// <summary>
		/// 初期化
		/// </summary>
		private void Initialize()
		{
			_state = State.Target;
		}

		/// <summary>
		/// 更新
		/// </summary>
		public override bool Update()
		{
			DungeonCore dungeonCore = DungeonCore.Instance;
			switch( _state ) {
			case State.Target:
				{
					// Only characters whose attack is above 0 are picked.
					_targetCharacters.AddRange( GetPartyTargetCharacters( (MinoType.PartyTarget)(int)_parameters[1].value, ownerCharacter, character => character.GetCharacter().attack > 0 ) );
					if( _targetCharacters.Count > 0 ) {
						_state = State.SkillPartsEffect;
					}
					else {
						// With no target the skill ends at once with success false, and no effect
						// or message is produced.
						success = false;
						_state = State.End;
					}
				}
				break;
			case State.SkillPartsEffect:
				{
					dungeonCore.charaSkillEffectManager.Play( effectFileInfos[0], Vector3.zero );
					_effectWait = effectWait;
					_state = State.SkillPartsEffectWait;
				}
				break;
			case State.SkillPartsEffectWait:
				{
					// Update returns false only while this wait counts down. Every other step
					// moves one state per call.
					if( _effectWait <= 0.0f ) {
						_state = State.SubAttack;
					}
					else {
						_effectWait -= Time.deltaTime;
						return false;
					}
				}
				break;
			case State.SubAttack:
				{
					foreach( Character character in _targetCharacters ) {
						// The requested amount is set again for each target, because the previous
						// pass overwrote addAttack with SubAttack's result.
						addAttack = (int)this._parameters[0].value;
						targetCharacter = character;
						// The value SubAttack returns, not the requested one, is stored and
						// logged.
						addAttack = character.SubAttack( addAttack );
						// Dictionary.Add throws if the same character appears twice in the target
						// list.
						_addValues.Add( targetCharacter, addAttack );
					}
					_state = State.Log;
				}
				break;
			case State.Log:
				{
					if( _addValues.Count > 0 ) {
						// addAttack still holds the last target's value. If every target got that
						// same value, one shared message replaces the per-target messages.
						if( IsSameValue( _addValues, addAttack ) ) {
							PutSituationMessage( 1 );
						}
						else {
							foreach( KeyValuePair<Character, int> pair in _addValues ) {
								targetCharacter = pair.Key;
								addAttack = pair.Value;
								PutSituationMessage( 0 );
							}
						}
					}
					_state = State.End;
				}
				break;
			}
			return true;
		}

		/// <summary>
		/// 終了しているか
		/// </summary>
		/// <returns><c>true</c> 終了済み<c>false</c> 継続中</returns>
		public override bool IsEnd()
		{
			return _state == State.End;
		}

	}
}
