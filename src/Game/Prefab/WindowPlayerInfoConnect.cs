/*
 * Fetches a player's data from the server, either for a given player ID or, in Profile mode, the
 * user's own. It then opens WindowPlayerInfo as a child window with that data and closes itself
 * with the child's close value. SetParameter must be called first. Update then walks _sequence
 * from Normal through StartNetwork to WaitNetwork, NetworkEndCallback moves it to OpenPlayerInfo
 * or Close, and WindowCloseReactionFunction moves it from WaitPlayerInfo to Close and then End.
 */
#pragma warning disable 0169
using Evlalin;

namespace Game.Prefab
{
	public class WindowPlayerInfoConnect : Window
	{
		#region 型

		/// <summary>
		/// Profile requests the user's own data and ignores the stored player ID; the other modes
		/// request the player set in SetParameter. Each maps to the matching WindowPlayerInfo.Mode.
		/// </summary>
		public enum Mode : int
		{
			FoundPlayer = 0,        /* プレイヤーズアラウンドたどり着くより */
			NativeInfo,             /* ネイティブのボタンを押して開く */
			Profile,                /* 自分のプロフィールを見るとき */
			Max
		}

		#endregion

		#region InspecterTuner

		[UnityEngine.SerializeField]
		private Evlalin.WindowManager _windowManager;

		#endregion

		#region 変数

		//サーバーから受け取った情報
		private GameNetworkCommand.ResponseUserPlayer _networkResponse;

		//networkArg
		private Network.NetworkCommand.RequestUserPlayer _networkarg = new Network.NetworkCommand.RequestUserPlayer();

		//閉じるときのボタン情報
		private int _returnParameter = 0;

		private Mode _mode = Mode.Max;

		#endregion

		#region メンバ変数


		private enum Sequence : int
		{
			Normal = 0,

			StartNetwork,
			WaitNetwork,

			OpenPlayerInfo,

			WaitPlayerInfo,

			Close,
			End,

			Max
		}

		private enum WindowType : int
		{
			PlayerInfo = 0,	/*プレイヤー情報ウィンドウ*/

			Max
		}

		/// <summary>
		/// Because this starts at Max, no case in Update matches until SetParameter sets Normal.
		/// </summary>
		private Sequence _sequence = Sequence.Max;
		private WindowType _currentWindowType = WindowType.Max;

		#endregion

		#region member (unity)


		/// <summary>
		/// Ａｗａｋｅ
		/// </summary>
		protected override void Awake()
		{
			Debug.Assert(_windowManager != null);

			base.Awake();
		}

		/// <summary>
		/// 更新
		/// </summary>
		protected override void Update()
		{

			base.Update();

			if (_state == Window.WindowState.Wait)
			{        /* 表示演出が終了している */

				switch (_sequence)
				{
					case Sequence.Normal:
						{
							// The request is sent one frame after the window reaches Wait, on the
							// StartNetwork step.
							_sequence = Sequence.StartNetwork;
						}
						break;

					case Sequence.StartNetwork:
						{
							// The state moves to WaitNetwork before the request, so later frames
							// do not send it again.
							_sequence = Sequence.WaitNetwork;
							if (_mode != Mode.Profile)
							{
								GameNetworkRequestSet.GetDesignationUserData(
									new GameNetworkHandler.ResponseGetPlayerDataCallback(ResponseGetPlayerDataCallback)
									, _networkarg
									, GameNetworkManager.ConnectingWindowType.Mask
									, new GameNetworkManager.EndGameNetworkCallback(NetworkEndCallback)
								);
							}
							else
							{
								GameNetworkRequestSet.GetMyUserData(
									new GameNetworkHandler.ResponseGetPlayerDataCallback(ResponseGetPlayerDataCallback)
									, GameNetworkManager.ConnectingWindowType.Mask
									, new GameNetworkManager.EndGameNetworkCallback(NetworkEndCallback)
								);
							}
						}
						break;

					case Sequence.WaitNetwork:
						break;

					case Sequence.OpenPlayerInfo:
						{
							_currentWindowType = WindowType.PlayerInfo;
							WindowPlayerInfo window = (WindowPlayerInfo)(_windowManager.ShowWindow((int)_currentWindowType));
							// Initialize runs before SetParameter because it hides the connection
							// marks that SetParameter then turns on selectively.
							window.Initialize();

							//ネットワークから取ってこれた（もしくは前画面で取ったもの）からの情報を渡す。
							if (_mode == Mode.FoundPlayer)
							{
								window.SetParameter(WindowPlayerInfo.Mode.FoundPlayer, _networkResponse);
							}
							else if (_mode == Mode.NativeInfo)
							{
								window.SetParameter(WindowPlayerInfo.Mode.NattiveInfo, _networkResponse);
							}
							else
							{
								window.SetParameter(WindowPlayerInfo.Mode.Profile, _networkResponse);
							}

							_sequence = Sequence.WaitPlayerInfo;
						}
						break;

					case Sequence.WaitPlayerInfo:
						break;

					case Sequence.Close:
						Debug.Log("Relationship : " + (WindowPlayerInfo.Relationship)_returnParameter);
						_manager.CloseWindow(_returnParameter);
						// End keeps later frames from closing again.
						_sequence = Sequence.End;

						break;

					case Sequence.End:
						break;
				}
			}

		}

		#endregion

		#region member function

		/// <summary>
		/// 初期化
		/// </summary>
		private void Initialize()
		{
			//ピルアップマネージャーの表示位置を決める
			InitializePileUpManager(_windowManager);

			// 0 equals WindowPlayerInfo.Relationship.None, the value returned if the data fails to
			// load.
			_returnParameter = 0;
		}

		/// <summary>
		/// 情報取得
		/// </summary>
		/// <param name="mode"></param>
		/// <param name="userID"></param>
		public void SetParameter(Mode mode, ulong userID)
		{
			//初期化
			Initialize();

			_mode = mode;
			_networkarg.playerID = userID;

			_sequence = Sequence.Normal;

		}

		/// <summary>
		/// ウィンドウアクションコールバック
		/// </summary>
		/// <param name="buttonIndex"></param>
		public void WindowReactionFunction(int buttonIndex)
		{
			Debug.Log("call WindowReactionFunction : buttonIndex" + buttonIndex);
		}

		/// <summary>
		/// ウィンドウクローズ後コールバック
		/// </summary>
		/// <param name="buttonIndex"></param>
		public void WindowCloseReactionFunction(int buttonIndex)
		{
			Debug.Log("call WindowCloseReactionFunction : buttonIndex" + buttonIndex);

			Debug.Assert(_currentWindowType == WindowType.PlayerInfo);
			Debug.Assert(_sequence == Sequence.WaitPlayerInfo);

			_sequence = Sequence.Close;
			// The index the child closed with is stored, logged as a Relationship in the Close
			// step and passed on to this window's own CloseWindow.
			_returnParameter = buttonIndex;
		}
		#endregion

		#region member callback

		public void ResponseGetPlayerDataCallback(GameNetworkCommand.ResponseUserPlayer playerData)
		{
			_networkResponse = playerData;
		}

		/// <summary>
		/// ネットワーク終了コールバック
		/// </summary>
		public void NetworkEndCallback()
		{
			// A null response from ResponseGetPlayerDataCallback closes this window with
			// _returnParameter still 0 instead of opening the child.
			if (_networkarg == null)
			{
				_sequence = Sequence.Close;
			}
			else if (_networkResponse == null)
			{
				_sequence = Sequence.Close;
			}
			else
			{
				_sequence = Sequence.OpenPlayerInfo;
			}
		}

		#endregion

	}
}
