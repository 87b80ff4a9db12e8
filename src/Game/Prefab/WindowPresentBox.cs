/*
 * Shows the player's present box as a scrolling list and claims presents from it one at a time or
 * all at once. SetParameter clones one list row per present in the server response. The button
 * handlers then fill _targetUnitList with groups of rows and start NetworkSequenceCoroutine, which
 * sends one receive request per group and waits until the matching Response...Callback copies that
 * group into the success or lost list; limit checks put a group into the failure list without
 * sending anything. Update, acting only while this window is in its Wait state, drives a _sequence
 * state machine: OpenWindow shows a result window for whichever result lists are filled, and Close
 * hands a CloseStatus to the manager. Initialize must run before SetParameter, which allocates the
 * lists that every later handler uses.
 */
namespace Game.Prefab
{
	/// <summary>
	/// _sequence starts as Max and is reset to Max by Initialize, so Update's switch and the back
	/// key do nothing until SetParameter sets Normal; _downloadTargetUnit holds only the group
	/// whose request is in flight.
	/// </summary>
	public class WindowPresentBox : Evlalin.Window
	{
		public enum ButtonKind
		{
			Close
		,	ReceiveSingle
		,	ReceiveAll
		,	Max
		}

		/// <summary>
		/// Selects which result window SequenceOpenWindow opens: Food for the food window, Single
		/// or All for the one-present or plural receive windows; Max is the unset value.
		/// </summary>
		private enum Mode
		{
			Single
		,	All
		,	Food
		,	Max
		}

		/// <summary>
		/// Update acts only on OpenWindow, WaitWindow and Close; the two network states are read by
		/// NetworkSequenceCoroutine, which spins while WaitNetworkReceive holds, and each response
		/// callback sets StartNetworkReceive to release it.
		/// </summary>
		private enum Sequence
		{
			Normal
		,	StartNetworkReceive
		,	WaitNetworkReceive
		,	OpenWindow
		,	WaitWindow
		,	Close
		,	Max
		}

		/// <summary>
		/// Each value is cast to int and passed to _windowManager.ShowWindow, so its position in
		/// this list is the window index requested; WindowCloseReactionFunction also checks it to
		/// tell the food window's close from the others.
		/// </summary>
		private enum WindowType
		{
			ReceiveSingle
		,	ReceiveSingleError
		,	ReceiveAll
		,	ReceiveAllError
		,	ReceiveFood
		,	Max
		}

		/// <summary>
		/// The chosen value is cast to int and given to _manager.CloseWindow when Update reaches
		/// Sequence.Close; OnClickButtonClose uses Cancel and SequenceOpenWindow uses ReloadList
		/// after presents were lost.
		/// </summary>
		public enum CloseStatus
		{
			Cancel                      // キャンセル
		,	ChangeEatChara              // 選択したキャラを食事させる
		,	Cooking                     // 料理する
		,	ReloadList                  // リストを再読み込み
		,	Max
		}

		#region private class (部屋):

		/// <summary>
		/// プレゼントボックスユニットの受信用クラス
		/// </summary>
		private class PresentBoxUnitGroup
		{
			/// <summary>
			/// Rows sharing one present ID; a group is what one network request covers, and each
			/// callback copies the whole group into a single result list.
			/// </summary>
			private System.Collections.Generic.List<PresentBoxUnit>
			_groupList;
			// 複数あるプレゼントボックス情報

			private int
			_count;
			// 個数

			public PresentBoxUnitGroup(
			)
			{
				_groupList = new System.Collections.Generic.List<PresentBoxUnit>();
				_count = 0;
			}

			/// <summary>
			/// 先頭の取得
			/// </summary>
			public PresentBoxUnit top
			{
				// Null for an empty group, which makes idType report Null and presentID report
				// InvalidID below; OnClickReceiveAll relies on this to drop an unused gem group.
				get{ return (_groupList.Count == 0 ? null : _groupList[0]); }
			}

			/// <summary>
			/// こちらの個数
			/// </summary>
			public int count
			{
				// Sum of each added row's network _count, not the number of rows: rows with counts
				// 100 and 50 give 150 while the list holds 2.
				get{ return _count; }
			}

			/// <summary>
			/// 種類取得
			/// </summary>
			public MinoType.IDType idType
			{
				get{ return (top == null ? MinoType.IDType.Null : top.idType); }
			}

			/// <summary>
			/// プレゼントID取得
			/// </summary>
			public uint presentID
			{
				get{ return (top == null ? Defines.InvalidID : top.networkData._presentID.value); }
			}

			/// <summary>
			/// クリア
			/// </summary>
			public void Clear(
			)
			{
				_groupList.Clear();
				_count = 0;
			}

			/// <summary>
			/// 追加
			/// </summary>
			public void Add(
				PresentBoxUnit	unit
			)
			{
				// An empty group reports InvalidID, so the first unit is always accepted and fixes
				// the group's present ID; later units with another ID are logged and dropped,
				// leaving both the list and _count unchanged.
				if(presentID != Defines.InvalidID &&
				   presentID != unit.networkData._presentID.value)
				{
					Evlalin.Debug.Log("PresentBoxUnitGroup : presentID missmatch !!");
					return;
				}

				//---------------

				_groupList.Add(unit);
				_count += unit.networkData._count.value;
			}

			/// <summary>
			/// リストに複製
			/// </summary>
			public void CopyTo(
				System.Collections.Generic.List<PresentBoxUnit>	list
			)
			{
				// Appends references in insertion order without clearing the target, so several
				// groups can accumulate in one success or lost list.
				foreach(PresentBoxUnit unit in _groupList)
				{
					list.Add(unit);
				}
			}

			/// <summary>
			/// 配列へ変換
			/// </summary>
			public PresentBoxUnit[] ToArray(
			)
			{
				return _groupList.ToArray();
			}

			/// <summary>
			/// プレゼントマスターIDを配列へ変換
			/// </summary>
			public uint[] ToArrayMPresentID(
			)
			{
				// Feeds the gem request, which claims every row of the group in one call.
				uint[] result = new uint[_groupList.Count];

				for(int index = 0; index < _groupList.Count; ++index)
				{
					result[index] = _groupList[index].networkData._MPresentID.value;
				}

				return result;
			}
		}

		#endregion

		#region serialize (ライブラリ参照):

		/// <summary>
		/// Used both for InitializePileUpManager and to show the result windows chosen by
		/// WindowType.
		/// </summary>
		[UnityEngine.SerializeField]
		private Evlalin.WindowManager
		_windowManager;
		// ウインドウマネージャ

		[UnityEngine.SerializeField]
		private UnityEngine.GameObject
		_masterPresentList;
		// リストのマスターオブジェクト

