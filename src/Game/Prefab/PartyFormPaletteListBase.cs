/*
 * Shows a list of data entries as swipeable pages of pooled item views in a paged scroll view, for
 * one selectable tab. Entries collect in _masterItemData between BeginMasterItemData and
 * EndMasterItemData. BeginItemDatas then slices them into per-page lists in _itemDatas.
 * CreatePages lays out the page objects. The OnCenterCallback handler keeps items only on the
 * centered page and its neighbours, lending views from _itemPool and taking them back. The static
 * _currentList records whose tab is selected; page labels, arrow buttons and default-page setup
 * act only for that list, and SetupDefaultPage stores its request until the tab becomes current.
 */
using System.Collections.Generic;
using Evlalin;
using Game.Utility;

namespace Game.Prefab
{
	public class PartyFormPaletteListBase : UnityEngine.MonoBehaviour
	{
		/// <summary>
		/// Value of _reserveSetupDefault meaning that no default-page setup is waiting.
		/// </summary>
		public const int emptyReserveDefaultPage = -1;

		[UnityEngine.SerializeField]
		protected UIScrollView _scrollView;
		[UnityEngine.SerializeField]
		protected UICenterOnChild _centerOnChild;
		[UnityEngine.SerializeField]
		protected UIGrid _grid;
		[UnityEngine.SerializeField]
		protected UnityEngine.GameObject _emptySprite;
		[UnityEngine.SerializeField]
		protected string _seLabelSwipe = string.Empty;

		[UnityEngine.SerializeField]
		protected UnityEngine.GameObject _masterPage;
		[UnityEngine.SerializeField]
		protected UnityEngine.GameObject _masterItem;
		[UnityEngine.SerializeField]
		protected UnityEngine.GameObject _buttonL;
		[UnityEngine.SerializeField]
		protected UnityEngine.GameObject _buttonR;
		[UnityEngine.SerializeField]
		protected UIToggle _toggle;
		[UnityEngine.SerializeField]
		protected UILabel _tabOnText;
		[UnityEngine.SerializeField]
		protected UILabel _tabOffText;
		[UnityEngine.SerializeField]
		protected UILabel _totalPageText;
		[UnityEngine.SerializeField]
		protected UILabel _currentPageText;

		[UnityEngine.SerializeField]
		protected DropdownListSort _dropdown;

		/// <summary>
		/// Composite format string whose {0} receives _itemNum in SetTabButtonText; while it is
		/// null the tab labels are left untouched.
		/// </summary>
		string _formatLabelTabText = null;


		/// <summary>
		/// _itemNum and _pageNum are recomputed by EndMasterItemData; _itemMax is the slice size
		/// per page that BeginItemDatas uses.
		/// </summary>
		protected int _itemNum = 0;
		protected int _itemMax = 0;
		protected int _pageNum = 0;

		/// <summary>
		/// -1 means no page has been handled yet, so the next center callback treats whatever page
		/// it gets as new and takes the forward branch.
		/// </summary>
		protected int _currentPageIdx = -1;

		/// <summary>
		/// Idle item views owned by this list; pages take views from the front in SetItems and
		/// append them back in RemoveItems.
		/// </summary>
		protected List<PartyFormPaletteItemBase> _itemPool;

		protected List<DropdownListSort.ItemData> _masterItemData;
		/// <summary>
		/// Per-page slices of _masterItemData that hold the same entry objects, indexed by page.
		/// The array is allocated once, so after a removal it can be longer than _pageNum.
		/// </summary>
		protected List<DropdownListSort.ItemData>[] _itemDatas;

		protected PartyFormPalettePageBase[] _pages;
		/// <summary>
		/// Grid children in layout order, used to turn a centered transform back into a page index.
		/// </summary>
		protected List<UnityEngine.Transform> _pageList;

		/// <summary>
		/// Set when a drag starts and cleared once the swipe sound plays, so the sound plays only
		/// for centering that follows a user drag.
		/// </summary>
		protected bool _isPlaySlideSE = false;

		/// <summary>
		/// キャラ一覧の中から抽出されたものが返って来ます。ツリーで表示してるもの含め。
		/// </summary>
		public List<DropdownListSort.ItemData> masterItemData { get { return _masterItemData; } }

		public DropdownListSort dropdown { get { return _dropdown; } }

