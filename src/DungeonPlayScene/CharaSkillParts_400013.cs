using UnityEngine;
using System.Collections.Generic;

namespace DungeonPlayScene
{
	/// <summary>
	/// キャラスキルパーツ400013 バフスロットルポーション
	/// </summary>
	public class CharaSkillParts_400013 : CharaSkillParts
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
			AddAttackPercentage,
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
		/// エフェクト
		/// </summary>
		protected List<EffectBase> _effectList = new List<EffectBase>();

		/// <summary>
		/// 加算割合
		/// </summary>
		protected float _addPercentage;

		/// <summary>
		/// 対象
		/// </summary>
		protected MinoType.PartyTarget _partyTarget;

		/// <summary>
		/// エフェクト待機時間
		/// </summary>
		protected float _effectWait = 0.0f;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CharaSkillParts_400013( uint partsID, float[] parameters, Character owner ) : base( partsID, parameters, owner ) { Initialize(); }

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CharaSkillParts_400013( uint partsID, float[] parameters, uint owner ) : base( partsID, parameters, owner ) { Initialize(); }

		// スキルデータ
		/// <summary>
		/// エフェクトリソース情報
		/// </summary>
		private static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[]
		{
			new Action.EffectResourceData("SkillAddAttack", 6 ),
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
			// slots 0 and 1 get values here.
			float[] result = new float[10];

			//[攻撃力加算％] = [攻撃力加算値初期値] + ([攻撃力加算値Lv最大値] - [攻撃力加算値Lv1値]) ／（[最大レベル] - 1）×（[現在レベル] - 1）
			float xParam = ( parametersInfo[0]._levelMax.value - parametersInfo[0]._initial.value ) * ( level - 1 ) / Mathf.Max( maxLevel - 1, 1 ) + parametersInfo[0]._initial.value;

			//[攻撃力加算値] =  [攻撃力加算値]+ ([魂ブースト値限界] - [魂ブースト値初期値]) × [魂ブースト値] ／ 50
			xParam = ( parametersInfo[0]._boostMax.value - parametersInfo[0]._initial.value ) * soulBoostNum / 50f + xParam;

			// For example, initial 10, level-max 20 and level 10 of 10 give 20. Boost-max 30 with
			// soul boost 25 adds (30-10)×25/50 = 10, so the result is 30. A maxLevel of 1 gives
			// the initial value.
			xParam = Mathf.Floor( xParam );

			result[0] = xParam;

			// Slot 1 is the party target selector, which Initialize casts to MinoType.PartyTarget.
			float yParam = parametersInfo[1]._initial.value;	//個別値が増える可能性をみて
			result[1] = yParam;

			for( int i = 0; i < 10; ++i ) {
				// The clamp caps the boosted percentage at _boostMax. At 50 soul boosts the boost
				// term alone adds _boostMax minus initial.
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
			// Both parameters are copied once at construction.
			_addPercentage = _parameters[0].value;
			_partyTarget = (MinoType.PartyTarget)(int)_parameters[1].value;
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
					// Characters already at CharacterAttackMax are skipped.
					_targetCharacters.AddRange( GetPartyTargetCharacters( _partyTarget, ownerCharacter, character => character.GetCharacter().attack < Game.Defines.CharacterAttackMax ) );
					if( _targetCharacters.Count > 0 ) {
						_state = State.SkillPartsEffect;
					}
					else {
						// With no target the skill ends at once with success false.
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
					if( _effectWait <= 0.0f ) {
						_state = State.AddAttackPercentage;
					}
					else {
						// Update returns false only while this wait counts down.
						_effectWait -= Time.deltaTime;
						return false;
					}
				}
				break;
			case State.AddAttackPercentage:
				{
					foreach( Character targetCharacter in _targetCharacters ) {
						this.targetCharacter = targetCharacter;
						// The gain is a percentage of attackBase, not current attack, so repeated
						// use adds the same amount. The int cast truncates, so base 45 at 10%
						// gives 4.
						this.addAttack = (int)( targetCharacter.GetCharacter().attackBase * _addPercentage / 100.0f );
						// A small base truncates to 0 (base 5 at 10% gives 0.5), so every target
						// gains at least 1.
						if( addAttack < 1 ) {
							addAttack = 1;
						}
						targetCharacter.AddAttack( addAttack );
						// Each target gets its message here, which leaves Log with nothing to
						// write.
						PutSituationMessage( 0 );
					}
					_state = State.Log;
				}
				break;
			case State.Log:
				{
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
