/*
 * Rolls a drop chance and, on success, queues removal of the panel at the given cell. It then
 * places the item there and logs message 0. A failed roll, an occupied item cell or no item slot
 * from Locate ends it without a drop.
 */
using System;

namespace DungeonPlayScene
{
	public class DropItem : UtilityActionBase
	{
		protected enum State
		{
			OpenPanel,
			Drop,
			Log,
			End,
		}

		protected State		_state;

		protected uint		_itemID;
		protected int		_dropCol;
		protected int		_dropRow;
		protected int		_dropRate;

		public DropItem( Action action, uint itemID, int col, int row, int dropRate ) : base( action )
		{
			_state = State.OpenPanel;
			_itemID = itemID;
			_dropCol = col;
			_dropRow = row;
			_dropRate = dropRate;
		}

		public override bool Update()
		{
			DungeonCore	core	= DungeonCore.Instance;

			switch ( _state )
			{
			case State.OpenPanel:
				{
					// Range(0, 100) yields 0 to 99, so dropRate 30 passes on 30 of 100 values. A
					// rate of 100 or more always drops, and 0 or less never does.
					if ( UnityEngine.Random.Range( 0, 100 ) < _dropRate )
					{

                        // Open the panel.
                        Panel panel = core.panelManager[_dropCol, _dropRow];
                        if (panel != null)
                        {
                            ActionManager.Add(new RemovePanel(this, panel, false, false));
                        }
                        
						_state = State.Drop;
					}
					else
					{
						_state = State.End;
					}
				}
				break;
			case State.Drop:
				{
					// An item already at the cell stops the drop, even though the panel removal
					// may already be queued.
					if ( core.itemManager[ _dropCol, _dropRow ] != null )
					{
						_state = State.End;
					}
					else
					{
						targetItem	= core.itemManager.Locate(_dropCol, _dropRow);
						if ( targetItem != null )
						{
							targetItem.SetItem( _itemID );
							targetItem.Appear();
							_state = State.Log;
						}
						else
						{
							_state = State.End;
						}
					}
				}
				break;
			case State.Log:
				{
					PutSituationMessage( 0 );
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