		public delegate bool IsInPartyCallback(uint managementID);
		public delegate bool IsNowSettingCallback(uint managementID);
		public delegate bool IsSelectedCallback(uint managementID);
		public delegate void OnTabChangeValueCallback(PartyFormPaletteListBase curList);

		// --------------------------------
		// コールバック
		// --------------------------------
		protected OnTabChangeValueCallback _onTabChangeValue = null;
		public OnTabChangeValueCallback onTabChangeValue { get { return _onTabChangeValue; } set { _onTabChangeValue = value; } }

		protected IsNowSettingCallback _isNowSetting = new IsNowSettingCallback(IsDefaultCallback);
		/// <summary>
		/// Assigning null installs IsDefaultCallback, so these callbacks are never null when
		/// CheckFlags calls them.
		/// </summary>
		public IsNowSettingCallback isNowSetting { get { return _isNowSetting; } set { _isNowSetting = value != null ? value : new IsNowSettingCallback(IsDefaultCallback); } }

		protected IsInPartyCallback _isInParty = new IsInPartyCallback(IsDefaultCallback);
		public IsInPartyCallback isInParty { get { return _isInParty; } set { _isInParty = value != null ? value : new IsInPartyCallback(IsDefaultCallback); } }


		public string formatLabelTabText { set { _formatLabelTabText = value; } }


		protected static bool IsDefaultCallback(uint managementID)
		{
			return false;
		}

		/// <summary>
		/// Shared by every list instance; ToggleValueChange sets it to the list whose toggle was
		/// turned on.
		/// </summary>
		protected static PartyFormPaletteListBase _currentList = null;
		public static PartyFormPaletteListBase currentList { get { return _currentList; } }


		// ---------------------------------------
		// 初期化
		// ---------------------------------------
		// Use this for initialization
		protected virtual void Awake()
		{
			Debug.Assert(_scrollView != null);
			Debug.Assert(_centerOnChild != null);
			Debug.Assert(_grid != null);
			Debug.Assert(_masterPage != null);
			Debug.Assert(_toggle != null);
			Debug.Assert(_tabOnText != null);
			Debug.Assert(_tabOffText != null);
			Debug.Assert(_totalPageText != null);
			Debug.Assert(_currentPageText != null);
			Debug.Assert(_dropdown != null);

			_currentPageIdx = -1;
			_isPlaySlideSE = false;
		}
		// Use this for initialization
		protected virtual void Start()
		{

		}

		/// <summary>
		/// Must run before any Begin/End helper, because it creates the pool and master list and
		/// hooks centering and drag events. Resetting _itemDatas to null makes the next
		/// BeginItemDatas reallocate it at the new page count.
		/// </summary>
		public virtual void Initialize(int itemMax)
		{
			_itemMax = itemMax;
			_itemPool = new List<PartyFormPaletteItemBase>();
			_masterItemData = new List<DropdownListSort.ItemData>();
			_itemDatas = null;

			// センタリング変更時にSEを鳴らす
			_centerOnChild.onCenter += OnCenterCallback;
			_scrollView.onDragStarted += OnDragStarted;
		}

		protected void BeginMasterItemData()
		{
			_itemNum = 0;
			_pageNum = 0;
		}

		protected void AddMasterItemData(DropdownListSort.ItemData data)
		{
			_masterItemData.Add(data);
		}

		/// <summary>
		/// Pages are the ceiling of count divided by page size, for example 32 entries at 15 per
		/// page give 3 pages.
		/// </summary>
		protected void EndMasterItemData()
		{
			_itemNum = _masterItemData.Count;
			_pageNum = CalcurateItemNumToPageNum(_itemNum, PartyFormPalettePageChara.ITEM_NUM);
		}

		/// <summary>
		/// Scrolling and centering are disabled until EndItemDatas while the slices are rebuilt.
		/// Entries are taken in master order, _itemMax at a time: 32 entries at 15 give slices of
		/// 15, 15 and 2. Only the first _pageNum slices are cleared and refilled.
		/// </summary>
		protected void BeginItemDatas()
		{
			_centerOnChild.enabled = false;
			_scrollView.enabled = false;

			if (_itemDatas == null)
			{
				_itemDatas = new List<DropdownListSort.ItemData>[_pageNum];
			}


			int idx = 0;
			for (int i = 0; i < _pageNum; i++)
			{
				if (_itemDatas[i] == null)
				{
					_itemDatas[i] = new List<DropdownListSort.ItemData>();
				}
				else
				{
					_itemDatas[i].Clear();
				}

				for (int j = 0; j < _itemMax; j++)
				{
					if (idx >= _itemNum)
					{
						break;
					}

					_itemDatas[i].Add(_masterItemData[idx]);

					idx++;
				}
			}
		}

