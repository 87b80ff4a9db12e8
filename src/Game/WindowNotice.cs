using System;
using System.Collections.Generic;
using UnityEngine;
using Evlalin;
using Backup;

namespace Game
{
	namespace Prefab
	{
		///<summary>
		///お知らせウィンドウ
		///</summary>
		public class WindowNotice : Window
		{
			public enum ButtonKind
			{
				Close,
				
				Max,
			}
			public enum TabType
			{
				All,
				Event,
				Operation,

				Max,
			}
			/// <summary>
			/// Pooled object counts per list item type: fewer banner items are made than text-only
			/// items.
			/// </summary>
			private const int listItemHaveBannerObjectNum = 10;
			private const int listItemNotBannerObjectNum = 15;
			private const int listItemMargin = 5;
			/// <summary>
			/// Seconds to wait after a request before checking whether the notice list download has
			/// finished.
			/// </summary>
			private const float downloadingAdditionalNotisWaitTime = 1.2f;
			
			public GameObject[] _gameObjectNewBatchs;
			/// <summary>
			/// Indexed by WindowNoticeListItem.ListItemType, so the order of the four templates
			/// must match that enum.
			/// </summary>
			public GameObject[] _gameObjectListItems = new GameObject[ 4 ];
			public UILabel[] _labelNewBatchs;
			public GameObject _gameObjectFooter;
			public GameObject _gameObjectConnectContinueButton;
			public GameObject _gameObjectConnectting;
			public GameObject _gameObjectScrollView;
			public UITable _uiTable;
			public WindowManager _windowManager;
			public ProgramText _programTextDateDisplay;
			
			private WindowNoticeListItemObjectPool _listItemObjectPool;
			
			private MainScene.Network _network = null;
			
			private bool _isDownloadingAdditionalNotis;
			private float _downloadingAdditionalNotisWaitTimer;
			
			private Vector3 _scrollPotision = new Vector3();
			private Vector3 _posBottomCurrent = new Vector3();
			/// <summary>
			/// Unread counts per tab, indexed by TabType; All is the sum of Event and Operation.
			/// </summary>
			private int[] _newCounts = new int[ (int)TabType.Max ];
			private List<WindowNoticeListItem> _listItemCurrent;
			private TabType _indexCurrentTab = TabType.All;
			private DateTime _noticeListViewTime;
			/// <summary>
			/// The full list and its running bottom position are static, so they outlive this
			/// window and carry over between openings until InitializeItemList or RemoveItemList is
			/// called.
			/// </summary>
			static private List<WindowNoticeListItem> _listItemOrigin = null;
			static private Vector3 _posBottomOrigin = Vector3.zero;
			
			
			// =========================================================================================
			#region static処理
			static public void InitializeItemList()
			{
				// Must be called before Awake, which walks this list and would throw if it were
				// still null.
				_listItemOrigin = new List<WindowNoticeListItem>();
				_posBottomOrigin = Vector3.zero;
			}
			static public void RemoveItemList()
			{
				_listItemOrigin = null;
			}
			#endregion
			// =========================================================================================
			
			
			// =========================================================================================
			#region 初期化処理
			protected override void Awake()
			{
				base.Awake();
				
				// The four templates are hidden; on-screen rows come only from the pool built from
				// them.
				for( int i = 0; i < 4; ++i )
				{
					_gameObjectListItems[ i ].SetActive( false );
				}
				
				_listItemObjectPool = new WindowNoticeListItemObjectPool( _uiTable.gameObject );
				_listItemObjectPool.EntryObject( _gameObjectListItems[ (int)WindowNoticeListItem.ListItemType.Text1Only ], WindowNoticeListItem.ListItemType.Text1Only, listItemNotBannerObjectNum );
				_listItemObjectPool.EntryObject( _gameObjectListItems[ (int)WindowNoticeListItem.ListItemType.Text2Only ], WindowNoticeListItem.ListItemType.Text2Only, listItemNotBannerObjectNum );
				_listItemObjectPool.EntryObject( _gameObjectListItems[ (int)WindowNoticeListItem.ListItemType.Text1AndBanner ], WindowNoticeListItem.ListItemType.Text1AndBanner, listItemHaveBannerObjectNum );
				_listItemObjectPool.EntryObject( _gameObjectListItems[ (int)WindowNoticeListItem.ListItemType.Text2AndBanner ], WindowNoticeListItem.ListItemType.Text2AndBanner, listItemHaveBannerObjectNum );
				
				// Items kept from an earlier opening still point at the old pool and are moved to
				// the new one.
				foreach( WindowNoticeListItem listItem in _listItemOrigin )
				{
					listItem.SetListItemObjectPool( _listItemObjectPool );
				}
				
				SetCurrentTab( TabType.All );
			}
			protected override void Start()
			{
				base.Start();
				InitializePileUpManager( _windowManager );
				
				BackupData.UserInfo userInfo = BackupData.GetUserInfo();
				// The view time is saved now, but SetParameter read the previous value first, so
				// items newer than the last visit still show as new during this visit.
				userInfo.SetNoticeListViewTime( Evlalin.SingletonMonoBehaviour<GameNetworkManager>.Instance.GetLastConnectingTime() );
				BackupData.SetUserInfo( userInfo );
				BackupData.userInfo.Save();
			}
			public void SetParameter( MainScene.Network network, GameNetworkCommand.ResponseInfoList responseInfoList )
			{
				_network = network;
				_noticeListViewTime = BackupData.GetUserInfo().GetNoticeListViewTime();
				AddItems( responseInfoList );
				
				RefreshItems( false );
				_gameObjectScrollView.GetComponent<UIScrollView>().ResetPosition();
			}
			
