/*
 * Lists the player's Solche wish slots, lets each cleared one be received singly or all at once,
 * lets one be given up, and counts valid rewards for the result it closes with. Button handlers
 * pick a slot and set a pending flag. Update then sends one reward request for that flag, and
 * NetworkCallback either queues the next cleared slot or opens the receive sub-window. Slot data
 * is deleted only once that sub-window closes, in ClosedWindow, and then UpdateObjects redraws the
 * list. _isButtonSelected blocks further presses until ClosedWindow or a failed request clears it.
 */
using Evlalin;

namespace Game
{
	namespace Prefab
	{
		public class WindowSolcheWishMain : Window
		{
			/// <summary>
			/// The value is passed to _windowManager.ShowWindow as the sub-window index, so the
			/// order must match the windows that manager holds.
			/// </summary>
			private enum WindowType
			{
				Giveup,
				Receive,
			}

			//サブウィンドウ呼び出しに使う
			public const int indexAll = -1;

			public UISprite _spriteSolcheMain;
			public UISprite _spriteSolcheNoWish;
			/// <summary>
			/// One display item per slot; UpdateItems and UpdateButtonReceivedAll both read
			/// Defines.SolcheRequestNum entries.
			/// </summary>
			public SolcheWishItem[] _items;
			public UIButton _buttonReceiveAll;

			public UnityEngine.Animator _animatorNoWish;

			public WindowManager _windowManager;

			/// <summary>
			/// Recorded by ShowWindow so ClosedWindow knows which sub-window's result it got.
			/// </summary>
			private WindowType _currentWindow;

			private int _currentIndex;
			/// <summary>
			/// Slot whose reward request goes out next; during receive-all it advances past each
			/// slot the server has answered.
			/// </summary>
			private int _receiveNetworkIndex;
			/// <summary>
			/// Set by UpdateItems when any item reports a wish; it decides whether the no-wish
			/// animation plays on open and on close.
			/// </summary>
			private bool _isExistWish;

			/// <summary>
			/// Pending-request flag read by Update; StartNetworkReceive sets it so the request is
			/// sent from Update.
			/// </summary>
			private bool _isResavedReceive;
			private bool _isButtonSelected;

			//受け取りの場合はこのスクリプトが管理している
			private int _receivedNum;

			protected override void Start()
			{
				base.Start();

				InitializePileUpManager( _windowManager );

				// The sprite is chosen once from the user's Solche type; a type outside the three
				// cases leaves both sprites as set on the prefab.
				MinoType.SolcheType solcheType = Backup.BackupData.userInfo.GetSolcheType();

				//ゾルシェタイプ（肉、魚、野菜）によって表示を変更
				switch( solcheType )
				{
				case MinoType.SolcheType.Meat:
					_spriteSolcheMain.spriteName = "Soulchef001";
					_spriteSolcheNoWish.spriteName = "Soulchef001";
					break;
				case MinoType.SolcheType.Fish:
					_spriteSolcheMain.spriteName = "Soulchef002";
					_spriteSolcheNoWish.spriteName = "Soulchef002";
					break;
				case MinoType.SolcheType.Vegeta:
					_spriteSolcheMain.spriteName = "Soulchef003";
					_spriteSolcheNoWish.spriteName = "Soulchef003";
					break;
				}

				UpdateObjects();
			}

			protected override void Update()
			{
				base.Update();

				// Re-evaluated every frame so the receive-all button follows the items' cleared
				// state.
				UpdateButtonReceivedAll();

				if( _isResavedReceive )
				{
					// Cleared before sending so one flag yields exactly one request.
					_isResavedReceive = false;

					Network.NetworkCommand.RequestUserSolcheRequestReward request = new Network.NetworkCommand.RequestUserSolcheRequestReward();
					// The list index is mapped to the server's slot number through
					// PlayData.SolcheRequestData.
					request.slotNumber = PlayData.SolcheRequestData.GetSolcheSlotNumber( _receiveNetworkIndex );
					GameNetworkRequestSet.ReceiveSolcheRequest( NetworkCallback, request, GameNetworkManager.ConnectingWindowType.Mask );
				}
			}