		/// <summary>
		/// Pooled views are parented under this list and hidden until a page borrows them.
		/// </summary>
		protected void AddItemPool(PartyFormPaletteItemBase item)
		{
			_itemPool.Add(item);
			item.transform.SetParent(gameObject.transform, false);
			item.gameObject.SetActive(false);
		}

		protected void EndItemDatas()
		{
			_scrollView.enabled = true;
			_centerOnChild.enabled = true;
		}

		/// <summary>
		/// One field holds the saved state, so BeginRemoveItem and EndRemoveItem must be paired and
		/// not nested.
		/// </summary>
		protected bool _bSaveScrollViewEnable;
		protected void BeginRemoveItem()
		{
			_bSaveScrollViewEnable = _scrollView.enabled;
			_scrollView.enabled = false;
		}
		protected void EndRemoveItem()
		{
			_scrollView.enabled = _bSaveScrollViewEnable;
		}


		// ページの生成
		protected void CreatePages<T>(int itemMax) where T : PartyFormPalettePageBase
		{
			// Page 0 reuses the _masterPage object and every later page is a clone of it, each
			// parented to the grid and told its index and capacity.
			_pages = new PartyFormPalettePageBase[_pageNum];

			// With no entries the template page is moved out of the grid and hidden, so the grid
			// has no children.
			if (_pageNum == 0)
			{
				_masterPage.transform.SetParent(gameObject.transform, false);
				_masterPage.SetActive(false);
			}
			else
			{
				for (int i = 0; i < _pageNum; i++)
				{
					UnityEngine.GameObject go = null;
					if (i == 0)
					{
						go = _masterPage;
					}
					else
					{
						go = UnityEngine.GameObject.Instantiate(_masterPage) as UnityEngine.GameObject;
					}

					go.SetActive(true);

					_pages[i] = go.GetComponent<T>();
					go.transform.SetParent(_grid.transform, false);

					_pages[i].Initialize(i, itemMax);
				}
			}


			// 子オブジェクトのリポジショニング
			_grid.Reposition();

			// _Grid.GetChildList か UIGrid.maxPerLine かUIGrid.arrangementをいじれば表示する並び方を変えられる。
			_pageList = _grid.GetChildList();
			// Page indices rely on the grid's child list matching _pages one-to-one.
			Debug.Assert(_pageNum == _pageList.Count);
		}

		/// <summary>
		/// Reuses the existing page objects after the page count shrinks. The first _pageNum pages
		/// are re-activated; any later pages are moved out of the grid and hidden, and the array
		/// keeps its length.
		/// </summary>
		protected void ReCreatePages()
		{
			for (int i = 0; i < _pageNum; i++)
			{
				_pages[i].gameObject.SetActive(true);
			}

			for (int i = _pageNum; i < _pages.Length; i++)
			{
				if (_pages[i].gameObject.activeSelf)
				{
					_pages[i].gameObject.transform.SetParent(gameObject.transform, false);
					_pages[i].gameObject.SetActive(false);
				}
			}

			// 子オブジェクトのリポジショニング
			_grid.Reposition();

			// _Grid.GetChildList か UIGrid.maxPerLine かUIGrid.arrangementをいじれば表示する並び方を変えられる。
			_pageList = _grid.GetChildList();
			Debug.Assert(_pageNum == _pageList.Count);
		}

		protected void SetTabButtonText()
		{
			if (_formatLabelTabText != null)
			{
				// For example a format of "Chara {0}" with 12 entries gives "Chara 12"; both
				// toggle states show the same text.
				_tabOnText.text = string.Format(_formatLabelTabText, _itemNum);
				_tabOffText.text = _tabOnText.text;
			}
		}

		protected void SetPageText()
		{
			// Only the list whose tab is selected writes the page labels.
			if (_currentList != this)
			{
				return;
			}

			if (_pageNum == 0)
			{
				_totalPageText.text = "--";
				_currentPageText.text = "--";
			}
			else
			{
				_totalPageText.text = _pageNum.ToString();
				_currentPageText.text = (_currentPageIdx + 1).ToString();
			}
		}