			#endregion
			// =========================================================================================
			
			
			// =========================================================================================
			#region 更新処理
			protected override void Update()
			{
				base.Update();
				
				if( _isDownloadingAdditionalNotis == true )
				{
					_downloadingAdditionalNotisWaitTimer += Time.deltaTime;
					if( _downloadingAdditionalNotisWaitTimer > downloadingAdditionalNotisWaitTime )
					{
						// Checked only after the minimum wait, so the connecting display stays up
						// at least that long even for a quick reply.
						if( _network.IsConnectEnd( MainScene.Network.RequestType.NotisList ) == true )
						{
							AddItems( _network.GetInfoList() );	//受信データ
							RefreshItems( false );
							
							_isDownloadingAdditionalNotis = false;
							// Colliders were turned off when the request went out; turning them
							// back on here lets the player use the window again.
							Evlalin.Utility.SetBoxColliderEnableChildrenAll( gameObject, true );
							_gameObjectConnectting.SetActive( false );
							_gameObjectConnectContinueButton.SetActive( _network.IsExistRemainInfo() );
							
							SoundManager.StopSE("SE_UICOMMON_CONNECTING", false);
						}
					}
				}
				
				// Rows are refreshed only on frames where the scroll view moved; while dragging,
				// rows are only allocated, not released.
				if( _scrollPotision != _gameObjectScrollView.transform.localPosition )
				{
					RefreshItems( _gameObjectScrollView.GetComponent<UIScrollView>().isDragging );
				}
				_scrollPotision = _gameObjectScrollView.transform.localPosition;
			}
			#endregion
			// =========================================================================================
			
			
			// =========================================================================================
			#region コールバック関数処理
			public void OnClickButtonClose()
			{
				_manager.CloseWindow( (int)ButtonKind.Close );
				// Releases every row and clears new flags even on items the player never opened,
				// so the next opening starts with no badges from them.
				foreach( WindowNoticeListItem listItem in _listItemOrigin )
				{
					listItem.EndNew();
					listItem.ReleaseObject( false );
				}
			}
			
			protected override void OnAndroidBackKey()
			{
				OnClickButtonClose();
			}
			
			public void OnClickTabAll()
			{
				OnClickTabCore( TabType.All );
			}
			public void OnClickTabEvent()
			{
				OnClickTabCore( TabType.Event );
			}
			public void OnClickTabOperation()
			{
				OnClickTabCore( TabType.Operation );
			}
			public void OnClickTabCore( TabType type )
			{
				if( _indexCurrentTab == type )
				{
					return;
				}
				
				SetCurrentTab( type );
				RefreshItems( false );
				_gameObjectScrollView.GetComponent<UIScrollView>().ResetPosition();
				
				// A filtered tab that is empty starts a download straight away if the server has
				// more entries.
				if( _listItemCurrent.Count == 0 && _network.IsExistRemainInfo() == true )
				{
					OnClickAdditionalDownload();
				}
			}
			
			public void OnClickAdditionalDownload()
			{
				_network.Request( MainScene.Network.RequestType.NotisList );
				
				_isDownloadingAdditionalNotis = true;
				_downloadingAdditionalNotisWaitTimer = 0.0f;
				Evlalin.Utility.SetBoxColliderEnableChildrenAll( gameObject, false );
				// The connecting indicator is shown only when more entries remain.
				_gameObjectConnectting.SetActive( _network.IsExistRemainInfo() );
				_gameObjectConnectContinueButton.SetActive( false );
				SoundManager.PlaySE("SE_UICOMMON_CONNECTING", 0.0f, -1);
			}
			
