/*
 * Clears the combo bonus one stage per Update call: it fires the before-loss interrupt, resets the
 * combo only if the core's clear flag is already set, fires the after-loss interrupt, then sets
 * that flag to true and lets IsEnd report finished.
 */
using System;

namespace DungeonPlayScene
{
	public class ClearComboBonus : UtilityActionBase
	{
		protected enum State
		{
			TimingLoseComboBonusBefore,
			Clear,
			TimingLoseComboBonusAfter,
			End,
		}

		protected State		_state;

		public ClearComboBonus( Action action ) : base( action )
		{
			_state = State.TimingLoseComboBonusBefore;
		}

		public override bool Update()
		{
			DungeonCore	core	= DungeonCore.Instance;

			switch ( _state )
			{
			case State.TimingLoseComboBonusBefore:
				{
					InterruptManager.Interrupt( GetInterruptSource(), MinoType.InterruptTiming.LoseComboBonusBefore, this );
					_state = State.Clear;
				}
				break;
			case State.Clear:
				{
					if ( core.IsClearComboBonus() )
					{
						core.combo.Reset();
					}

					_state = State.TimingLoseComboBonusAfter;
				}
				break;
			case State.TimingLoseComboBonusAfter:
				{
					InterruptManager.Interrupt( GetInterruptSource(), MinoType.InterruptTiming.LoseComboBonusAfter, this );
					core.SetClearComboBonus( true );

					_state = State.End;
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
