/*
 * Runs a skill step that queues RemovePanel for up to _parameters[0] randomly chosen panels that
 * hold a monster. Update first gathers candidate panels from the panel manager; if there are none,
 * it sets success to false and ends. Each later pass draws a random remaining candidate that has
 * appeared, queues a RemovePanel action for it and loops back, until the count or the candidates
 * run out, then passes through Log to End.
 */
namespace DungeonPlayScene
{
	using System.Collections.Generic;
	using UnityEngine;

	public class CharaSkillParts_400050 : CharaSkillParts
	{
		protected enum State
		{
			Target,
			NextTarget,
			SkillPartsEffect,
			OpeningPanel,
			SetMark,
			Log,
			End,
		}

		protected CharaSkillParts_400050.State _state;

		/// <summary>
		/// Panels still allowed; set from slot 0 in Initialize and decremented once per chosen
		/// target.
		/// </summary>
		protected int _openPanelCount;

		/// <summary>
		/// Filled once in Target; NextTarget removes each panel it draws, so no panel is drawn
		/// twice.
		/// </summary>
		protected List<Panel> _targetPanels = new List<Panel>();

		private static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[0];

		private static readonly uint[] useBuffData = new uint[0];

		public CharaSkillParts_400050(uint partsID, float[] parameters, Character owner) : base(partsID, parameters, owner, null)
		{
			this.Initialize();
		}

		public CharaSkillParts_400050(uint partsID, float[] parameters, uint owner) : base(partsID, parameters, owner, null)
		{
			this.Initialize();
		}

		public static Action.EffectResourceData[] GetEffectResourceData()
		{
			return CharaSkillParts_400050.effectFileInfos;
		}

		public static uint[] GetUseBuffData()
		{
			return CharaSkillParts_400050.useBuffData;
		}

		/// <summary>
		/// Only slot 0 is filled: the initial value, floored, with no level or soul boost scaling.
		/// </summary>
		public static float[] GetParameters(Table.CharaSkillTable.SkillPartsParameter[] parametersInfo, int level, int maxLevel, int soulBoostNum)
		{
			float[] array = new float[10];
			float value = parametersInfo[0]._initial.value;
			value = Mathf.Floor(value);
			array[0] = value;
			for (int i = 0; i < 10; i++)
			{
				array[i] = Mathf.Clamp(array[i], 0f, parametersInfo[i]._boostMax.value);
			}
			return array;
		}

		private void Initialize()
		{
			this._state = CharaSkillParts_400050.State.Target;
			// A zero or negative count sends the first NextTarget straight to Log, with no panel
			// removed.
			this._openPanelCount = (int)this._parameters[0].value;
		}

		public override bool Update()
		{
			DungeonCore core = DungeonCore.Instance;
			switch (this._state)
			{
			//　対象panelを得る
			case CharaSkillParts_400050.State.Target:
				// 対象のpanel == showing monsters
				this._targetPanels.AddRange(core.panelManager.GetLocatableVisibleObjects((Panel panel) => core.monsterManager[panel.col, panel.row] != null));
				if (this._targetPanels.Count > 0)
				{
					this._state = CharaSkillParts_400050.State.NextTarget;
				}
				else
				{
					this.success = false;
				
					this._state = CharaSkillParts_400050.State.End;
				}
				break;
			case CharaSkillParts_400050.State.NextTarget:
				if (this._openPanelCount > 0)
				{
					this.targetPanel = null;
					while (this._targetPanels.Count > 0)
					{
						// Random.Range with int bounds excludes the upper bound, so the index is
						// valid; the drawn panel is dropped even when it has not appeared.
						Panel panel = this._targetPanels[Random.Range(0, this._targetPanels.Count)];
						this._targetPanels.Remove(panel);
						if (panel.IsAppeared())
						{
							this.targetPanel = panel;
							break;
						}
					}
					if (this.targetPanel != null)
					{
						this._openPanelCount--;
						this._state = CharaSkillParts_400050.State.SkillPartsEffect;
					}
					else
					{
						// Candidates ran out before the count reached zero; the leftover count is
						// discarded.
						this._state = CharaSkillParts_400050.State.Log;
					}
				}
				else
				{
					this._state = CharaSkillParts_400050.State.Log;
				}
				break;
			case CharaSkillParts_400050.State.SkillPartsEffect:
				this._state = CharaSkillParts_400050.State.OpeningPanel;
				break;
			case CharaSkillParts_400050.State.OpeningPanel:
				// Example: a count of 3 with five candidates gives up to three RemovePanel
				// actions, each costing three Update calls: NextTarget, SkillPartsEffect,
				// OpeningPanel.
				ActionManager.Add(new RemovePanel(this, this.targetPanel, true, true));
				this._state = CharaSkillParts_400050.State.NextTarget;
				break;
			case CharaSkillParts_400050.State.Log:
				this._state = CharaSkillParts_400050.State.End;
				break;
			}
			return true;
		}

		public override bool IsEnd()
		{
			return this._state == CharaSkillParts_400050.State.End;
		}
	}
}