		// --------------------------------
		// 表示
		// --------------------------------
		protected void SetVisibledItems()
		{
			// Needs _currentPageIdx to be a valid page index, which OnCenterCallback sets just
			// before calling this.
			PartyFormPalettePageBase curPage = GetCurrentPage();
			curPage.SetVisibledItems();
		}

		// ---------------------------------------
		// 更新
		// ---------------------------------------
		protected virtual void Update()
		{

		}


		/// <summary>
		/// Order matters. Every placed view goes back to the pool first, then the matching entries
		/// are dropped from the master list. After that the counts are recomputed, the pages
		/// re-sliced and re-laid out, and finally either the empty state or page 0 is shown. A null
		/// array does nothing.
		/// </summary>
		public virtual void RemoveItems(uint[] managementIDs)
		{
			if (managementIDs == null)
			{
				return;
			}

			_currentPageIdx = -1;

			// 既存の配置アイテムを捨てる
			BeginRemoveItem();
			for (int i = 0; i < _pages.Length; i++)
			{
				_pages[i].RemoveItems(_itemPool, gameObject);
			}
			EndRemoveItem();


			// マスター情報から指定プレイヤーを外す
			BeginMasterItemData();
			// A working copy of the IDs to remove; each match removes one copy, so the scan can
			// stop early once all are consumed.
			var removeManagementIDs = new List<uint>(managementIDs);
			int idx = 0;
			while (idx < _masterItemData.Count)
			{
				var itemData = _masterItemData[idx];
				int managementIDIdx = removeManagementIDs.IndexOf(itemData.managementID);
				if (managementIDIdx < 0)
				{
					idx++;
					continue;
				}

				// みつかったので削除。
				// Listから削除するとIndexがずれるのですすめる処理はしない。
				_masterItemData.Remove(itemData);
				// 削除済の物はリストから削除しておく。
				removeManagementIDs.Remove(itemData.managementID);
				// With IDs {5, 9}, the loop ends right after the second of them is found, without
				// scanning the rest of the list.
				if (removeManagementIDs.Count == 0)
				{
					// すべてみつかったら終了
					break;
				}
			}
			EndMasterItemData();


			BeginItemDatas();

			EndItemDatas();

			// Runs after the re-slice so the grid holds exactly the surviving pages before any
			// page is centered.
			ReCreatePages();

			// ひとつもなければsetupしない。
			if (_pageNum == 0)
			{
				// 空マークを出す。
				if (_emptySprite != null)
				{
					_emptySprite.SetActive(true);
				}

				// ページ数だけはちゃんと表示しとく。
				SetPageText();

				// 不要なので消しておく。
				ResetArrowButton();
			}
			else
			{
				SetupDefaultPage(0);
			}
		}

		/// <summary>
		/// Each page refreshes its placed views in place; no views move between pages and the pool.
		/// </summary>
		public virtual void Reload()
		{
			for (int i = 0; i < _pages.Length; i++)
			{
				var page = _pages[i];
				page.Reload();
			}
		}

		private void OnDragStarted()
		{
			_isPlaySlideSE = true;
		}


		/// <summary>
		/// Jumps to a page, clamped into 0 to _pageNum-1, with a stiff spring. It expects at least
		/// one page, because with none the clamp gives -1, which is not a valid index into
		/// _pageList.
		/// </summary>
		public void SetPage(int page)
		{
			if (page < 0)
			{
				page = 0;
			}
			else if (page >= _pageNum)
			{
				page = _pageNum - 1;
			}

			// The high spring strength makes the centering move almost instantly; the saved
			// strength is restored right after so normal swipes keep their feel.
			float save = _centerOnChild.springStrength;
			_centerOnChild.springStrength = 1000f;
			_currentPageIdx = -1;   // 0初期化
			// 間のセルを挟んでジャンプすると、初期化がされず、
			// リストビューにセットされたアイテムが減っていかない。

			// 例えば、10ページあって、先頭1ページ目から末尾10ページ目まで
			// 目も止まらない速度でスクロールすると、
			// 1ページ目まではUnsetされるが、2ページ～10ページは900項目触れてるので
			// Unsetがなされない。
			// こういった場合に、Unsetで全初期化させる。
			_centerOnChild.CenterOn(_pageList[page]);
			_centerOnChild.springStrength = save;
		}

