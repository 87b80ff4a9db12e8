/*
 * Builds a skill part that turns a number of randomly chosen, still opaque floor panels
 * transparent, one at a time, each after a short effect. On its first Update it collects candidate
 * squares, caps the count to how many were found and posts a message. It then loops through
 * NextTarget, SkillPartsEffect, SkillPartsEffectWait, TransparentPanel and Log for each square
 * until the count runs out or no valid square is left. If no candidate exists at the start, it
 * sets success to false and ends at once.
 */
namespace DungeonPlayScene
{
	using System.Collections.Generic;
	using System.Linq;
	using UnityEngine;

	/// <summary>WB 浮遊感知: 索敵エリア内のモンスターが居ないランダムなマスを[n]マス縮小。(1ターン限定)</summary>
	public class CharaSkillParts_400056 : CharaSkillParts
	{
		public CharaSkillParts_400056(uint partsID, float[] parameters, Character owner)
		: base(partsID, parameters, owner)
		{
			this.Initialize();
		}

		public CharaSkillParts_400056(uint partsID, float[] parameters, uint owner)
		: base(partsID, parameters, owner)
		{
			this.Initialize();
		}

		private static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[]
		{
			new Action.EffectResourceData("SkillRevealNonMonsterPanel", 5),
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
		/// <summary>
		/// Slot 0 holds how many panels to reveal and slot 1 the square-selection mode; both come
		/// from the initial values only.
		/// </summary>
		public static float[] GetParameters(Table.CharaSkillTable.SkillPartsParameter[] parametersInfo, int level, int maxLevel, int soulBoostNum)
		{
			var parameters = new float[10];

			float count = parametersInfo[0]._initial.value;
			parameters[0] = count;
			float squareTarget = parametersInfo[1]._initial.value;
			parameters[1] = squareTarget;

			for (int i = 0; i < 10; i++)
			{
				parameters[i] = Mathf.Clamp(parameters[i], 0.0f, parametersInfo[i]._boostMax.value);
			}

			return parameters;
		}


		protected enum State
		{
			Target,
			NextTarget,
			SkillPartsEffect,
			SkillPartsEffectWait,
			TransparentPanel,
			Log,
			End,
		}
		protected State _state;
		protected const float effectWait = 0.1f;
		protected Action.FloorPosition _targetSquare;
		/// <summary>
		/// Candidate squares not yet tried; NextTarget removes each pick, so no square is chosen
		/// twice.
		/// </summary>
		protected List<Action.FloorPosition> _targetSquares = new List<Action.FloorPosition>();
		protected float _effectWait;

		private void Initialize()
		{
			this._state = State.Target;
			// loopCount starts as the requested panel count and is decreased once per square that
			// is actually revealed.
			loopCount = (int)_parameters[0].value;
		}

		public override bool Update()
		{
			var core = DungeonCore.Instance;

			switch (_state)
			{
			case State.Target:
				// Keeps only squares that have a panel which is not yet transparent.
				_targetSquares.AddRange(GetSquareTargets((MinoType.SquareTarget)(int)_parameters[1].value, square => { return core.panelManager[square.col, square.row] != null && !core.panelManager[square.col, square.row].IsTransparent(); }));
				if (_targetSquares.Count > 0)
				{
					// Caps the count to the number of candidates; for example a count of 3 with 2
					// candidates reveals at most 2 panels.
					if (loopCount > _targetSquares.Count)
					{
						loopCount = _targetSquares.Count;
					}
					PutSituationMessage(0);
					_state = State.NextTarget;
				}
				else
				{
					success = false;
					_state = State.End;
				}
				break;
			case State.NextTarget:
				_targetSquare = null;
				if (loopCount > 0)
				{
					// Draws random squares until one still has an opaque panel; a square whose
					// panel became transparent or null after collection is dropped and the next
					// one is drawn.
					while (_targetSquares.Count > 0)
					{
						var targetSquare = _targetSquares[UnityEngine.Random.Range(0, _targetSquares.Count)];
						_targetSquares.Remove(targetSquare);
						if (core.panelManager[targetSquare.col, targetSquare.row] != null && !core.panelManager[targetSquare.col, targetSquare.row].IsTransparent())
						{
							_targetSquare = targetSquare;
							break;
						}
					}
				}
				// A null _targetSquare means either the count reached 0 or every candidate was
				// used up, and both cases end the part.
				if (_targetSquare != null)
				{
					loopCount--;
					_state = State.SkillPartsEffect;
				}
				else
				{
					_state = State.End;
				}
				break;
			case State.SkillPartsEffect:
				core.charaSkillEffectManager.Play
				(
					effectFileInfos[0],
					core.charaSkillEffectManager.transform.TransformPoint(SquareInfo.GetPosition(_targetSquare.col, _targetSquare.row))
				);
				// The 0.1 second countdown starts here and is first checked on the next Update.
				_effectWait = effectWait;
				_state = State.SkillPartsEffectWait;
				break;
			case State.SkillPartsEffectWait:
				if (_effectWait <= 0.0f)
				{
					_state = State.TransparentPanel;
				}
				else
				{
					// Returns false while the countdown runs and true on every other Update.
					_effectWait -= Time.deltaTime;
					return false;
				}
				break;
			case State.TransparentPanel:
				// The panel was checked as non-null when this square was chosen, so this line
				// relies on it staying present through the effect wait.
				var panel = core.panelManager[_targetSquare.col, _targetSquare.row];
				panel.SetTransparent(true);
				_state = State.Log;
				break;
			// Spends one Update before the next pick is drawn.
			case State.Log:
				_state = State.NextTarget;
				break;
			}
			return true;
		}

		public override bool IsEnd()
		{
			return _state == State.End;
		}

		private static bool IsDead(Monster monster)
		{
			return !monster.IsAlive();
		}
	}
}
