/*
 * Plays the tactical bonus sequence and grants souls. The steps are a before-interrupt, the bonus
 * animation, and a pause until the animation reports the bonus item. Then come a skill effect with
 * a short timed wait, soul-gain interrupts around the soul addition, a log line and the
 * after-interrupt. Update returns false while waiting, and only the OnAppearBonusItem callback
 * moves the state past the animation pause.
 */
using UnityEngine;
using MinoType;

namespace DungeonPlayScene
{
	public class TacticalBonus : SystemActionBase, TacticalBonusAnimationEvent.IAnimationEventListener
	{
		protected const float effectWait = 0.1f;

		protected enum State
		{
			TimingTacticalBonusBefore,
			Effect,
			EffectWait,
			SkillPartsEffect,
			SkillPartsEffectWait,
			TimingGetSoulBefore,
			GetSoul,
			TimingGetSoulAfter,
			Log,
			TimingTacticalBonusAfter,
			End
		}
		protected State _state;

		protected float _effectWait;

		public TacticalBonus() : base()
		{
			DungeonCore dungeonCore = DungeonCore.Instance;

			this._state = State.TimingTacticalBonusBefore;
			// Read once here, so a later change to the dungeon parameter does not affect this run.
			this.gotSoulNum = dungeonCore.parameter.tacticalBonusSoulNum;
		}

		private static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[]
		{
			new Action.EffectResourceData("SkillAddSoul", 1)
		};

		public static Action.EffectResourceData[] GetEffectResourceData()
		{
			return effectFileInfos;
		}

		private void Initialise()
		{
		}

		public override bool Update()
		{
			DungeonCore dungeonCore = DungeonCore.Instance;

			switch (_state)
			{
			case State.TimingTacticalBonusBefore:
				InterruptManager.Interrupt(InterruptSource.PlayerNormalAction, InterruptTiming.TacticalBonusBefore, this);

				_state = State.Effect;
				break;
			case State.Effect:
				// Hands this object over as the animation event listener.
				dungeonCore.PlayTacticalBonus(gotSoulNum, this);

				_state = State.EffectWait;
				break;
			case State.EffectWait:
				// Nothing in Update leaves this step; it waits for OnAppearBonusItem to switch the
				// state.
				return false;

			case State.SkillPartsEffect:
				dungeonCore.charaSkillEffectManager.Play(effectFileInfos[0], dungeonCore.charaSkillEffectManager.transform.TransformPoint(new Vector3(-145f, 566f)));
				this._effectWait = effectWait;

				_state = State.SkillPartsEffectWait;
				break;
			case State.SkillPartsEffectWait:
				// The check runs before the subtraction, so the wait lasts one more call after the
				// timer crosses zero; at about 0.0167 s per frame, 0.1 s takes roughly seven
				// calls.
				if (this._effectWait <= 0.0f)
				{
					_state = State.TimingGetSoulBefore;
				}
				else
				{
					this._effectWait -= Time.deltaTime;
					return false;
				}
				break;

			case State.TimingGetSoulBefore:
				InterruptManager.Interrupt(InterruptSource.PlayerNormalAction, InterruptTiming.GetSoulBefore, this);

				_state = State.GetSoul;
				break;
			case State.GetSoul:
				dungeonCore.soulGauge.AddSoul(gotSoulNum);

				_state = State.TimingGetSoulAfter;
				break;
			case State.TimingGetSoulAfter:
				InterruptManager.Interrupt(InterruptSource.PlayerNormalAction, InterruptTiming.GetSoulAfter, this);

				_state = State.Log;
				break;
			case State.Log:
				PutSituationMessage(CommonProgramText.LogMessage.Txt90021);

				_state = State.TimingTacticalBonusAfter;
				break;
			case State.TimingTacticalBonusAfter:
				InterruptManager.Interrupt(InterruptSource.PlayerNormalAction, InterruptTiming.TacticalBonusAfter, this);

				_state = State.End;
				break;
			}

			return true;
		}
		public override bool IsEnd()
		{
			return _state == State.End;
		}

		public void OnAppearEffect()
		{
		}
		public void OnAppearBonusItem()
		{
			DungeonCore dungeonCore = DungeonCore.Instance;

			// Setting the state here is what releases the EffectWait step.
			this._state = State.SkillPartsEffect;

			Panel[] panels = dungeonCore.panelManager.GetLocatableVisibleObjects();
			// Each visible locatable panel gets a transparent-panel effect, and the panel is
			// registered as that effect's animation listener when the effect has one.
			foreach (var panel in panels)
			{
				EffectBase ef = dungeonCore.effectManager.Play(EffectManager.EffectType.TransparentPanel, panel.transform.position, 0);
				TransparentPanelAnimationEvent transparentAnimEvent = ef.GetComponentInChildren<TransparentPanelAnimationEvent>();
				if (transparentAnimEvent != null)
				{
					transparentAnimEvent.SetEventListener(panel);
				}
			}
		}
	}
}
