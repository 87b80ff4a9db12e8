/*
 * Lowers the attack of each character in a chosen party, one character at a time in random order.
 * Update is a state machine that advances one step per call. It gathers the targets once, then for
 * each one picks a random entry, subtracts attack, posts a message, plays an effect and waits
 * about 0.2 seconds. Update returns false only while that wait runs, and IsEnd turns true once no
 * targets remain.
 */
using UnityEngine;
using System.Collections.Generic;
using MinoType;

namespace DungeonPlayScene
{
	public class MonsterBuffParts_1500017 : BuffPartsBase
	{
		protected enum State{
			Target,
			NextTarget,
			ReduceAttack,
			Log,
			SkillPartsEffect,
			SkillPartsEffectWait,
			End,
		}
		
		protected State	_state;
		
		protected Character _character;
		protected MinoType.PartyTarget					_partyTarget;
		
		protected List<Character>	_targetCharacters = new List<Character>();
		
		protected const float effectWait = 0.2f;	// 技発動演出が表示されるまでに、少し待つ
		protected float	_effectWait;
		
		public MonsterBuffParts_1500017(uint partsID, float[] parameters, Action interruptedAction, MonsterBuffBase owner)
			:base(partsID, parameters, interruptedAction,owner)
		{
			_state = State.Target;
			
			// Parameter 0 is the amount handed to SubAttack; parameter 1 is cast to the party to
			// affect.
			addAttack = (int)_parameters[0].value;	//	攻撃力増減
			_partyTarget = (MinoType.PartyTarget)(int)_parameters[1].value;		//	対象
		}
		
		private static readonly Action.EffectResourceData[]		effectFileInfos = new Action.EffectResourceData[] {
			new Action.EffectResourceData("SkillReduceAttack", 6),
		};
		
		private static readonly	uint[]	useBuffData = new uint[] { };
		
		public static Action.EffectResourceData[] GetEffectResourceData()
		{
			return effectFileInfos;
		}
		
		public static uint[] GetUseBuffData()
		{
			return useBuffData;
		}
		
		public override bool Update()
		{
			DungeonCore core = DungeonCore.Instance;
			
			switch( _state ){
			case State.Target:
				_targetCharacters.AddRange( Action.GetPartyTargetCharacters( _partyTarget, null, null, true ) );		//	ここでセットされるのは、意味ないため、ここで取得
				_state = State.NextTarget;
				break;
				
			case State.NextTarget:
				if( _targetCharacters.Count > 0 ){
					// The integer Random.Range excludes its upper bound, so with 3 targets the
					// index is 0, 1 or 2. Removing the pick means each character is hit once.
					targetCharacter = _targetCharacters[ UnityEngine.Random.Range( 0, _targetCharacters.Count )];		//	次のターゲットを選択
					_targetCharacters.Remove( targetCharacter );
					_state = State.ReduceAttack;
				}else{
					_state = State.End;
				}
				break;
				
			case State.ReduceAttack:
				targetCharacter.SubAttack( addAttack );
				_state = State.Log;
				break;
				
			case State.Log:
				PutSituationMessage( 0 );
				_state = State.SkillPartsEffect;
				break;
				
			case State.SkillPartsEffect:
				// The same single effect entry plays at the origin for every target.
				core.floorSkillEffectManager.Play( effectFileInfos[ 0 ], Vector3.zero );
				_effectWait = effectWait;
				_state = State.SkillPartsEffectWait;
				break;
				
			case State.SkillPartsEffectWait:
				// Once the timer reaches zero, control goes back to NextTarget and this call
				// returns true.
				if( _effectWait <= 0 ){
					_state = State.NextTarget;
				}else{
					_effectWait -= Time.deltaTime;
					return false;
				}
				
				break;
				
			default:
				break;
			}
			
			return true;
		}
		
		public override bool IsEnd()
		{
			return _state == State.End;
		}
	}
}