			public void OnClickDetail( int infoID, uint eventID )
			{
				foreach( WindowNoticeListItem listItem in _listItemOrigin )
				{
					if( listItem.GetInfoID() == infoID && listItem.IsNew() == true )
					{
						listItem.EndNew();
						// Counts go down only when the item is still new, so opening the same
						// notice twice does not count it twice.
						_newCounts[ (int)TabType.All ]--;
						if( listItem.IsEvent() == true )
						{
							_newCounts[ (int)TabType.Event ]--;
						}
						else
						{
							_newCounts[ (int)TabType.Operation ]--;
						}
					}
				}
				
				// Filtered tabs hold clones, so their new flag has to be cleared separately; on
				// All, the current list is the origin list itself.
				if( _indexCurrentTab != TabType.All )
				{
					foreach( WindowNoticeListItem listItem in _listItemCurrent )
					{
						if( listItem.GetInfoID() == infoID && listItem.IsNew() == true )
						{
							listItem.EndNew();
						}
					}
				}
				
				UpdateNewBatch();
				
				WindowNoticeDetail windowNoticeDetail = ( WindowNoticeDetail )_windowManager.ShowWindow( 0 );
				windowNoticeDetail.SetInfoParameter( infoID, eventID, true );
			}
			#endregion
			// =========================================================================================
			
			
			// =========================================================================================
			#region データ管理処理
			public void SetCurrentTab( TabType type )
			{
				// 表示中のオブジェクトを解放
				if( _listItemCurrent != null )
				{
					foreach( WindowNoticeListItem listItem in _listItemCurrent )
					{
						// Release before switching, so the old tab's pooled objects go back for
						// the new tab.
						listItem.ReleaseObject( true );
					}
				}
				_indexCurrentTab = type;
				MakeCurrentItemList();
			}
			private void AddItems( GameNetworkCommand.ResponseInfoList responseInfoList )
			{
				if( responseInfoList == null )
				{
					return;
				}
				
				// データが追加された場合
				int listIndex;
				for( listIndex = 0; listIndex < responseInfoList._entry.Length; ++listIndex )
				{
					// データリストから情報を取得
					GameNetworkCommand.ResponseInfoListEntry entryResponseInfo = responseInfoList._entry[ listIndex ];
					
					// リストにすでに情報が含まれていないかを確認する
					bool is_exist = false;
					// Entries whose info ID is already listed are skipped, so fetching the same
					// page again adds no duplicates.
					foreach( WindowNoticeListItem listItem in _listItemOrigin )
					{
						if( listItem.GetInfoID() == entryResponseInfo._infoId.value )
						{
							is_exist = true;
							break;
						}
					}
					if( is_exist == true )
					{
						continue;
					}
					
					// 新しい情報を登録
					var windowListItem = new WindowNoticeListItem( _listItemObjectPool );
					windowListItem.SetParameter( entryResponseInfo, _noticeListViewTime );
					windowListItem.SetProgramText( _programTextDateDisplay );
					
					// 出現位置を決める(全てタブ用)
					float height = _gameObjectListItems[ (int)windowListItem.listItemType ].GetComponent< UIWidget >().localSize.y / 2.0f;
					_posBottomOrigin.y -= height;
					windowListItem.SetPotision( _posBottomOrigin );
					_posBottomOrigin.y -= height + listItemMargin;
					
					// 新着数を加算
					if( windowListItem.IsNew() == true )
					{
						_newCounts[ (int)TabType.All ]++;
						if( windowListItem.IsEvent() == true )
						{
							_newCounts[ (int)TabType.Event ]++;
						}
						else
						{
							_newCounts[ (int)TabType.Operation ]++;
						}
					}
					
					// 全てを登録
					_listItemOrigin.Add( windowListItem );
					
					
					// 現在表示中のタブの場合
					if( (_indexCurrentTab == TabType.Event	&& windowListItem.IsEvent() == true) ||
						(_indexCurrentTab == TabType.Operation && windowListItem.IsOperation() == true) )
					{
						// 出現位置を決める(該当タブ用)
						windowListItem = windowListItem.Clone();
						height = _gameObjectListItems[ (int)windowListItem.listItemType ].GetComponent< UIWidget >().localSize.y / 2.0f;
						_posBottomCurrent.y -= height;
						windowListItem.SetPotision( _posBottomCurrent );
						_posBottomCurrent.y -= height + listItemMargin;
						
						// 登録
						_listItemCurrent.Add( windowListItem );
					}
				}
				
				UpdateFooterPosition();
				UpdateNewBatch();
			}
			