		[UnityEngine.SerializeField]
		private UnityEngine.GameObject
		_masterGoodsIcon;
		// 各アイコンのマスターオブジェクト

		[UnityEngine.SerializeField]
		private UnityEngine.GameObject
		_masterCookingWareIcon;

		[UnityEngine.SerializeField]
		private UnityEngine.GameObject
		_masterEquipmentIcon;

		[UnityEngine.SerializeField]
		private UnityEngine.GameObject
		_masterIngredientIcon;

		[UnityEngine.SerializeField]
		private UnityEngine.GameObject
		_masterCharaIcon;

		[UnityEngine.SerializeField]
		private UnityEngine.GameObject
		_spriteNone;
		// リストの中身が無い場合に表示するスプライト

		[UnityEngine.SerializeField]
		private UIGrid
		_grid;
		// オートグリッド

		[UnityEngine.SerializeField]
		private UIScrollView
		_scrollView;
		// スクロールビュー

		[UnityEngine.SerializeField]
		private UIScrollBar
		_scrollBar;
		// スクロールバー

		[UnityEngine.SerializeField]
		private UILabel
		_labelCounter;
		// カウンター表示テキスト

		[UnityEngine.SerializeField]
		private Evlalin.ProgramText
		_textDateTime;
		// 日時記入セット用テキストのマスターオブジェクト

		[UnityEngine.SerializeField]
		private Evlalin.ProgramText
		_textPresentBox;
		// テキストデータ

		[UnityEngine.SerializeField]
		private UIButton
		_receiveAll;
		// 全て受け取るボタン

		[UnityEngine.SerializeField]
		private UILabel
		_infoStockNum;
		// 現在のストック数

		[UnityEngine.SerializeField]
		private UILabel
		_infoGuide1;
		// お知らせ1

		[UnityEngine.SerializeField]
		private UILabel
		_infoGuide2;
		// お知らせ2

		#endregion

		#region private member:

		private GameNetworkCommand.ResponseUserPresentBoxList
		_networkPresentList;
		// 送られてきたプレゼントボックスリスト

		private Sequence
		_sequence = Sequence.Max;
		// シーケンス

		private Mode
		_mode = Mode.Max;
		// モード

		private WindowType
		_windowType = WindowType.Max;
		// ウインドウの種類

		private WindowPresentBox.CloseStatus
		_windowCloseStatus;
		// ウインドウを閉じるステータス

		private bool
		_isStartedCoroutine;
		// コルーチンを開始しているかどうか

		private bool
		_isCheckOpenEnd;
		// Windowが開いている というセッティングをするかどうか

		private bool
		_isPlayOpenFoodWindowSE = true;
		/// <summary>
		/// Maps each row component to the cloned GameObject it sits on; this class only deactivates
		/// rows and never removes keys, so every pass over the keys skips inactive rows to see just
		/// the presents still listed.
		/// </summary>
		private System.Collections.Generic.Dictionary<PresentBoxUnit, UnityEngine.GameObject>
		_masterUnit;
		// 一覧用リストボックスのマスター

		private System.Collections.Generic.List<PresentBoxUnitGroup>
		_targetUnitList;
		// ダウンロード対象のプレゼントボックス情報(複数)

		private PresentBoxUnitGroup
		_downloadTargetUnit;
		// ダウンロード対象の制限切り対応した単体GoodsIDのグループ情報(単体)

		private System.Collections.Generic.List<PresentBoxUnit>
		_successUnitList;
		// ダウンロード成功した単体のプレゼントボックス情報(複数)

		private System.Collections.Generic.List<PresentBoxUnit>
		_failerUnitList;
		// ダウンロード失敗した単体のプレゼントボックス情報(複数)

		private System.Collections.Generic.List<PresentBoxUnit>
		_lostUnitList;
		// ダウンロード出来なかった単体のプレゼントボックス情報(複数)
		#endregion

		#region virtual function:

		private void
		SetDummyNetworkData(
			PresentBoxUnit	unit
		)
		{
		}

		protected override void
		Awake(
		)
		{
			// Every serialized reference except _textDateTime is asserted before base.Awake, so a
			// missing inspector link is reported when the window loads.
			Evlalin.Debug.Assert(_windowManager != null);
			Evlalin.Debug.Assert(_masterPresentList != null);
			Evlalin.Debug.Assert(_masterGoodsIcon != null);					//--- GoodsIcon
			Evlalin.Debug.Assert(_masterCookingWareIcon != null);				//--- CookingWareIcon
			Evlalin.Debug.Assert(_masterEquipmentIcon != null);				//--- EquipmentIcon
			Evlalin.Debug.Assert(_masterIngredientIcon != null);				//--- IngredientIcon
			Evlalin.Debug.Assert(_masterCharaIcon != null);					//--- CharaIcon
			Evlalin.Debug.Assert(_spriteNone != null);
			//-----------------
			Evlalin.Debug.Assert(_grid != null);
			Evlalin.Debug.Assert(_scrollView != null);
			Evlalin.Debug.Assert(_scrollBar != null);
			Evlalin.Debug.Assert(_labelCounter != null);
			Evlalin.Debug.Assert(_receiveAll != null);
			Evlalin.Debug.Assert(_textPresentBox != null);
			Evlalin.Debug.Assert(_infoStockNum != null);
			Evlalin.Debug.Assert(_infoGuide1 != null);
			Evlalin.Debug.Assert(_infoGuide2 != null);

			//---------------

			base.Awake();
		}

		protected override void
		Start(
		)
		{
			base.Start();
		}

		protected override void
		Update(
		)
		{
			base.Update();

			//---------------

			//--- Windowが開いているか調べる
			if(_state == Evlalin.Window.WindowState.Wait)
			{
				// Set by SetParameter only when no present was claimed automatically; on the first
				// waiting update the saved force-open flag is marked finished, then this flag is
				// dropped so the write happens once.
				if(_isCheckOpenEnd)
				{
					//--- 「プレゼントボックスを強制で開かせる」フラグを解除
					PlayData.MenuData.PresentBoxInfo presentBoxInfo = PlayData.MenuData.GetPresentBoxInfo();
					presentBoxInfo.SetEndForceOpenPresentBoxWindow(true);
					PlayData.MenuData.SetPresentBoxInfo(presentBoxInfo);

					//-----------

					_isCheckOpenEnd = false;
				}

				//-----------

				switch(_sequence)
				{
				// The network states need no per-frame work here because NetworkSequenceCoroutine
				// polls _sequence itself.
				case Sequence.Normal:			break;			//--- 通常
				case Sequence.StartNetworkReceive:	break;			//--- ネットワーク受信開始
				case Sequence.WaitNetworkReceive:	break;			//--- ネットワーク受信終了待ち

				case Sequence.OpenWindow:		SequenceOpenWindow();	break;	//--- ウインドウを開く
				// WaitWindow lasts one update and returns to Normal; the next result window is
				// triggered instead by WindowCloseReactionFunction setting OpenWindow.
				case Sequence.WaitWindow:	_sequence = Sequence.Normal;	break;	//--- ウインドウが閉じるのを待つ

				// Close is handed to the manager once and _sequence returns to Normal, so the
				// close is not repeated on the next frame.
				case Sequence.Close:
					//---------------
					_manager.CloseWindow((int)_windowCloseStatus);
					_sequence = Sequence.Normal;
					break;
				}
			}
		}