			//セーブ
			public void ButtonReactionClose()
			{
				if( _isButtonSelected )
				{
					return;
				}
				_isButtonSelected = true;

				// Copies the current request ID of every slot into backup data before the single
				// Save call, so received and given-up slots are stored.
				for( int i = 0; i < Defines.SolcheRequestNum; i++ )
				{
					Backup.BackupData.userInfo.SetSolcheRequestID( i, PlayData.SolcheRequestData.GetSolcheRequestID( i ) );
				}

				Backup.BackupData.userInfo.Save();

				if( !_isExistWish )
				{
					_animatorNoWish.Play( "NoWish_Close" );
				}

				// The count of valid rewards received becomes this window's result.
				_manager.CloseWindow( _receivedNum );
			}

			protected override void OnAndroidBackKey()
			{
				//ボタンを直接指定しているためここでやる
				ButtonReactionClose();
			}

			//全て受取
			public void ButtonReactionReceiveAll()
			{
				if( _isButtonSelected )
				{
					return;
				}

				_isButtonSelected = true;

				// Receive-all starts at slot 0; StartNetworkReceive then scans forward for the
				// first cleared slot.
				_currentIndex = indexAll;
				_receiveNetworkIndex = 0;
				StartNetworkReceive( _currentIndex );
			}

			//個別受取り
			public void ButtonReactionReceive( int index )
			{
				if( _isButtonSelected )
				{
					return;
				}

				_isButtonSelected = true;

				if( index >= Defines.SolcheRequestNum )
				{
					return;
				}
				_currentIndex = index;

				StartNetworkReceive( _currentIndex );
			}

			//諦める
			public void ButtonReactionGiveup( int index )
			{
				if( index >= Defines.SolcheRequestNum )
				{
					return;
				}
				_currentIndex = index;

				// The give-up window gets the slot index; its result comes back through
				// ClosedWindow.
				WindowSolcheWishGiveup window = ShowWindow( WindowType.Giveup ) as WindowSolcheWishGiveup;
				window.SetParameter( _currentIndex );
			}

			/// <summary>
			/// For receive-all, searches from index for the first slot with its clear flag set and
			/// returns false if none is left; a single receive takes index as is. In both cases it
			/// only sets the pending flag. Example: with slots 1 and 3 cleared, a call with index 2
			/// picks slot 3.
			/// </summary>
			private bool StartNetworkReceive( int index )
			{
				if( _currentIndex == indexAll )
				{
					if( index == indexAll )
					{
						index = 0;
					}

					bool existReceive = false;
					for( int i = index; i < Defines.SolcheRequestNum; i++ )
					{
						if( PlayData.SolcheRequestData.GetClearFlag( i ) )
						{
							_receiveNetworkIndex = i;
							existReceive = true;
							break;
						}
					}
					if( !existReceive )
					{
						return false;
					}
				}
				else
				{
					_receiveNetworkIndex = index;
				}

				_isResavedReceive = true;
				return true;
			}

			private void NetworkCallback( bool success )
			{
				if( !success )
				{
					// On a failed receive-all, slots already answered are settled here, because no
					// receive window opens on this path.
					if( _currentIndex == indexAll )
					{
						// Slots before the failed one were already granted by the server.
						for( int i = 0; i < _receiveNetworkIndex; i++ )
						{
							if( PlayData.SolcheRequestData.GetClearFlag( i ) )
							{
								uint rewardID = Table.SolcheRequestRewardTable.GetRewardID( PlayData.SolcheRequestData.GetSolcheRequestRewardID( i ) );
								if( Table.ConvertID.IsValid( rewardID ) )
								{
									_receivedNum++;
								}
								PlayData.SolcheRequestData.Destruction( i );
							}
						}
						UpdateObjects();
					}
					// Unlocks the buttons so the player can try again.
					_isButtonSelected = false;
					return;
				}

				//indexAllは全受取なら連打してる
				if( _currentIndex == indexAll )
				{
					// After each success the search resumes at the next slot; the receive window
					// opens only when no cleared slot remains.
					_receiveNetworkIndex++;
					if( StartNetworkReceive( _receiveNetworkIndex ) )
					{
						return;
					}
				}

				//リクエスト一気に受けてたら最後だけ
				WindowSolcheWishReceive window = ShowWindow( WindowType.Receive ) as WindowSolcheWishReceive;
				// With indexAll, the receive window lists every slot still flagged cleared, which
				// includes each slot just received since none has been deleted yet.
				window.SetParameter( _currentIndex );
			}

