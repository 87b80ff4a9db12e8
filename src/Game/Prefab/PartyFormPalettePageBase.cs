/*
 * One page of the palette, holding up to a set number of item views borrowed from the list's pool.
 * SetItems takes views from the front of the pool, places them under the page grid and binds them
 * to entries in order. RemoveItems hides them and hands them all back. The other methods refresh
 * placed views or read their data.
 */
using Game.Utility;
using System.Collections.Generic;


namespace Game.Prefab
{
	public class PartyFormPalettePageBase : UnityEngine.MonoBehaviour
	{
		[UnityEngine.SerializeField]
		protected UIGrid _grid;

		protected int _itemMaxInPage = 0;

		protected int _pageIdx = -1;
		public int pageIdx { get { return _pageIdx; } }

		protected List<PartyFormPaletteItemBase> _items;

		// Use this for initialization
		protected virtual void Awake()
		{
			Evlalin.Debug.Assert(_grid != null);
		}
		// Use this for initialization
		protected virtual void Start()
		{
		}

		public virtual void Initialize(int pageIdx, int itemMax)
		{
			_pageIdx = pageIdx;
			_itemMaxInPage = itemMax;
			_items = new List<PartyFormPaletteItemBase>();
		}

		// --------------------------------
		// 更新
		// --------------------------------
		protected virtual void Update()
		{

		}

		/// <summary>
		/// ページが画面表示中に配置アイテムを差し替える処理
		/// </summary>
		/// <param name="pool">アイテム置き場</param>
		/// <param name="data">セットするアイテム</param>
		public virtual void SetItems(
			  List<PartyFormPaletteItemBase> pool,
			  List<DropdownListSort.ItemData> data
		)
		{
			// Capacity is the smaller of the page size and the data count. A page that already
			// holds that many views returns at once, which is why callers empty a page before
			// refilling it.
			int itemMax = UnityEngine.Mathf.Min(_itemMaxInPage, data.Count);
			if (_items.Count >= itemMax)
			{
				return;
			}

			for (int i = 0; i < itemMax; i++)
			{
				// Filling stops early when the pool runs dry, leaving the page partly filled.
				if (pool.Count == 0)
				{
					break;
				}

				var item = pool[0];
				pool.Remove(item);
				item.transform.SetParent(_grid.transform, false);
				item.Initialize(_pageIdx, i);
				item.gameObject.SetActive(true);
				item.Set(data[i]);
				_items.Add(item);
			}

			_grid.Reposition();
		}

		/// <summary>
		/// 配置アイテムをアイテム置き場へ戻す処理
		/// </summary>
		/// <param name="pool">アイテム置き場</param>
		/// <param name="parent">戻したアイテムの親</param>
		public virtual void RemoveItems(
			  List<PartyFormPaletteItemBase> pool,
			  UnityEngine.GameObject parent
		)
		{
			// Every placed view is reparented under the given parent, hidden and appended to the
			// pool, and the grid is then re-laid out.
			while (_items.Count > 0)
			{
				var item = _items[0];
				_items.Remove(item);
				item.transform.SetParent(parent.transform, false);
				item.gameObject.SetActive(false);
				pool.Add(item);
			}

			_grid.Reposition();
		}

		public void SetVisibledItems()
		{
			for (int i = 0; i < _items.Count; i++)
			{
				var item = _items[i];
				item.data.bVisibled = true;
			}
		}

		public virtual void Reload()
		{
			for (int i = 0; i < _items.Count; i++)
			{
				var item = _items[i];
				item.Reset();
			}
		}

		/// <summary>
		/// Returns null for slots outside the placed views, including slots on pages not yet
		/// filled.
		/// </summary>
		public DropdownListSort.ItemData GetPageItemData(int slot)
		{
			if (slot < 0)
			{
				return null;
			}

			if (slot >= _items.Count)
			{
				return null;
			}

			return _items[slot].data;
		}
	}
}
