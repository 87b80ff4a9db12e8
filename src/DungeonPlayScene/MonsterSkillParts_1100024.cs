/*
 * A monster skill that deletes a return circle from the floor. It collects candidate circles and
 * picks one at random. For each picked circle it plays the SkillDeleteClearGate effect at the
 * circle's position, waits a fixed time and removes the circle from the return circle manager.
 * With no candidates it ends at once without any effect.
 */
using UnityEngine;
using System.Collections.Generic;
using Evlalin;

namespace DungeonPlayScene
{
	public class MonsterSkillParts_1100024 : MonsterSkillParts
	{
		protected enum State
		{
			Target,
			SkillPartsEffect,
			SkillPartsEffectWait,
			DeleteReturnCircle,
			NextTarget,

			Log,

			End,
		};
		protected const float effectWait = 0.18f;

		protected State _state;
		protected EffectBase _skillEffect;
		protected float _effectWait;

		protected List<ReturnCircle> _targetReturnCircles = new List<ReturnCircle>();
		protected List<ReturnCircle> _deleteReturnCircles = new List<ReturnCircle>();

		private static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[]
		{
			new Action.EffectResourceData("SkillDeleteClearGate", 1),
		};

		private static readonly uint[] useBuffData = new uint[]
		{
		};

		public MonsterSkillParts_1100024(uint partsID, float[] parameters, Monster monster) : base(partsID,parameters,monster)
		{
			_state = State.Target;
		}

		public static uint[] GetUseBuffData()
		{
			return useBuffData;
		}

		public static Action.EffectResourceData[] GetEffectResourceData()
		{
			return effectFileInfos;
		}

		public override bool Update()
		{
			DungeonCore core = DungeonCore.Instance;
			switch (_state)
			{
				case State.Target:
					List<ReturnCircle> targets = new List<ReturnCircle>();
					// With the first parameter at 0, only circles whose panel cell is empty
					// qualify; any other value passes a null filter and accepts every locatable
					// visible circle.
					if (_parameters[0].value == 0f)
					{
						targets.AddRange(core.returnCircleManager.GetLocatableVisibleObjects(delegate (ReturnCircle returnCircle)
						{
							return core.panelManager[returnCircle.col, returnCircle.row] == null;
						}));
					}
					else
					{
						targets.AddRange(core.returnCircleManager.GetLocatableVisibleObjects(null));
					}
					if (targets.Count > 0)
					{
						// Random.Range with int bounds excludes the upper bound, so the index is
						// always valid; only one circle is picked even when several qualify.
						int i = UnityEngine.Random.Range(0, targets.Count);
						_targetReturnCircles.Add(targets[i]);
						targets.RemoveAt(i);
					}
					if (_targetReturnCircles.Count > 0)
					{
						// NextTarget consumes this copy, which leaves _targetReturnCircles intact
						// for the whole skill.
						_deleteReturnCircles = new List<ReturnCircle>(_targetReturnCircles);
						_state = State.NextTarget;
					}
					else
					{
						_state = State.End;
					}
					break;

				case State.NextTarget:
					if (_deleteReturnCircles.Count > 0)
					{
						targetReturnCircle = _deleteReturnCircles[UnityEngine.Random.Range(0, _deleteReturnCircles.Count)];
						_deleteReturnCircles.Remove(targetReturnCircle);
						_state = State.SkillPartsEffect;
					}
					else
					{
						_state = State.Log;
					}
					break;

				case State.SkillPartsEffect:
					_skillEffect = core.floorSkillEffectManager.Play(effectFileInfos[0], targetReturnCircle.transform.position);
					_effectWait = effectWait;
					_state = State.SkillPartsEffectWait;
					break;

				case State.SkillPartsEffectWait:
					// The timer counts down and is checked before subtracting. With 0.18 and a
					// deltaTime of 0.05 it reads 0.13, 0.08, 0.03, -0.02, returning false on each
					// of those four calls, and the fifth call moves on.
					if (_effectWait <= 0f)
					{
						_state = State.DeleteReturnCircle;
					}
					else
					{
						_effectWait -= Time.deltaTime;
						return false;
					}
					break;

				case State.DeleteReturnCircle:
					core.returnCircleManager.Remove(targetReturnCircle);
					PutSituationMessage(0);
					_state = State.NextTarget;
					break;

				case State.Log:
					_state = State.End;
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