		/// <summary>
		/// The back key is accepted only in Normal, so it cannot close the window while a request,
		/// a result window or a close is pending.
		/// </summary>
		protected override bool
		IsEnableAndroidBackKeyExtention(
		)
		{
			//--- 通常のシーケンス時
			if(_sequence == Sequence.Normal)
			{
				return true;
			}

			//---------------

			return false;
		}

		protected override void
		OnAndroidBackKey(
		)
		{
			// The back key behaves exactly like the close button.
			OnClickButtonClose();
		}

		#endregion

		#region public function:

		/// <summary>
		/// 初期化
		/// </summary>
		public void
		Initialize(
			bool	isPlayWindowOpenSE
		)
		{
			// Everything below resets list state to null and _sequence to Max; SetParameter must
			// follow to allocate the lists before any click handler or the coroutine runs.
			InitializePileUpManager(_windowManager);

			//-----------
		
			_masterPresentList.SetActive(false);
			_spriteNone.SetActive(false);

			_networkPresentList = null;
			_sequence = Sequence.Max;
			_masterUnit = null;
			_targetUnitList = null;
			_successUnitList = null; 
			_failerUnitList = null;
			_lostUnitList = null;

			_infoStockNum.text = string.Empty;
			// The two guide labels take the present count limit and the stock day limit as format
			// arguments of text entries 1 and 2.
			_infoGuide1.text = _textPresentBox.GetText(1, false, new System.Object[]{ Defines.PresentNumMax });
			_infoGuide2.text = _textPresentBox.GetText(2, false, new System.Object[]{ Defines.PresentStockDaysMax });

			if(isPlayWindowOpenSE)
			{
				Evlalin.SoundManager.PlaySE("SE_UICOMMON_WINDOW_OPEN");
			}
			// Remembered so the first food window follows the same choice; SequenceOpenWindow sets
			// it back to true afterwards.
			_isPlayOpenFoodWindowSE = isPlayWindowOpenSE;
		}

		/// <summary>
		/// プレゼントを設定
		/// </summary>
		public void
		SetParameter(
			GameNetworkCommand.ResponseUserPresentBoxList	presentList,
			uint											currentMPresentID		// 現在選択状態になっている味覚人形ID
		)
		{
			// Becomes true only when some present is goods, equipment, ingredient, cookware or
			// chara, so a box holding only food leaves the receive-all button disabled.
			bool				isAllEnable = false;
			PresentBoxUnit		lostTargetUnit = null;
			int					unitCount = 0;			//--- _unitCount が使えなかったため

			_sequence = Sequence.Normal;
			_networkPresentList = presentList;

			_masterUnit = new System.Collections.Generic.Dictionary<PresentBoxUnit, UnityEngine.GameObject>();
			_targetUnitList = new System.Collections.Generic.List<PresentBoxUnitGroup>();
			_successUnitList = new System.Collections.Generic.List<PresentBoxUnit>();
			_failerUnitList = new System.Collections.Generic.List<PresentBoxUnit>();
			_lostUnitList = new System.Collections.Generic.List<PresentBoxUnit>();

			// An empty response only shows the none sprite; the stock counter below still shows 0.
			if(_networkPresentList._presentDatas.Length == 0)
			{
				_spriteNone.SetActive(true);
			}
			else
			{
				System.Collections.Generic.List<GameNetworkCommand.ResponseUserPresentBoxListPresentData> presentBoxList = new System.Collections.Generic.List<GameNetworkCommand.ResponseUserPresentBoxListPresentData>(_networkPresentList._presentDatas);

				//--- 通常は新しい日時順で表示、「プレゼントボックス画面に強制で遷移させる」場合は古い日時順で表示させる
				PlayData.MenuData.PresentBoxInfo presentBoxInfo = PlayData.MenuData.GetPresentBoxInfo();
				if(presentBoxInfo.IsForceOpenPresentBoxWindow())
				{
					//--- 昇順 //古い日時順
				}
				else
				{
					//--- 降順 //新しい日時順
					presentBoxList.Reverse();
				}

				for(int index = 0; index < presentBoxList.Count; ++index)
				{
					GameNetworkCommand.ResponseUserPresentBoxListPresentData		presentData = presentBoxList[index];

					// Each row is a clone of the master list object, which Initialize deactivated;
					// it is activated after setup and parented under the grid with
					// worldPositionStays false so it takes the grid's local layout.
					UnityEngine.GameObject											cloneObject = UnityEngine.Object.Instantiate(_masterPresentList) as UnityEngine.GameObject;

					PresentBoxUnit													unit = cloneObject.GetComponent<PresentBoxUnit>();

					MinoType.IDType	idType = Table.ConvertID.GetIDType(presentData._presentID.value);
					UnityEngine.GameObject		masterIcon = null;

					// A listed present whose master present ID equals the saved current one is
					// claimed automatically at the end; with several matches the last one in
					// display order wins.
					if(currentMPresentID == presentData._MPresentID.value)
					{
						lostTargetUnit = unit;
					}

					// Types with no case here, such as food, get a null icon.
					switch(idType)
					{
					case MinoType.IDType.GoodsID:			{ masterIcon = _masterGoodsIcon;		isAllEnable = true; }	break;
					case MinoType.IDType.EquipmentID:		{ masterIcon = _masterEquipmentIcon;	isAllEnable = true; }	break;
					case MinoType.IDType.IngredientID:	{ masterIcon = _masterIngredientIcon;	isAllEnable = true; }	break;
					case MinoType.IDType.CookwareID:		{ masterIcon = _masterCookingWareIcon;	isAllEnable = true; }	break;
					case MinoType.IDType.CharaID:		{ masterIcon = _masterCharaIcon;		isAllEnable = true; }	break;
					}

					unit.Initialize(idType, presentData, masterIcon, _textDateTime);

					cloneObject.SetActive(true);
					cloneObject.transform.SetParent(_grid.gameObject.transform, false);

					_masterUnit.Add(unit, cloneObject);

					unitCount++;
				}

				//-----------

				_grid.Reposition();
				// Together with the Reposition before it, lays out the new rows and resets the
				// scroll position.
				_scrollView.ResetPosition();
			}

			//-----------

			//--- 全て受け取るボタンの有効/無効を切り替え
			_receiveAll.isEnabled = isAllEnable;

			//--- 現在のストック数
			_infoStockNum.text = _textPresentBox.GetText(0, false, new System.Object[]{ unitCount, Defines.PresentNumMax });

			//-----------

			if(lostTargetUnit != null)
			{
				// The automatic claim skips setting _isCheckOpenEnd, so Update does not clear the
				// force-open flag on this path.
				OnClickReceiveSingle(lostTargetUnit);
			}
			else
			{
				_isCheckOpenEnd = true;
			}
		}

