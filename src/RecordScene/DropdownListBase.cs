/*
 * Sort dropdown over a shared master item list: choosing an entry sets `_currentSortType`, runs
 * `Sort`, then forwards to the user callback. It starts at `InvalidSortType`, and `ReSelectItem`
 * resets to it, so the next selection always sorts even when the value is unchanged.
 */
using UnityEngine;
using System.Collections.Generic;

namespace RecordScene
{
	public abstract class DropdownListBase<T> : Game.Utility.DropdownList
	{
		public const int InvalidSortType = -1;
		protected int _currentSortType = InvalidSortType;
		protected List<T> _masterItemData;
		// ソート修正中
		protected bool _isUpdateSortInfo = false;
		
		public Game.Utility.DropdownList.SelectDropdownItemCallback onSelectItemUser
		{
			get{ return _onSelectItemUser;}
			set{ _onSelectItemUser = value;}
		}
		
		protected Game.Utility.DropdownList.SelectDropdownItemCallback _onSelectItemUser;
		
		protected virtual void Sort()
		{
		}
		
		protected abstract int GetDefaultSortType();

		public int GetCurrentSortType()
		{
			return _currentSortType;
		}
		
		protected override void Awake()
		{
			base.Awake();
			_onSelectItem += SelectItemCallback;
		}
		
		void SelectItemCallback(Game.Utility.DropdownItem item)
		{
			// Picking the already active sort does nothing, unless no sort has been applied yet.
			if (_currentSortType == InvalidSortType || _currentSortType != item.value)
			{
				// `false` marks the first, forced sort; `true` marks a change away from an earlier
				// choice.
				_isUpdateSortInfo = (_currentSortType == InvalidSortType) ? false : true;
				_currentSortType = item.value;
				Sort();
				if (_onSelectItemUser != null) _onSelectItemUser(item);
			}
		}
		
		void Initialize( int defaultItemIdx ){
		}
		
		public virtual void Initialize(List<T> masterItemData)
		{
			_masterItemData = masterItemData;
			// Starts on the item whose value equals the default sort, or on item 0 if none
			// matches.
			int defaultItem = GetDefaultSortType();
			int defaultItemIdx = 0;
			for (int i=0; i<_items.Length; i++)
			{
				if (_items[i].value == defaultItem)
				{
					defaultItemIdx = i;
					break;
				}
			}
			base.Initialize( defaultItemIdx );
		}

		// Not Inspecter.
		public void ReSelectItem()
		{
			// Clearing the type forces the last item through the full callback again, re-running
			// `Sort` and the user callback.
			_currentSortType = InvalidSortType;
			SelectItemCallback( _lastItem );
		}
	}
}
