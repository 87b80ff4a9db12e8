/*
 * Builds a skill part that checks a precondition before the rest of its action set runs. It
 * gathers the party members picked by slot 0 and checks that each one is valid and holds at least
 * the skill stock given in slot 1. If the check fails, it cancels every other action in actionSet
 * that shares this part's actionType. It always ends after the second Update, whether the check
 * passes or fails.
 */
namespace DungeonPlayScene
{
	using System.Collections.Generic;
	using UnityEngine;

	/// <summary>DB: スキル準備(条件：特定メンバーのスキルストック数が規定値以上)</summary>
	public class CharaSkillParts_400059 : CharaSkillParts
	{
		public CharaSkillParts_400059(uint partsID, float[] parameters, Character owner)
		: base(partsID, parameters, owner)
		{
			this.Initialize();
		}

		public CharaSkillParts_400059(uint partsID, float[] parameters, uint owner)
		: base(partsID, parameters, owner)
		{
			this.Initialize();
		}

		private static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[]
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
		public static float[] GetParameters(Table.CharaSkillTable.SkillPartsParameter[] parametersInfo, int level, int maxLevel, int soulBoostNum)
		{
			var parameters = new float[10];

			float target = parametersInfo[0]._initial.value;
			parameters[0] = target;
			float stockNum = parametersInfo[1]._initial.value;
			// Flooring makes the threshold a whole number; for example 2.7 becomes 2, so a stock
			// of 2 passes.
			stockNum = Mathf.Floor(stockNum);
			parameters[1] = stockNum;

			for (int i = 0; i < 10; i++)
			{
				parameters[i] = Mathf.Clamp(parameters[i], 0.0f, parametersInfo[i]._boostMax.value);
			}

			return parameters;
		}


		protected enum State
		{
			Target,
			Check,
			End,
		}
		protected State _state;

		protected List<Character> _targetCharacters = new List<Character>();

		private void Initialize()
		{
			this._state = State.Target;
		}

		public override bool Update()
		{
			switch (_state)
			{
			case State.Target:
			{
				// The party-target mode is cast from float through int, so 1.0 selects the enum
				// member whose value is 1.
				_targetCharacters.AddRange(GetPartyTargetCharacters((MinoType.PartyTarget)(int)_parameters[0].value, ownerCharacter));
				_state = State.Check;
				break;
			}
			case State.Check:
			{
				var isNextAction = true;
				// An empty target list fails the check without posting any message.
				if (_targetCharacters.Count > 0)
				{
					var hasInvalid = false;
					foreach (var character in _targetCharacters)
					{
						// The loop does not stop at the first failure, so each member with too
						// little stock posts its own message 0.
						if (character.GetCharaID() == Game.Defines.InvalidID)
						{
							isNextAction = false;
							hasInvalid = true;
						}
						else if (character.GetCharacter().skillStock < _parameters[1].value)
						{
							// targetCharacter is set before each message, so each message refers
							// to the member that failed.
							isNextAction = false;
							targetCharacter = character;
							PutSituationMessage(0);
						}
					}
					// Message 1 is posted once, however many members are invalid.
					if (hasInvalid)
					{
						PutSituationMessage(1);
					}
				}
				else
				{
					isNextAction = false;
				}

				//事前チェック失敗のため以降のアクションキャンセル
				if (!isNextAction)
				{
					// The part itself is skipped, so it can still reach End; the cancellation is
					// only requested, and the check for this loop compares actionType only.
					foreach (var action in actionSet._actionList)
					{
						if (action.actionType == actionType && action != this)
						{
							action.RequestCancel();
						}
					}
				}

				_state = State.End;
				break;
			}
			}
			return true;
		}

		public override bool IsEnd()
		{
			return _state == State.End;
		}

	}
}