		/// <summary>
		/// プレゼント日時順でソートする際に用いる
		/// </summary>
		public static int
		CompareByDateTimeAtoZ(
			GameNetworkCommand.ResponseUserPresentBoxListPresentData	a,
			GameNetworkCommand.ResponseUserPresentBoxListPresentData	b
		)
		{
			// Ascending by _presentTime, oldest first.
			return a._presentTime.CompareTo(b._presentTime);
		}
		public static int
		CompareByDateTimeZtoA(
			GameNetworkCommand.ResponseUserPresentBoxListPresentData	a,
			GameNetworkCommand.ResponseUserPresentBoxListPresentData	b
		)
		{
			// Swapped operands give descending order, newest first.
			return b._presentTime.CompareTo(a._presentTime);
		}


		/// <summary>
		/// OnClick: 選択したキャラを食事させる
		/// </summary>
		public void
		OnClickChangeEatChara(
		)
		{
			// Passing true makes CreatePlayData store the first target group's master present ID,
			// so a target group must already exist.
			PlayData.MenuData.PresentBoxInfo	playData = CreatePlayData(true);

			//--- 料理ウインドウを閉じて、食事変更をするのを前提に終える
			PlayData.MenuData.SetPresentBoxInfo(playData);
		}


		/// <summary>
		/// OnClick: 料理を食事に出す
		/// </summary>
		public void
		OnClickEatFood(
			bool		bSuccess		// 成功であるかどうか

		)
		{
			if(bSuccess)
			{
				// Hides every row of the food group chosen in OnClickReceiveSingle, with the
				// scroll view disabled while the rows change.
				_scrollView.enabled = false;
				PresentBoxUnit[]	units = _targetUnitList[0].ToArray();
				foreach(PresentBoxUnit unit in units)
				{
					_masterUnit[unit].SetActive(false);
				}
				_scrollView.enabled = true;

				//--- 料理ウインドウを閉じて、食事変更をするのを前提に終える
				//--- 「プレゼントボックスから食事に出す」の場合は受け取りではないため
				PlayData.MenuData.PresentBoxInfo	playData = CreatePlayData(true);
				PlayData.MenuData.SetPresentBoxInfo(playData);
			}
			else
			{
				//--- 処理なし
			}
		}

		/// <summary>
		/// ウインドウのボタンを押した時の呼び元関数
		/// </summary>
		public void
		WindowReactionFunction(
			int	buttonIndex
		)
		{
			// Only logs the button index.
			Evlalin.Debug.Log("call WindowReactionFunction : buttonIndex" + buttonIndex);
		}

		/// <summary>
		/// ウインドウの閉じるボタンを押した時の呼び元関数
		/// </summary>
		public void
		WindowCloseReactionFunction(
			int	buttonIndex
		)
		{
			Evlalin.Debug.Log("call WindowCloseReactionFunction : buttonIndex" + buttonIndex);

			// On the food window's LostFood button the group's rows move to _lostUnitList and are
			// hidden; switching to Single with OpenWindow then reaches SequenceOpenWindow's lost
			// branch, which closes this window with ReloadList. Any other food button returns to
			// Normal.
			if(_windowType == WindowType.ReceiveFood)
			{
				WindowReceiveFood.ButtonType buttonType = (WindowReceiveFood.ButtonType)buttonIndex;
				if(buttonType == WindowReceiveFood.ButtonType.LostFood)
				{
					_scrollView.enabled = false;
					PresentBoxUnit[]	units = _targetUnitList[0].ToArray();
					foreach(PresentBoxUnit unit in units)
					{
						_lostUnitList.Add(unit);
						_masterUnit[unit].SetActive(false);
					}
					_scrollView.enabled = true;

					UpdateListGrid();
					_sequence = Sequence.OpenWindow;
					_mode = Mode.Single;
				}
				else
				{
					_sequence = Sequence.Normal;
				}
				// Cleared in both food branches; in the LostFood case this runs after the rows
				// were copied out.
				_targetUnitList.Clear();
			}
			else
			{
				// For every other result window, OpenWindow lets SequenceOpenWindow show the next
				// pending result: a receive-all with two successes and one failure shows the
				// plural success window, then on its close the error window, then returns to
				// Normal.
				_sequence = Sequence.OpenWindow;
			}
		}

		/// <summary>
		/// 閉じるボタンを押した時の呼び元(右・上)
		/// </summary>
		public void
		OnClickButtonClose(
		)
		{
			// The close happens in the next Update that sees Close; disabling every UIButton and
			// ReleaseButton below stops further clicks from changing _sequence before then.
			_windowCloseStatus = CloseStatus.Cancel;
			_sequence = Sequence.Close;

			//--- 全てのGUIを無効に
			UIButton[]	buttons = base.gameObject.GetComponentsInChildren<UIButton>();
			foreach(UIButton button in buttons) { button.enabled = false; }
			Evlalin.ReleaseButton[]	releaseButtons = base.gameObject.GetComponentsInChildren<Evlalin.ReleaseButton>();
			foreach(Evlalin.ReleaseButton releaseButton in releaseButtons) { releaseButton.enabled = false; }
		}

		/// <summary>
		/// 1個受け取るボタン(食事・プレゼント)を押した時の呼び元
		/// </summary>
		public void
		OnClickReceiveSingle(
			PresentBoxUnit	unit		// 対象のユニット
		)
		{
			// A fresh one-row group replaces any previous targets.
			PresentBoxUnitGroup unitGroup = new PresentBoxUnitGroup();
			unitGroup.Add(unit);

			_targetUnitList.Clear();
			_targetUnitList.Add(unitGroup);

			// Food needs no request and opens the food window on the next update; every other type
			// goes through the network coroutine in Single mode.
			if(unit.idType == MinoType.IDType.FoodID)
			{
				_mode = Mode.Food;
				_sequence = Sequence.OpenWindow;
				SetDummyNetworkData(unit);
			}
			else
			{
				_mode = Mode.Single;
				_sequence = Sequence.StartNetworkReceive;
				StartCoroutine(NetworkSequenceCoroutine());
			}
		}