		/// <summary>
		/// Animated move with the current spring. _currentPageIdx is kept, so the center callback
		/// only changes the neighbouring pages.
		/// </summary>
		public void MovePage(int page)
		{
			if (page < 0)
			{
				page = 0;
			}
			else if (page >= _pageNum)
			{
				page = _pageNum - 1;
			}

			_centerOnChild.CenterOn(_pageList[page]);
		}

		/// <summary>
		/// Applies a page stored by SetupDefaultPage while this tab was not current, then clears
		/// the stored value so it runs once.
		/// </summary>
		public void ChangeReservePage()
		{
			if (_currentList == this && _reserveSetupDefault != emptyReserveDefaultPage)
			{
				SetupDefaultPage(_reserveSetupDefault);
				_reserveSetupDefault = emptyReserveDefaultPage;
			}
		}

		/// <summary>
		/// Arrow presses act only on the selected tab; the target page is clamped inside MovePage.
		/// </summary>
		public void OnClickButtonArrowL()
		{
			if (_currentList == this)
			{
				MovePage(_currentPageIdx - 1);
			}
		}

		public void OnClickButtonArrowR()
		{
			if (_currentList == this)
			{
				MovePage(_currentPageIdx + 1);
			}
		}

		/// <summary>
		/// Runs when the center-on-child component settles on a child. Objects that are not pages,
		/// and re-centering on the current page, are ignored.
		/// </summary>
		private void OnCenterCallback(UnityEngine.GameObject centeredObject)
		{
			int idx = _pageList.IndexOf(centeredObject.transform);
			if (idx == -1)
			{
				return;
			}


			if (idx == _currentPageIdx)
			{
				// セットされたのと同じページを引き当てたら
				// アレコレ不要なので抜ける。
				return;
			}

			// 前後に１ページずつのこして他を全て消して、
			// 前後のページにアイテムをセットする
			if (_isPlaySlideSE && _seLabelSwipe.Length > 0)
			{
				// The swipe sound plays only if a drag started since the last one and a sound
				// label is set.
				SoundManager.PlaySE(_seLabelSwipe, 0f, -1);
				_isPlaySlideSE = false;
			}

			if (_currentPageIdx < idx)
			{
				// 左スワイプ

				// 後ろ
				BeginRemoveItem();
				// Forward move. With 10 pages moving from 3 to 4, pages 0 to 2 are emptied, pages
				// 3 and 4 keep their views, and page 5 is refilled.
				int last = idx - 1;
				for (int i = 0; i < last; i++)
				{
					_pages[i].RemoveItems(_itemPool, gameObject);
				}
				// 前
				{
					// A page is emptied before refilling because SetItems skips a page that
					// already holds enough views.
					if (idx < _pageNum - 1)
					{
						_pages[idx + 1].RemoveItems(_itemPool, gameObject);
						_pages[idx + 1].SetItems(_itemPool, _itemDatas[idx + 1]);
					}
				}
				EndRemoveItem();
			}
			else
			{
				// 右スワイプ

				// 後ろ
				BeginRemoveItem();
				// Backward move. Moving from 4 to 3 empties pages 5 to 9 and refills page 2, so
				// pages 2 to 4 hold views.
				int last = idx + 2;
				for (int i = last; i < _pageNum; i++)
				{
					_pages[i].RemoveItems(_itemPool, gameObject);
				}
				// 前
				{
					if (idx > 0)
					{
						_pages[idx - 1].RemoveItems(_itemPool, gameObject);
						_pages[idx - 1].SetItems(_itemPool, _itemDatas[idx - 1]);
					}
				}
				EndRemoveItem();
			}
			// Updated only after the neighbour work, because GetCurrentPage and the page label
			// read it.
			_currentPageIdx = idx;


			SetVisibledItems();


			SetPageText();

			ResetArrowButton();
		}


		/// <summary>
		/// アイテム数からページ数を算出する
		/// </summary>
		/// <param name="itemNum">アイテム数</param>
		/// <param name="pageItemNum">1ページ当たりのアイテム数</param>
		/// <returns>ページ数</returns>
		protected int CalcurateItemNumToPageNum(int itemNum, int pageItemNum)
		{
			// Ceiling division: 30 at 15 gives 2, 31 gives 3, and 0 gives 0. A pageItemNum of zero
			// throws DivideByZeroException.
			int pageNum = 0;
			pageNum += itemNum / pageItemNum;
			pageNum += itemNum % pageItemNum == 0 ? 0 : 1;
			return pageNum;
		}


