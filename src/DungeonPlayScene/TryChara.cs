/*
 * Tests party members one at a time against a chance built from one of their stats, and on the
 * first failure cancels the other parts of the root skill or buff. Targets come from a
 * party-target type, starting at the owner character or else the buff's host, and are tried in
 * random order without repeats. _parameters holds, by index: target type, stat kind, an amount
 * added to the stat, a multiplier, a flat chance and a failure-message flag.
 */
using System;
using System.Collections.Generic;

namespace DungeonPlayScene
{
	public class TryChara : UtilityActionBase
	{
		protected enum State
		{
			Target,
			NextTarget,
			Try,
			TryWait,
			End,
		}

		protected State		_state;

		protected Evlalin.ValueFloat[]		_parameters;

		protected List<Character>		_targetCharacters	= new List<Character>();

		public TryChara( Action action, Evlalin.ValueFloat[] parameters ) : base( action )
		{
			_state = State.Target;

			_parameters = parameters;
		}

		public override bool Update()
		{
            switch ( _state )
			{
			case State.Target:
				{
                    Character StartingCharacter = null;
                    if (ownerCharacter != null)
                        StartingCharacter = ownerCharacter;
                    else if (ownerPartyBuff.hostCharacter != null)
                        StartingCharacter = ownerPartyBuff.hostCharacter;

                    _targetCharacters.AddRange(Action.GetPartyTargetCharacters((MinoType.PartyTarget)(int)_parameters[0].value, StartingCharacter, null, true));

					if ( _targetCharacters.Count > 0 )
					{
						_state = State.NextTarget;
					}
					else
					{
						// With no targets, success is false, so TryWait goes straight to the
						// failure branch.
						success = false;
						_state = State.TryWait;
					}
				}
				break;
			case State.NextTarget:
				{
					targetCharacter = null;

					if ( _targetCharacters.Count > 0 )
					{
						targetCharacter	= _targetCharacters[UnityEngine.Random.Range(0, _targetCharacters.Count)];
						_targetCharacters.Remove( targetCharacter );
					}

					if ( targetCharacter != null )
					{
						success = false;

						_state = State.Try;
					}
					else
					{
						// Every target has passed. The run ends with the parent marked
						// unsuccessful, as TryWait also sets after each try.
						parentAction.success = false;

						_state = State.End;
					}
				}
				break;
			case State.Try:
				{
					bool	efficacy = false;
					int		param = 0;

					// Only Attack, Defence and SkillStock set efficacy. Every other stat kind
					// leaves it false, so the try always fails.
					switch ( (MinoType.CharaParameter)(int)_parameters[1].value )
					{
					case MinoType.CharaParameter.Attack:
						efficacy = true;
						param = targetCharacter.GetCharacter().attack;
						break;
					case MinoType.CharaParameter.Defence:
						efficacy = true;
						param = targetCharacter.GetCharacter().defence;
						break;
					case MinoType.CharaParameter.SkillStock:
						efficacy = true;
						param = targetCharacter.GetCharacter().skillStock;
						break;
					case MinoType.CharaParameter.SkillCharge:
						break;
					case MinoType.CharaParameter.EquipmentAnyOne:
						break;
					case MinoType.CharaParameter.EquipmentAll:
						break;
					case MinoType.CharaParameter.AutoSkillAnyOne:
						break;
					case MinoType.CharaParameter.AutoSkillAll:
						break;
					case MinoType.CharaParameter.CharaID:
						break;
					case MinoType.CharaParameter.UniqueCharaID:
						break;
					}

					// The chance is in hundredths of a percent. Multiplier 0.5, attack 100, added
					// 0 and flat 10 give (50 + 10) * 100 = 6000, a 60 percent chance against
					// Range(0, 10000).
					if ( efficacy && UnityEngine.Random.Range( 0, 10000 ) < (int)( ( _parameters[3].value * ( param + _parameters[2].value ) + _parameters[4].value ) * 100 ) )
					{
						success = true;
					}

					_state = State.TryWait;
				}
				break;
			case State.TryWait:
				{
					parentAction.success = false;

					if ( success )
					{
						_state = State.NextTarget;
					}
					else
					{
						ActionManager.CharaSkillActionSet	setCharaSkill	= rootAction.actionSet as ActionManager.CharaSkillActionSet;
						ActionManager.BuffActionSet			setBuff			= rootAction.actionSet as ActionManager.BuffActionSet;
						if ( setCharaSkill != null )
						{
							// Every other part in the root action's set is asked to cancel, and
							// the root itself is skipped.
							foreach ( CharaSkillParts parts in setCharaSkill._skillPartsList.Keys )
							{
								if ( parts != rootAction )		parts.RequestCancel();
							}
						}
						else if ( setBuff != null )
						{
							foreach ( BuffPartsBase parts in setBuff._skillPartsList.Keys )
							{
								if ( parts != rootAction )		parts.RequestCancel();
							}
						}

						// This runs only for a chara skill with a nonzero message flag. Since
						// success is false here, the parent ends up marked successful.
						if ( rootAction.actionType == Action.ActionType.CharaSkill && _parameters[5].value != 0 )
						{
							PutSituationMessage( 0 );
							parentAction.success = !success;
						}

						_state = State.End;
					}
				}
				break;
			}

			return	true;
		}

		public override bool IsEnd()
		{
			return	_state == State.End;
		}
	}
}