		/// <summary>
		/// 全て受け取るボタン(プレゼント)を押した時の呼び元
		/// </summary>
		public void
		OnClickReceiveAll(
		)
		{
			// Shared group that collects gem goods rows so they go out in one request; every other
			// present gets its own one-row group.
			PresentBoxUnitGroup unitGroup = new PresentBoxUnitGroup();

			_targetUnitList.Clear();
			_targetUnitList.Add(unitGroup);

			foreach(PresentBoxUnit unit in _masterUnit.Keys)
			{
				//--- 表示していない場合は処理しない // FoodIDも処理しない
				if(!unit.gameObject.activeSelf) { continue; }
				if(unit.idType == MinoType.IDType.FoodID) { continue; }

				//--- GoodsIDの場合は「限られた最大値」を設定して超えるかどうか調べる
				if(unit.idType == MinoType.IDType.GoodsID)
				{
					// A gem row joins the shared group only while owned gems plus the group's
					// running count plus this row stay within the possession limit; with a limit
					// of 100, none owned and rows of 60 and 50, the first joins and the second
					// (110) gets its own group, which the coroutine checks again.
					if(unit.networkData._presentID.value == PlayData.MenuData.userPropertyInfo.goodsGemID.value &&
					   !IsGoodsLimitOver(unit.networkData._presentID.value,
									 	 unitGroup.count + unit.networkData._count.value))
					{
						unitGroup.Add(unit);
					}
					else
					{
						PresentBoxUnitGroup otherUnitGroup = new PresentBoxUnitGroup();
						otherUnitGroup.Add(unit);

						_targetUnitList.Add(otherUnitGroup);
					}
				}
				else
				{
					PresentBoxUnitGroup otherUnitGroup = new PresentBoxUnitGroup();
					otherUnitGroup.Add(unit);

					_targetUnitList.Add(otherUnitGroup);
				}
			}

			//--- もし、何も値段を含ませなかった場合は外す
			if(unitGroup.top == null)
			{
				// Drops the shared group when no gem row joined, so the coroutine never sends an
				// empty gem request.
				_targetUnitList.Remove(unitGroup);
			}

			_mode = Mode.All;
			_sequence = Sequence.StartNetworkReceive;
			StartCoroutine(NetworkSequenceCoroutine());
		}

		/// <summary>
		/// ウインドウを開くシーケンスの時に呼ばれます
		/// </summary>
		private void
		SequenceOpenWindow(
		)
		{
			// Checked in priority order: food, then successes, then failures, then lost rows; each
			// branch empties the list it showed, so repeated calls walk through pending results
			// one window at a time.
			if(_mode == Mode.Food)
			{
				_windowType = WindowType.ReceiveFood;

				WindowReceiveFood	window = _windowManager.ShowWindow( (int)_windowType ) as WindowReceiveFood;
				window.Initialize(_isPlayOpenFoodWindowSE, this);
				// The food window gets this instance and the first row of the single target group.
				window.SetParameter(_targetUnitList[0].top);

				// Only the first food window follows the Initialize sound choice; later ones
				// always play it.
				_isPlayOpenFoodWindowSE = true;
				_sequence = Sequence.WaitWindow;
			}
			else
			if(_successUnitList.Count > 0)
			{
				if(_mode == Mode.Single)
				{
					// In Single mode the coroutine handled one group of one row, so the first
					// success is the claimed present.
					PresentBoxUnit	unit = _successUnitList[0];

					//--- 単体受け取り 成功
					_windowType = WindowType.ReceiveSingle;

					WindowReceive	window = _windowManager.ShowWindow((int)_windowType) as WindowReceive;
					window.SetParameter(unit.networkData, unit.IsNew(), unit.masterIcon);
				}
				else
				{
					//--- 複数受け取り 成功
					_windowType = WindowType.ReceiveAll;

					WindowReceivePlurality	window = _windowManager.ShowWindow((int)_windowType) as WindowReceivePlurality;
					window.Initialize();
					window.SetParameter( _successUnitList.ToArray(), true );
				}

				//--- 新規表示全て消す
				for(int h = 0; h < _successUnitList.Count; h++)
				{
					// Clears the new mark on every row, hidden or not, that shares a present ID
					// with a received one; receiving one gold row clears the mark on all other
					// gold rows too.
					PresentBoxUnit targetUnit = _successUnitList[h];

					foreach(PresentBoxUnit unit in _masterUnit.Keys)
					{
						if(unit.networkData._presentID.value == targetUnit.networkData._presentID.value)
						{
							unit.SetNew(false);
						}
					}
				}

				_successUnitList.Clear();
				_sequence = Sequence.WaitWindow;
			}
			else
			if(_failerUnitList.Count > 0)
			{
				if(_mode == Mode.Single)
				{
					//--- 単体受け取り 失敗
					_windowType = WindowType.ReceiveSingleError;
					_windowManager.ShowWindow( (int)_windowType );
				}
				else
				{
					//--- 複数受け取り 失敗
					_windowType = WindowType.ReceiveAllError;

					WindowReceivePlurality	window = _windowManager.ShowWindow((int)_windowType) as WindowReceivePlurality;
					window.Initialize();
					window.SetParameter( _failerUnitList.ToArray(), false );
				}

				_failerUnitList.Clear();
				_sequence = Sequence.WaitWindow;
			}
			else
			if(_lostUnitList.Count > 0)
			{
				// Lost rows get no window of their own: the list is dropped and the whole window
				// closes with ReloadList.
				_lostUnitList.Clear();

				_windowCloseStatus = CloseStatus.ReloadList;
				_sequence = Sequence.Close;
			}
			else
			{
				//--- プレゼント全て受け取った
				_sequence = Sequence.Normal;
			}
		}