			public void UpdateNewBatch()
			{
				// 新着の表示を更新
				for( int tabType = 0; tabType < (int)TabType.Max; ++tabType )
				{
					if( _newCounts[ tabType ] == 0 )
					{
						_gameObjectNewBatchs[ tabType ].SetActive( false );
						_labelNewBatchs[ tabType ].text = String.Empty;
					}
					else
					{
						_gameObjectNewBatchs[ tabType ].SetActive( true );
						_labelNewBatchs[ tabType ].text = _newCounts[ tabType ].ToString();
					}
				}
			}
			private void MakeCurrentItemList()
			{
				// 対象リストを作る
				switch( _indexCurrentTab )
				{
					case TabType.All:
					{
						// All shares the origin list rather than copying it, so items added later
						// appear here with no extra step.
						_listItemCurrent = _listItemOrigin;
						break;
					}
					case TabType.Event:
					{
						_listItemCurrent = new List<WindowNoticeListItem>();
						_posBottomCurrent = Vector3.zero;
						foreach( WindowNoticeListItem listItem in _listItemOrigin )
						{
							if( listItem.IsEvent() == true )
							{
								// 出現位置を決める
								WindowNoticeListItem cloneListItem = listItem.Clone();
								float height = _gameObjectListItems[ (int)listItem.listItemType ].GetComponent< UIWidget >().localSize.y / 2.0f;
								_posBottomCurrent.y -= height;
								cloneListItem.SetPotision( _posBottomCurrent );
								_posBottomCurrent.y -= height + listItemMargin;
								
								// 登録
								_listItemCurrent.Add( cloneListItem );
							}
						}
						break;
					}
					case TabType.Operation:
					{
						_listItemCurrent = new List<WindowNoticeListItem>();
						_posBottomCurrent = Vector3.zero;
						foreach( WindowNoticeListItem listItem in _listItemOrigin )
						{
							if( listItem.IsOperation() == true )
							{
								// 出現位置を決める
								WindowNoticeListItem cloneListItem = listItem.Clone();
								float height = _gameObjectListItems[ (int)listItem.listItemType ].GetComponent< UIWidget >().localSize.y / 2.0f;
								_posBottomCurrent.y -= height;
								cloneListItem.SetPotision( _posBottomCurrent );
								_posBottomCurrent.y -= height + listItemMargin;
								
								// 登録
								_listItemCurrent.Add( cloneListItem );
							}
						}
						break;
					}
				}
				
				UpdateFooterPosition();
				
				// スクロール位置を初期化
				_gameObjectScrollView.GetComponent< UIScrollView >().SetDragAmount( 0.5f, 0.0f, true );			// そのままだと不自然にスクロールしてしまう為
				_gameObjectScrollView.transform.localPosition = Vector3.zero;
				_gameObjectScrollView.GetComponent< UIPanel >().clipOffset = Vector2.zero;
			}
			private void UpdateFooterPosition()
			{
				bool isExistRemainInfo = false;
				if( _network != null )
				{
					isExistRemainInfo = _network.IsExistRemainInfo();
				}
				float offset = 0.0f;
				
				if( isExistRemainInfo == true )
				{
					// When more entries remain, the footer is moved down by its own height.
					offset = -_gameObjectFooter.GetComponent< UIWidget >().localSize.y;
				}
				if( _indexCurrentTab == TabType.All )
				{
					offset += _posBottomOrigin.y;
				}
				else
				{
					offset += _posBottomCurrent.y;
				}
				_gameObjectFooter.transform.localPosition = new Vector3( _gameObjectFooter.transform.localPosition.x,
																		 offset,
																		 _gameObjectFooter.transform.localPosition.z );
				_gameObjectConnectting.SetActive( false );
				_gameObjectConnectContinueButton.SetActive( isExistRemainInfo );
			}
			
			/// <summary>
			/// 表示位置の高さによって表示状態を更新する
			/// </summary>
			/// <param name='allocateOnly'>
			/// Is allocate only.
			/// </param>
			private void RefreshItems( bool allocateOnly )
			{
				if( _listItemCurrent == null )
				{
					return;
				}
				
				double panelViewY = _gameObjectScrollView.GetComponent<UIPanel>().GetViewSize().y;		// パネルの高さ(パネル自体が見えている部分だけの大きさを取得)
				double panelTop = _gameObjectScrollView.GetComponent<UIPanel>().clipOffset.y;			// パネル位置
				// The check range reaches one view height above the visible area and two below, so
				// rows get allocated before they scroll into sight.
				double panelBottom = panelTop - (panelViewY * 2);										// パネルの低さ
				panelTop += panelViewY;
				
				// すべてのデータをチェックする
				int count = _listItemCurrent.Count;
				for( int i = 0; i < count; ++i )
				{
					WindowNoticeListItem windowListItem = _listItemCurrent[ i ];
					double listItemHeight = _gameObjectListItems[ (int)windowListItem.listItemType].GetComponent<UIWidget>().localSize.y;
					double listItemTop = windowListItem.GetPotision().y;
					double listItemBottom = listItemTop - listItemHeight;
					
					// 表示位置かどうか
					if( (listItemTop <= panelTop && listItemBottom >= panelBottom) ||			// listが、画面内に入った
						i == 0 )
					{
						windowListItem.AllocateObject();
					}
					else if( allocateOnly == false )
					{
						windowListItem.ReleaseObject( true );
					}
				}
			}
			#endregion
		}
	}
}
