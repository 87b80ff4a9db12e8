/*
 * Raises the skill charge of party members whose skill stock is below its maximum. GetParameters
 * works out the charge amount and the party target before construction, and Initialize reads the
 * target from those parameters. Update is then called repeatedly and steps a state machine: find
 * targets, play one effect per target, wait briefly, add the charge, and log one message per
 * target. IsEnd reports completion, including the early end when nobody qualifies.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DungeonPlayScene
{
	public class CharaSkillParts_400006 : CharaSkillParts
	{
		protected enum PartyEffectParameterID { Percent, PartyTarget }

		//==============================================================================
		// フィールド.
		//==============================================================================
		protected enum State
		{
			Target,
			SkillPartsEffect,
			SkillPartsEffectWait,
			AddCharge,
			Log,
			End,
		};
		protected const float	effectWait			= 0.1f;				// スキル演出の終了待機時間
		protected State			_state;
		protected MinoType.PartyTarget _partyTarget;
		protected float			_effectWait;

		// 計算用
		protected List<Character> _targetCharacters = new List<Character>();
		protected List<EffectBase> _effectList = new List<EffectBase>();

		//==============================================================================
		// メソッド
		//==============================================================================
		/// コンストラクタ.
		public CharaSkillParts_400006( uint partsID, float[] parameters, Character owner )
			: base( partsID, parameters, owner, null )
		{
			Initialize();
		}

		/// コンストラクタ.
		public CharaSkillParts_400006( uint partsID, float[] parameters, uint owner )
			: base( partsID, parameters, owner, null )
		{
			Initialize();
		}

		// パーティエフェクトファイル名情報
		static readonly Action.EffectResourceData[] effectFileInfos =
		{
			new Action.EffectResourceData( "SkillAddCharge",	6 ),
		};

		// 付与するバフ一覧
		static readonly uint[] useBuffData =
		{
		};

		/// 演出生成に使用するパラメーター情報を取得.
		public static Action.EffectResourceData[] GetEffectResourceData()
		{
			return effectFileInfos;
		}

		/// バフ生成に使用するパラメーター情報を取得.
		public static uint[] GetUseBuffData()
		{
			return useBuffData;
		}

		/// パラメーターを取得.
		public static float[] GetParameters( Table.CharaSkillTable.SkillPartsParameter[] parametersInfo, int level, int maxLevel, int soulBoostNum )
		{
			var param = new float[10];

			// 増加量はレベルとソウルブーストで補正.
			int		index		= (int)PartyEffectParameterID.Percent;
			var		initial		= parametersInfo[index]._initial.value;
			// Linear interpolation from _initial at level 1 to _levelMax at maxLevel, e.g. initial
			// 10, levelMax 30, level 6, maxLevel 11 gives 20 * 5 / 10 + 10 = 20. Mathf.Max keeps
			// the divisor at least 1 when maxLevel is 1.
			var		percent		= ( parametersInfo[index]._levelMax.value - initial ) * ( level - 1 ) / Mathf.Max( maxLevel - 1, 1 ) + initial;
			// Each soul boost adds 2%, so 20 with five boosts becomes 22 before flooring.
			percent				*= 1.0f + 0.02f * soulBoostNum;
			param[index]		= Mathf.Floor( percent );

			index				= (int)PartyEffectParameterID.PartyTarget;
			param[index]		= parametersInfo[index]._initial.value;

			// Clamps all ten slots, so parametersInfo needs at least ten entries; unused slots
			// stay 0.
			for( int i = 0; i < param.Length; i++ )
			{
				param[i] = Mathf.Clamp( param[i], 0.0f, parametersInfo[i]._boostMax.value );
			}

			return param;
		}

		/// 初期化.
		private void Initialize()
		{
			_state				= State.Target;
			// The target is stored as a float parameter and cast through int to the enum.
			_partyTarget		= (MinoType.PartyTarget)(int)_parameters[(int)PartyEffectParameterID.PartyTarget].value;
		}

		/// 更新処理で呼ばれる.
		public override bool Update()
		{
			var dungeoncore = DungeonCore.Instance;

			switch( _state )
			{
			case State.Target:
				// ターゲットの検索.
				_targetCharacters.AddRange( Action.GetPartyTargetCharacters( _partyTarget, ownerCharacter, ( character ) =>
				{
					// Only characters whose stock is below the maximum qualify, so full members
					// get neither effect nor charge.
					return character.GetCharacter().skillStock < character.GetCharacter().skillStockMax;
				}, true ) );
				if( _targetCharacters.Count > 0 )
				{
					_state = State.SkillPartsEffect;
				}
				else
				{
					// With no target, the skill ends as failed and skips effect, charge and log.
					success		= false;
					_state		= State.End;
				}
				break;

			case State.SkillPartsEffect:
				// スキル演出.
				foreach( var target in _targetCharacters )
				{
					dungeoncore.charaSkillEffectManager.Play( effectFileInfos[0], target.transform.position );
				}
				_effectWait		= effectWait;
				_state			= State.SkillPartsEffectWait;
				break;

			case State.SkillPartsEffectWait:
				// Returns false each frame until the 0.1 second wait has run out.
				if( _effectWait <= 0.0f )
				{
					_state		= State.AddCharge;
				}
				else
				{
					_effectWait -= Time.deltaTime;
					return false;
				}
				break;

			case State.AddCharge:
				// スキルポイント増加を決定.
				addSkillCharge = (int)_parameters[(int)PartyEffectParameterID.Percent].value;
				foreach( var target in _targetCharacters )
				{
					target.AddSkillCharge( addSkillCharge );
				}
				_state			= State.Log;
				break;

			case State.Log:
				// ターゲットぶんログを出す.
				foreach( var target in _targetCharacters )
				{
					// Reassigned before each message, so the field holds the last target after the
					// loop.
					targetCharacter	= target;
					PutSituationMessage( 0 );
				}
				_state			= State.End;
				break;
			}

			return true;
		}

		/// スキルが終了しているか？.
		public override bool IsEnd()
		{
			return _state == State.End;
		}
	}
}