		/// <summary>
		/// リストの再構成
		/// </summary>
		private void
		UpdateListGrid(
		)
		{
			//--- カウンター再設定 (セットした数と一緒なら、リストを更新)
			int	stockNum = _grid.GetChildList().Count;

			//--- 現在のストック数 (プレゼントが無い場合はスプライトを表示にしておく)
			_infoStockNum.text = _textPresentBox.GetText(0, false, new System.Object[]{ stockNum, Defines.PresentNumMax });
			// With no rows left the none sprite is shown and receive-all is disabled; otherwise
			// the button is enabled only if a visible non-food row remains.
			if(stockNum == 0)
			{
				_spriteNone.SetActive(true);

				//--- 全て受け取るボタンの有効/無効を切り替え
				_receiveAll.isEnabled = false;
			}
			else
			{
				//--- 全て受け取るボタンの有効/無効を切り替え
				bool isAllEnable = false;
				foreach(PresentBoxUnit unit in _masterUnit.Keys)
				{
					//--- 表示していない場合は処理しない
					if(!unit.gameObject.activeSelf) { continue; }

					if(unit.idType == MinoType.IDType.FoodID) { continue; }
					if(unit.idType == MinoType.IDType.IngredientID)
					{
						// Visible ingredient rows have their nested UIPanels marked dirty before
						// the grid is repositioned.
						UIPanel[]	children = unit.gameObject.GetComponentsInChildren<UIPanel>();
						foreach(UIPanel child in children) { child.SetDirty(); }
					}
					isAllEnable = true;
				}
				_receiveAll.isEnabled = isAllEnable;
			}

			//--- 再配置
			_grid.Reposition();
			_scrollView.ResetPosition();
		}

		/// <summary>
		/// 「選択したキャラを食事させる」時に画面遷移前に保存情報格納用のデータを構成して返してくれます
		/// </summary>
		private PlayData.MenuData.PresentBoxInfo
		CreatePlayData(
			bool	isChangeEatChara		// 選択したキャラを食事させる 実行するかどうか
		)
		{
			//--- プレゼントボックス情報
			PlayData.MenuData.PresentBoxInfo	playData;
			// Builds a fresh info whose force-open flag is set to false, holding the still-listed
			// presents and a current master present ID.
			playData = new PlayData.MenuData.PresentBoxInfo();

			//--- プレゼントのリスト構成
			GameNetworkCommand.ResponseUserPresentBoxList	list = new GameNetworkCommand.ResponseUserPresentBoxList();
			System.Collections.Generic.List<GameNetworkCommand.ResponseUserPresentBoxListPresentData>	presentDataList = new System.Collections.Generic.List<GameNetworkCommand.ResponseUserPresentBoxListPresentData>();
			foreach(PresentBoxUnit unit in _masterUnit.Keys)
			{
				//--- 生成していない場合は処理しない
				if(!unit.gameObject.activeSelf) { continue; }

				//-------

				presentDataList.Add(unit.networkData);
			}
			// Only visible rows go into the saved list, so presents already received or eaten are
			// left out.
			list._presentDatas = presentDataList.ToArray();

			//-----------

			//--- 「強制的に開かせる」の機能を落とす
			playData.SetEndForceOpenPresentBoxWindow(false);

			//--- プレゼントボックスのリストを格納
			playData.SetPresentBoxData(list);

			//--- 選択中のキャラを食事させる(食事画面に遷移する)場合は、 マスターのプレゼントID格納処理
			if(isChangeEatChara)
			{
				// The assert flags an empty target list in debug builds, and the else branch
				// stores InvalidID in that case instead of reading a missing group.
				Evlalin.Debug.Assert(_targetUnitList.Count > 0);
				if(_targetUnitList.Count > 0)
				{
					playData.SetCurrentMPresentID(_targetUnitList[0].top.networkData._MPresentID.value);
				}
				else
				{
					playData.SetCurrentMPresentID(Defines.InvalidID);
				}
			}
			else
			{
				playData.SetCurrentMPresentID(Defines.InvalidID);
			}

			//-----------

			return playData;
		}

		/// <summary>
		/// ゲーム内のGoods所持数で可能な値専用 // (指定した個数 + 所持すでにしている個数) が獲得可能な個数を超えるかどうか
		/// 上限の判断は、値の渡し方によっては数値が-になったりして混乱するため
		/// ID指定で最大値を得る
		/// 「限られた最大値」を設定してるため、ここでは別途設定を行う必要があります
		/// </summary>
		public bool
		IsGoodsLimitOver(
			uint	id,			// GoodsID
			int		count		// 保有する数
		)
		{
			// Both values are looked up by goods ID: the table limit and the amount the player
			// owns now.
			int		possessionNumMax = Table.GoodsTable.GetPossessionNumMax(id);
			int		possessionNum = PlayData.MenuData.userPropertyInfo.GetGoodsNum(id);

			// The first test short-circuits, so max minus count is only computed when it cannot go
			// below zero; with limit 99 and 90 owned, count 10 gives 90 > 89 and is over, while
			// count 9 gives 90 > 90 and is not.
			return (count > possessionNumMax ||						// まずは指定数が明らかにオーバーしているかどうか
					possessionNum > possessionNumMax - count);		// そうでなければ、足して最大値を超えるかどうか
		}


		/// <summary>
		/// Every callback follows one rule: null copies the whole group into the lost list,
		/// otherwise into the success list with the owned data updated; then _downloadTargetUnit is
		/// cleared and StartNetworkReceive releases the coroutine's wait loop, and a lost result
		/// ends that loop.
		/// </summary>
		public void
		ResponseReceivePresentGemCallback(
			GameNetworkCommand.ResponseUserPresentBoxGem	present		// 受け取った時のプレゼント (エラーの場合はnull)
		)
		{
			if(present == null)
			{
				_downloadTargetUnit.CopyTo(_lostUnitList);
			}
			else
			{
				_downloadTargetUnit.CopyTo(_successUnitList);
				// Adds the returned gem value, with 0 as the second argument.
				PlayData.MenuData.userPropertyInfo.AddGem(present._gem.value, 0);
			}

			//-----------

			_downloadTargetUnit = null;
			_sequence = Sequence.StartNetworkReceive;
		}

		public void
		ResponseReceivePresentGoldCallback(
			GameNetworkCommand.ResponseUserPresentBoxGold	present		// 受け取った時のプレゼント (エラーの場合はnull)
		)
		{
			if(present == null)
			{
				_downloadTargetUnit.CopyTo(_lostUnitList);
			}
			else
			{
				_downloadTargetUnit.CopyTo(_successUnitList);
				// Gold is set to the returned value rather than added.
				PlayData.MenuData.userPropertyInfo.SetGold(present._gold.value);
			}

			//-----------

			_downloadTargetUnit = null;
			_sequence = Sequence.StartNetworkReceive;
		}