		// --------------------------------
		// 取得
		// --------------------------------
		/// <summary>
		/// 一覧のアイテム数を取得
		/// </summary>
		/// <returns>一覧のアイテム数</returns>
		public int GetItemNum()
		{
			return _itemNum;
		}

		/// <summary>
		/// 一覧のページ数の合計を取得
		/// </summary>
		/// <returns>一覧のページ数の合計</returns>
		public int GetPageNum()
		{
			return _pageNum;
		}

		/// <summary>
		/// 現在のページ番号を取得する
		/// </summary>
		/// <returns>ページ番号。先頭ページ番号:0</returns>
		public int GetCurrentPageIdx()
		{
			return _currentPageIdx;
		}

		/// <summary>
		/// 現在のページのUIを取得する
		/// </summary>
		/// <returns>UI</returns>
		public PartyFormPalettePageBase GetCurrentPage()
		{
			// While _currentPageIdx is -1 (before the first centering, or right after SetPage or
			// RemoveItems resets it) this index is out of range.
			return _pages[_currentPageIdx];
		}

		/// <summary>
		/// 指定したページのUIを取得する
		/// </summary>
		/// <param name="idx">ページ番号。先頭ページ番号:0</param>
		/// <returns>UI</returns>
		public PartyFormPalettePageBase GetPage(int idx)
		{
			if (idx < 0)
			{
				return null;
			}

			// Checks against _pageNum rather than the array length, so pages hidden by
			// ReCreatePages return null.
			if (idx < GetPageNum())
			{
				return _pages[idx];
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// 指定したページの情報一覧を取得
		/// </summary>
		/// <param name="pageIdx">ページ番号。先頭ページ番号:0</param>
		/// <returns>情報一覧</returns>
		public DropdownListSort.ItemData[] GetPageItemDatas(int pageIdx)
		{
			if (_itemDatas == null)
			{
				return null;
			}

			// Checks the array length, which can exceed _pageNum after items are removed.
			if (pageIdx >= _itemDatas.Length)
			{
				return null;
			}

			return _itemDatas[pageIdx].ToArray();
		}

		/// <summary>
		/// 情報に含まれるmanagementIDから、該当する一覧を抽出する
		/// </summary>
		/// <param name="managementID">管理ID</param>
		/// <returns>該当した情報</returns>
		public DropdownListSort.ItemData[] GetPageItemDatasByManagementID(uint managementID)
		{
			if (_itemDatas == null)
			{
				return null;
			}

			// Returns the whole slice of the first page holding the ID, not only the matching
			// entry.
			for (int i = 0; i < _itemDatas.Length; i++)
			{
				List<DropdownListSort.ItemData> itemDatas = _itemDatas[i];

				// 順列探索
				for (int j = 0; j < itemDatas.Count; j++)
				{
					if (itemDatas[j].managementID == managementID)
					{
						return itemDatas.ToArray();
					}
				}
			}

			return null;
		}

		/// <summary>
		/// ページ送りボタンの表示状態を調整する
		/// </summary>
		public void ResetArrowButton()
		{
			if (_currentList != this)
			{
				return;
			}

			// With 3 pages, page 0 hides the left arrow and page 2 hides the right one. With a
			// single page both are hidden, and with no pages both are off.
			if (_pageNum == 0)
			{
				_buttonL.SetActive(false);
				_buttonR.SetActive(false);
			}
			else
			{
				_buttonL.SetActive(true);
				_buttonR.SetActive(true);
				if (_currentPageIdx == 0)
				{
					_buttonL.SetActive(false);
				}
				if (_currentPageIdx == _pageNum - 1)
				{
					_buttonR.SetActive(false);
				}
			}
		}

		public void SetToggle(bool state)
		{
			_toggle.Set(state);
		}

		/// <summary>
		/// Uses the toggle that fired the event and reacts only to it being switched on. It makes
		/// this list current before updating the labels, arrows and tab-change callback, because
		/// those steps check _currentList.
		/// </summary>
		public void ToggleValueChange()
		{
			if (UIToggle.current == null)
			{
				return;
			}

			if (UIToggle.current.value)
			{
				if (_emptySprite != null)
				{
					// 空マークを出す。
					if (_itemNum == 0)
					{
						_emptySprite.SetActive(true);
					}
					else
					{
						_emptySprite.SetActive(false);
					}
				}

				// 現在表示中のリストを変更。
				_currentList = this;

				// ページラベル設定。
				SetPageText();

				// ボタン設定
				ResetArrowButton();

				// 開始
				if (_onTabChangeValue != null)
				{
					_onTabChangeValue.Invoke(_currentList);
				}
			}
		}

		/// <summary>
		/// Page requested by SetupDefaultPage while this list was not current, or
		/// emptyReserveDefaultPage when none is waiting.
		/// </summary>
		protected int _reserveSetupDefault = emptyReserveDefaultPage;

		/// <summary>
		/// Clears all pages, fills the requested page and the one before it, then centers on the
		/// requested page. The resulting center callback fills the next page.
		/// </summary>
		protected void SetupDefaultPage(int currentPage)
		{
			// このタブが選択されたタブでなければ予約に入れておく。
			// toggleReciever経由でアクティブタブ変更時にChangeReservePageが呼ばれる
			if (_currentList != this)
			{
				_reserveSetupDefault = currentPage;
				return;
			}

			if (_pageNum == 0)
			{
				return;
			}

			// An out-of-range request falls back to page 0 in both directions, rather than being
			// clamped to the last page.
			if (currentPage < 0)
			{
				currentPage = 0;
			}
			else if (currentPage >= _pageNum)
			{
				currentPage = 0;
			}

			// 元々ページにいるアイテムを戻す
			BeginRemoveItem();
			for (int i = 0; i < _pageNum; i++)
			{
				_pages[i].RemoveItems(_itemPool, gameObject);
			}
			EndRemoveItem();

			// For page 3 this fills pages 2 and 3; for page 0 it fills only page 0.
			int prev = currentPage - 1;
			int next = currentPage;

			if (prev < 0)
			{
				prev = 0;
			}

			if (next >= _pageNum)
			{
				next = _pageNum - 1;
			}

			for (int i = prev; i <= next; i++)
			{
				_pages[i].SetItems(_itemPool, _itemDatas[i]);
			}

			// SetPage resets _currentPageIdx to -1, so the center callback runs its forward branch
			// even when the page is the same as before.
			SetPage(currentPage);
		}

		// オーバーライドして使うと楽。
		protected virtual void CheckFlags()
		{
			for (int i = 0; i < _masterItemData.Count; i++)
			{
				var data = _masterItemData[i];
				// Entries are shared objects, so flags written here are also seen through the page
				// slices in _itemDatas.
				data.bNowSetting = _isNowSetting(data.managementID);
				data.bInParty = _isInParty(data.managementID);
			}
		}
		void CheckNowSetting()
		{
			for (int i = 0; i < _masterItemData.Count; i++)
			{
				var data = _masterItemData[i];
				data.bNowSetting = _isNowSetting(data.managementID);
			}
		}

		void CheckInParty()
		{
			for (int i = 0; i < _masterItemData.Count; i++)
			{
				var data = _masterItemData[i];
				data.bInParty = _isInParty(data.managementID);
			}
		}


		/// <summary>
		/// IDs of entries flagged as selected, in master-list order; the array is empty when none
		/// are selected.
		/// </summary>
		public uint[] GetSelectedItems()
		{
			var ret = new List<uint>();
			for (int i = 0; i < _masterItemData.Count; i++)
			{
				var data = _masterItemData[i];
				if (data.bSelected)
				{
					ret.Add(data.managementID);
				}
			}
			return ret.ToArray();
		}

		public DropdownListSort.ItemData[] GetSelectedItemDatas()
		{
			var ret = new List<DropdownListSort.ItemData>();
			for (int i = 0; i < _masterItemData.Count; i++)
			{
				var data = _masterItemData[i];
				if (data.bSelected)
				{
					ret.Add(data);
				}
			}
			return ret.ToArray();
		}

		/// <summary>
		/// Removes the onCenter handler that Initialize added.
		/// </summary>
		public virtual void PreDestroy()
		{
			// センタリング変更時にSEを鳴らす
			_centerOnChild.onCenter -= OnCenterCallback;
		}
	}
}