			//ウィンドウへの2度アクセス等の対策をする
			private Window ShowWindow( WindowType windowType )
			{
				_currentWindow = windowType;

				return _windowManager.ShowWindow( ( int )windowType );
			}

			public void ClosedWindow( int result )
			{
				// Any sub-window closing unlocks the buttons.
				_isButtonSelected = false;

				switch( _currentWindow )
				{
				case WindowType.Giveup:
					//NG時は放置
					if( result == 0 )
					{
						// Only a result of 0 redraws the list; other results leave it as it is.
						UpdateObjects();
					}
					break;
				case WindowType.Receive:
					//ここで削除等を行うほうが確実
					if( _currentIndex == indexAll )
					{
						// Receive-all deletes every cleared slot, counting those whose reward ID
						// is valid.
						for( int i = 0; i < Defines.SolcheRequestNum; i++ )
						{
							if( PlayData.SolcheRequestData.GetClearFlag( i ) )
							{
								uint rewardID = Table.SolcheRequestRewardTable.GetRewardID( PlayData.SolcheRequestData.GetSolcheRequestRewardID( i ) );
								if( Table.ConvertID.IsValid( rewardID ) )
								{
									_receivedNum++;
								}
								PlayData.SolcheRequestData.Destruction( i );
							}
						}
					}
					else
					{
						// A single receive deletes just the chosen slot, counted by the same
						// reward-ID rule.
						uint rewardID = Table.SolcheRequestRewardTable.GetRewardID( PlayData.SolcheRequestData.GetSolcheRequestRewardID( _currentIndex ) );
						if( Table.ConvertID.IsValid( rewardID ) )
						{
							_receivedNum++;
						}
						PlayData.SolcheRequestData.Destruction( _currentIndex );
					}
					UpdateObjects();
					break;
				}
			}

			private void UpdateObjects()
			{
				UpdateButtonReceivedAll();
				UpdateItems();
				NotExistWish();
			}

			private void UpdateItems()
			{
				//中身が抜けている場合は、前にごっそりとずらす
				_isExistWish = false;
				// getIndex runs ahead of i to skip invalid slots, packing valid ones to the front.
				// Example with three slots where only 0 and 2 are valid: item 0 gets 0, item 1
				// gets 2, and item 2 gets 3, an index past the last slot.
				int getIndex = 0;
				for( int i = 0; i < Defines.SolcheRequestNum; i++ )
				{
					for( ; getIndex < Defines.SolcheRequestNum; getIndex++ )
					{
						if( getIndex < Defines.SolcheRequestNum && PlayData.SolcheRequestData.IsValid( getIndex ) )
						{
							break;
						}
					}
					_items[i].SetParamater( this, getIndex );
					_isExistWish |= _items[i].IsExistWish();
					getIndex++;
				}
			}

			private void UpdateButtonReceivedAll()
			{
				bool clearExist = false;
				for( int i = 0; i < Defines.SolcheRequestNum; i++ )
				{
					clearExist |= _items[i].IsCleard();
				}

				if( clearExist )
				{
					// Collider and button state are switched together so a disabled button neither
					// looks active nor takes taps.
					_buttonReceiveAll.GetComponent<UnityEngine.BoxCollider>().enabled = true;
					_buttonReceiveAll.SetState( UIButtonColor.State.Normal, false );
				}
				else
				{
					_buttonReceiveAll.GetComponent<UnityEngine.BoxCollider>().enabled = false;
					_buttonReceiveAll.SetState( UIButtonColor.State.Disabled, false );
				}
			}

			private void NotExistWish()
			{
				if( _isExistWish )
				{
					return;
				}
				// Opens the no-wish panel and hides the main Solche sprite; nothing in this class
				// turns the sprite back on.
				_animatorNoWish.Play( "NoWish_Open" );

				_spriteSolcheMain.gameObject.SetActive( false );
			}
		}
	}
}