		public void
		ResponseReceivePresentGoodsCallback(
			GameNetworkCommand.ResponseUserPresentBoxGoods	present		// 受け取った時のプレゼント (エラーの場合はnull)
		)
		{
			if(present == null)
			{
				_downloadTargetUnit.CopyTo(_lostUnitList);
			}
			else
			{
				// The owned count is read before the update and the received count is added on
				// top: 5 owned plus 3 received stores 8.
				int		numOwned = PlayData.MenuData.userPropertyInfo.GetGoodsNum(present._goodsID.value);

				_downloadTargetUnit.CopyTo(_successUnitList);
				PlayData.MenuData.userPropertyInfo.SetGoodsNum(present._goodsID.value, numOwned + present._count.value);
			}

			//-----------

			_downloadTargetUnit = null;
			_sequence = Sequence.StartNetworkReceive;
		}

		public void
		ResponseReceivePresentCharaCallback(
			GameNetworkCommand.ResponseUserPresentBoxChara	present		// 受け取った時のプレゼント (エラーの場合はnull)
		)
		{
			if(present == null)
			{
				_downloadTargetUnit.CopyTo(_lostUnitList);
			}
			else
			{
				_downloadTargetUnit.CopyTo(_successUnitList);

				//--- 所持しているキャラの情報を更新
				Backup.BackupData.MyCharaInfo.MyChara	myChara = new Backup.BackupData.MyCharaInfo.MyChara();
				// The chara is built from the response, stored under its master chara ID, then
				// chara info and record info are both saved.
				myChara.Initialize(present);

				Backup.BackupData.myCharaInfo.AddMyChara( present._MCharaID.value, myChara );
				Backup.BackupData.myCharaInfo.Save();
				Backup.BackupData.recordInfo.Save();
			}

			//-----------

			_downloadTargetUnit = null;
			_sequence = Sequence.StartNetworkReceive;
		}

		public void
		ResponseReceivePresentEquipmentCallback(
			GameNetworkCommand.ResponseUserPresentBoxEquipment	present		// 受け取った時のプレゼント (エラーの場合はnull)
		)
		{
			if(present == null)
			{
				_downloadTargetUnit.CopyTo(_lostUnitList);
			}
			else
			{
				_downloadTargetUnit.CopyTo(_successUnitList);
				//--- 所持している装備の情報を更新
				Backup.BackupData.MyEquipmentInfo.MyEquipment	myEquipment = new Backup.BackupData.MyEquipmentInfo.MyEquipment();
				myEquipment.Initialize(present);

				Backup.BackupData.myEquipmentInfo.AddMyEquipment( present._MEquipmentID.value, myEquipment );
				Backup.BackupData.myEquipmentInfo.Save();
				Backup.BackupData.recordInfo.Save();
			}

			//-----------

			_downloadTargetUnit = null;
			_sequence = Sequence.StartNetworkReceive;
		}

		public void
		ResponseReceivePresentIngredientCallback(
			GameNetworkCommand.ResponseUserPresentBoxIngredient	present		// 受け取った時のプレゼント (エラーの場合はnull)
		)
		{
			if(present == null)
			{
				_downloadTargetUnit.CopyTo(_lostUnitList);
			}
			else
			{
				_downloadTargetUnit.CopyTo(_successUnitList);
				//--- 所持している食材の情報を更新
				uint	ingredientID = present._ingredientID.value;
				int		normalCount = present._normalCount.value;
				int		hqCount = present._specialCount.value;

				// Normal and HQ counts are both set to the values in the response, not added to
				// the current ones.
				Backup.BackupData.myIngredientInfo.SetMyIngredientNumNormal( ingredientID, normalCount );
				Backup.BackupData.myIngredientInfo.SetMyIngredientNumHQ( ingredientID, hqCount );
				Backup.BackupData.myIngredientInfo.Save();
				Backup.BackupData.recordInfo.Save();
			}
			//-----------

			_downloadTargetUnit = null;
			_sequence = Sequence.StartNetworkReceive;
		}

		public void
		ResponseReceivePresentCookwareCallback(
			GameNetworkCommand.ResponseUserPresentBoxCookware	present		// 受け取った時のプレゼント (エラーの場合はnull)
		)
		{
			if(present == null)
			{
				_downloadTargetUnit.CopyTo(_lostUnitList);
			}
			else
			{
				_downloadTargetUnit.CopyTo(_successUnitList);
				//--- 所持している調理器具の情報を更新
				uint	cookwareID = present._cookwareID.value;
				int		equipNum = present._count.value;

				// The cookware count is set to the response _count, then cookware and record info
				// are saved.
				Backup.BackupData.myCookwareInfo.SetMyCookwareNum( cookwareID, equipNum );
				Backup.BackupData.myCookwareInfo.Save();
				Backup.BackupData.recordInfo.Save();
			}

			//-----------

			_downloadTargetUnit = null;
			_sequence = Sequence.StartNetworkReceive;
		}

