/*
 * Hides a set of monsters one at a time, with a short effect played on each first. Update advances
 * one state per call. The target list is gathered once. Each pass then picks a random remaining
 * monster from the working copy, plays the effect at its position and waits out a short timer. It
 * then hides the monster and the indication at its cell, calls SetBeginning(false) on the panel
 * there, writes a message and drops the monster from the copy until none are left. When no living
 * target is found, success is cleared and the part ends at once.
 */
using Game.Utility;
using UnityEngine;
using System;
using System.Collections.Generic;

namespace DungeonPlayScene
{
	public class CharaSkillParts_400019 : CharaSkillParts
	{
		protected enum State
		{
			Target,
			SkillPartsEffect,
			SkillPartsEffectWait,
			TimingSetPanelBefore,
			SetPanel,
			TimingSetPanelAfter,
			NextTarget,
			Log,
			MonsterDieJudge,
			TimingMonsterAlive,
			End
		}

		protected State _state;
		/// <summary>
		/// Holds every living target found in the Target state and is the source for the working
		/// copy in _monsters.
		/// </summary>
		protected List<Monster> _targetMonsters = new List<Monster>();
		protected List<Monster> _monsters;
		protected const float effectWait = 0.1f;
		protected float _effectWait;

		private static readonly Action.EffectResourceData[] effectFileInfos =
		{
			new Action.EffectResourceData("SkillSealMonsterByPanel", 5)
		};

		private static readonly uint[] useBuffData = { };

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
			float[] parameters = new float[10];

			float panelKind = parametersInfo[0]._initial.value;
			parameters[0] = panelKind;

			// Only slot 0 is filled, from the initial value of entry 0. The loop reads _boostMax
			// of entries 0 to 9, so parametersInfo needs at least ten entries.
			for (int i = 0; i < parameters.Length; ++i)
			{
				parameters[i] = Mathf.Clamp(parameters[i], 0, parametersInfo[i]._boostMax.value);
			}
			return parameters;
		}

		public CharaSkillParts_400019(uint partsID, float[] parameters, Character owner)
			: base(partsID, parameters, owner)
		{
			Initialize();
		}

		public CharaSkillParts_400019(uint partsID, float[] parameters, uint owner)
			: base(partsID, parameters, owner)
		{
			Initialize();
		}

		private void Initialize()
		{
			_state = State.Target;
		}

		public override bool Update()
		{
			DungeonCore core = DungeonCore.Instance;

			switch (_state)
			{
				case State.Target:
					{
						// Parameter 0 is cast to a target selector. Dead monsters are dropped
						// right after, so a selection of only dead monsters ends in failure.
						_targetMonsters.AddRange(GetMonsterTargets((MinoType.MonsterTarget)_parameters[0].value));
						_targetMonsters.RemoveAll(delegate(Monster monster)
						{
							return !monster.IsAlive();
						});
						
						if (_targetMonsters.Count > 0)
						{
							_monsters = new List<Monster>(_targetMonsters);
							_state = State.SkillPartsEffect;
						}
						else
						{
							success = false;
							_state = State.End;
						}
					}
					break;
				case State.SkillPartsEffect:
					{
						// Random.Range with int arguments excludes the upper bound, so any index
						// in the list can be picked. The chosen monster stays in targetMonster
						// until NextTarget removes it.
						targetMonster = _monsters[UnityEngine.Random.Range(0, _monsters.Count)];

						core.charaSkillEffectManager.Play(effectFileInfos[0], targetMonster.transform.position);
						
						_effectWait = effectWait;
						_state = State.SkillPartsEffectWait;
					}
					break;
				case State.SkillPartsEffectWait:
					{
						// The timer is checked before it is decremented. At 60 frames per second a
						// wait of 0.1 s returns false for about six calls, and the next call moves
						// on and returns true.
						if (_effectWait <= 0)
						{
							_state = State.SetPanel;
						}
						else
						{
							_effectWait -= Time.deltaTime;
							return false;
						}
					}
					break;
				case State.SetPanel:
					{
						targetMonster.SetVisible(false);
						targetMonster.SetResting(true);
						Indication indication = core.indicationManager[targetMonster.col, targetMonster.row];
						// The indication lookup can give null for the cell, so it is hidden only
						// when present.
						if (indication != null)
						{
							indication.SetVisible(false);
						}
						Panel panel = core.panelManager.Locate(targetMonster.col, targetMonster.row);
						panel.SetBeginning(false);
						_state = State.NextTarget;
					}
					break;
				case State.NextTarget:
					{
						PutSituationMessage(0);

						// Removing the handled monster is what ends the loop, so each target is
						// processed once.
						_monsters.Remove(targetMonster);

						if (_monsters.Count > 0)
						{
							_state = State.SkillPartsEffect;
						}
						else
						{
							_state = State.Log;
						}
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

		public override bool IsEnd()
		{
			return _state == State.End;
		}

		static bool IsDead(Monster monster)
		{
			return !monster.IsAlive();
		}
	}

}//namespace DungeonPlayScene