		/// <summary>
		/// ネットワークのコルーチン
		/// </summary>
		protected System.Collections.IEnumerator
		NetworkSequenceCoroutine(
		)
		{
			// A start while another run is active ends at once, so two runs never interleave on
			// the shared result lists.
			if(_isStartedCoroutine)
			{
				yield break;
			}

			//--- 開始
			_isStartedCoroutine = true;
			// Results from an earlier run that SequenceOpenWindow has not shown yet are discarded
			// here.
			_successUnitList.Clear();
			_failerUnitList.Clear();
			_lostUnitList.Clear();

			//--- 現在処理しているユニットが何か
			int		unitIdx = 0;										//--- _unitCount が使えなかったため
			// Groups are processed strictly in order, one request at a time; a lost group ends the
			// loop, and groups after it are neither requested nor reported and stay listed.
			while(unitIdx < _targetUnitList.Count)
			{
				_downloadTargetUnit = _targetUnitList[unitIdx];

				PresentBoxUnit unit = _downloadTargetUnit.top;

				//-------
				_sequence = Sequence.WaitNetworkReceive;
				SetDummyNetworkData(unit);
				// _sequence was just set to WaitNetworkReceive; branches that decide failure
				// locally set it back to StartNetworkReceive at once, so the wait loop below does
				// not yield for them.
				switch(_downloadTargetUnit.idType)
				{
				case MinoType.IDType.GoodsID:
					// The group's total count is tested, so a merged gem group fails or goes out
					// as a whole.
					if(IsGoodsLimitOver(_downloadTargetUnit.presentID, _downloadTargetUnit.count))
					{
						//--- 渡してしまうと受けられるプレゼント数が減ってしまうので、失敗とする
						_downloadTargetUnit.CopyTo(_failerUnitList);
						_sequence = Sequence.StartNetworkReceive;
					}
					else
					{
						//--- それぞれ別ダウンロードを行う
						if(unit.networkData._presentID.value == PlayData.MenuData.userPropertyInfo.goodsGemID.value)
						{
							Network.NetworkCommand.RequestUserPresentBoxGem		request = new Network.NetworkCommand.RequestUserPresentBoxGem();
							// Every row's master present ID goes into one request.
							request.MPresentIDs = _downloadTargetUnit.ToArrayMPresentID();							//--- ジェムは1回にまとめて行く

							GameNetworkRequestSet.ReceivePresentGem(
								ResponseReceivePresentGemCallback,
								request,
								GameNetworkManager.ConnectingWindowType.Mask);
						}
						else
						if(unit.networkData._presentID.value == PlayData.MenuData.userPropertyInfo.goodsGoldID.value)
						{
							Network.NetworkCommand.RequestUserPresentBoxGold		request = new Network.NetworkCommand.RequestUserPresentBoxGold();
							// Gold and other goods send only the first row's master present ID; in
							// this class only gem rows are ever merged, so these groups hold one
							// row.
							request.MPresentID = unit.networkData._MPresentID.value;					//--- お金は1つずつ行く

							GameNetworkRequestSet.ReceivePresentGold(
								ResponseReceivePresentGoldCallback,
								request,
								GameNetworkManager.ConnectingWindowType.Mask);
						}
						else
						{
							Network.NetworkCommand.RequestUserPresentBoxGoods		request = new Network.NetworkCommand.RequestUserPresentBoxGoods();
							request.MPresentID = unit.networkData._MPresentID.value;					//--- 1つずつしか受け取れないので、ここ

							GameNetworkRequestSet.ReceivePresentGoods(
								ResponseReceivePresentGoodsCallback,
								request,
								GameNetworkManager.ConnectingWindowType.Mask);
						}
					}
					break;

				case MinoType.IDType.CharaID:
					// Chara and equipment test the row count against the ownership limit before
					// any request is sent.
					if(Backup.BackupData.myCharaInfo.IsLimitOver(unit.networkData._count.value))
					{
						_downloadTargetUnit.CopyTo(_failerUnitList);
						_sequence = Sequence.StartNetworkReceive;
					}
					else
					{
						Network.NetworkCommand.RequestUserPresentBoxChara		request = new Network.NetworkCommand.RequestUserPresentBoxChara();
						request.MPresentID = unit.networkData._MPresentID.value;

						GameNetworkRequestSet.ReceivePresentChara(
							ResponseReceivePresentCharaCallback,
							request,
							GameNetworkManager.ConnectingWindowType.Mask);
					}
					break;

				case MinoType.IDType.EquipmentID:
					if(Backup.BackupData.myEquipmentInfo.IsLimitOver(unit.networkData._count.value))
					{
						_downloadTargetUnit.CopyTo(_failerUnitList);
						_sequence = Sequence.StartNetworkReceive;
					}
					else
					{
						Network.NetworkCommand.RequestUserPresentBoxEquipment		request = new Network.NetworkCommand.RequestUserPresentBoxEquipment();
						request.MPresentID = unit.networkData._MPresentID.value;

						GameNetworkRequestSet.ReceivePresentEquipment(
							ResponseReceivePresentEquipmentCallback,
							request,
							GameNetworkManager.ConnectingWindowType.Mask);
					}
					break;

				case MinoType.IDType.IngredientID:
				{
					// A nonzero first state value marks a high-quality ingredient, which is tested
					// against the HQ limit instead of the normal one.
					bool	isSpecial = (unit.networkData._stateValues[0].value == 0 ? false : true);

					if(!isSpecial && Backup.BackupData.myIngredientInfo.IsLimitOverNormal(unit.networkData._presentID.value, unit.networkData._count.value))
					{
						_downloadTargetUnit.CopyTo(_failerUnitList);
						_sequence = Sequence.StartNetworkReceive;
					}
					else if(isSpecial && Backup.BackupData.myIngredientInfo.IsLimitOverHQ(unit.networkData._presentID.value, unit.networkData._count.value))
					{
						_downloadTargetUnit.CopyTo(_failerUnitList);
						_sequence = Sequence.StartNetworkReceive;
					}
					else
					{
						Network.NetworkCommand.RequestUserPresentBoxIngredient		request = new Network.NetworkCommand.RequestUserPresentBoxIngredient();
						request.MPresentID = unit.networkData._MPresentID.value;


						GameNetworkRequestSet.ReceivePresentIngredient(
							ResponseReceivePresentIngredientCallback,
							request,
							GameNetworkManager.ConnectingWindowType.Mask);
					}
				}	break;

				case MinoType.IDType.CookwareID:
				{
						// Cookware is requested without a limit check.
						Network.NetworkCommand.RequestUserPresentBoxCookware	request = new Network.NetworkCommand.RequestUserPresentBoxCookware();
						request.MPresentID = unit.networkData._MPresentID.value;

						GameNetworkRequestSet.ReceivePresentCookware(
							ResponseReceivePresentCookwareCallback,
							request,
							GameNetworkManager.ConnectingWindowType.Mask);
				}	break;

				case MinoType.IDType.FoodID:
					// Food never goes through the network here and always lands in the failure
					// list.
					_downloadTargetUnit.CopyTo(_failerUnitList);
					_sequence = Sequence.StartNetworkReceive;
					break;
				}
				//-------

				//--- 返信待ち
				while(_sequence == Sequence.WaitNetworkReceive)
				{
					// Yields one frame at a time until a callback changes _sequence.
					yield return null;
				}

				//-----------

				//--- エラー発生か、失敗したらダウンロード終了とする
				if(_lostUnitList.Count > 0) { break; }

				//--- 次へ
				unitIdx++;
			}

			//--- ダウンロード処理が終わったので、Listは開放しておく
			_targetUnitList.Clear();

			//--- UnitList再構成 //Gridも書き換えるため、念のために自動的に反映されないようにロックしておく
			_scrollView.enabled = false;
			{
				// Successful and lost rows are hidden; failed rows stay visible so they can be
				// claimed later.
				for(int idx = 0; idx < _successUnitList.Count; idx++)
				{
					PresentBoxUnit unit = _successUnitList[idx];
					_masterUnit[unit].SetActive(false);
				}
			}
			{
				for(int idx = 0; idx < _lostUnitList.Count; idx++)
				{
					PresentBoxUnit unit = _lostUnitList[idx];
					_masterUnit[unit].SetActive(false);
				}
			}
			// After the list is rebuilt, OpenWindow makes the next Update show the results, and
			// the running flag is cleared so a new run can start.
			_scrollView.enabled = true;

			//-----------

			UpdateListGrid();

			//--- 次は受け取ったものを見せる
			_sequence = Sequence.OpenWindow;

			//-----------

			//--- 終了
			_isStartedCoroutine = false;
		}

		#endregion
	}
}
