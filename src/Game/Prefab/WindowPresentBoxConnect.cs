/*
 * Runs the present-box flow as a per-frame state machine. When PlayData.MenuData flags a forced
 * reopen, it reuses the present-box data kept there; otherwise it fetches the list from the
 * server. It then shows the WindowPresentBox child and waits for that child's close reaction.
 * SetParameter must run first because _sequence starts at Max, which no case in Update handles.
 * Server results come in through ResponseGetPresentDataCallback, which stores the list, and
 * NetworkEndCallback, which picks the next step. On close the window reports a present count to
 * its manager, and Closed clears the kept data unless the box closed for ChangeEatChara or
 * Cooking.
 */
using System;
using Evlalin;
using static Network.NetworkCommand;

namespace Game.Prefab
{
	public class WindowPresentBoxConnect : Window
	{
		public WindowPresentBoxConnect()
		{
		}

		private ResponseUserPresentBoxListPresentData CreateDummyPresent(int cate, uint mid, uint id, int num, string msg, DateTime dateTime)
		{
			return new ResponseUserPresentBoxListPresentData
			{
				MPresentID = mid,
				presentID = id,
				count = num,
				stateValues = new int[6],
				presentCategory = cate,
				presentMessage = msg,
				presentTime = dateTime.ToString()
			};
		}

		protected override void Awake()
		{
			// The child window manager is a serialized reference and must be assigned before base
			// setup runs.
			Debug.Assert(this._windowManager != null);
			base.Awake();
		}

		public override void Closed()
		{
			base.Closed();

			// For these two close statuses the stored present-box data is left in place, where the
			// Normal step can reuse it when a forced reopen is flagged.
			if (this._closeStatus == WindowPresentBox.CloseStatus.ChangeEatChara || this._closeStatus == WindowPresentBox.CloseStatus.Cooking)
			{
				return;
			}

			// The info is fetched, cleared and written back through SetPresentBoxInfo, the same
			// pattern used wherever this class changes it.
			PlayData.MenuData.PresentBoxInfo presentBoxInfo = PlayData.MenuData.GetPresentBoxInfo();
			presentBoxInfo.ClearPresentBoxData();
			PlayData.MenuData.SetPresentBoxInfo(presentBoxInfo);
		}

		protected override void Update()
		{
			base.Update();

			// Steps only advance while the window is in its Wait state, so in any other state the
			// sequence holds still.
			if (this._state != Window.WindowState.Wait)
			{
				return;
			}

			switch (this._sequence)
			{
				case Sequence.Normal:
					{
						// Forced reopen: no request is sent, and the box reopens with the kept
						// list and master present ID and without its opening sound.
						if (PlayData.MenuData.GetPresentBoxInfo().IsForceOpenPresentBoxWindow())
						{
							PlayData.MenuData.PresentBoxInfo presentBoxInfo = PlayData.MenuData.GetPresentBoxInfo();

							this._networkData = presentBoxInfo.GetPresentBoxData();
							this._currentMPresentID = presentBoxInfo.GetCurrentMPresentID();
							this._isPlayWindowOpenSE = false;

							this._sequence = Sequence.OpenPresentBox;
						}
						else
						{
							this._sequence = Sequence.StartNetwork;
						}
					}
					break;
				case Sequence.StartNetwork:
					{
						// The step is set before the request so that a callback run during the
						// call is not overwritten by this assignment.
						this._sequence = Sequence.WaitNetwork;
						GameNetworkRequestSet.GetPresentData(this.ResponseGetPresentDataCallback, GameNetworkManager.ConnectingWindowType.Mask, this.NetworkEndCallback);
					}
					break;
				case Sequence.WaitNetwork:
					{
						//NOP
					}
					break;
				case Sequence.OpenPresentBox:
					{
						this._currentWindowType = WindowType.PresentBox;

						// The index is WindowType.PresentBox (0) in the child manager.
						WindowPresentBox window = (WindowPresentBox)this._windowManager.ShowWindow((int)this._currentWindowType);
						window.Initialize(this._isPlayWindowOpenSE);
						window.SetParameter(this._networkData, this._currentMPresentID);

						this._sequence = Sequence.WaitPresentBox;
					}
					break;

				case Sequence.WaitPresentBox:
					{
						//NOP
					}
					break;

				// Reached after Cancel; the list is fetched again, and NetworkEndCallback sees
				// WaitUpdateNetwork and goes to Close instead of reopening the box.
				case Sequence.StartUpdateNetwork:
					{
						this._sequence = Sequence.WaitUpdateNetwork;
						GameNetworkRequestSet.GetPresentData(this.ResponseGetPresentDataCallback, GameNetworkManager.ConnectingWindowType.Mask, this.NetworkEndCallback);
					}
					break;

				case Sequence.WaitUpdateNetwork:
					{
						//NOP
					}
					break;

				case Sequence.Close:
					{
						PlayData.MenuData.PresentBoxInfo menuInfo = PlayData.MenuData.GetPresentBoxInfo();
						// The count comes from the kept data when its keep flag is set, else from
						// the last fetched list; for example, 3 entries gives CloseWindow(3), and
						// no data gives 0.
						GameNetworkCommand.ResponseUserPresentBoxList presentBockData = (menuInfo.IsKeepPresentBoxData()) ? menuInfo.GetPresentBoxData() : this._networkData;
						int num = (presentBockData != null) ? presentBockData._presentDatas.Length : 0;

						this._manager.CloseWindow(num);

						this._sequence = Sequence.End;
					}
					break;

				case Sequence.End:
					//NOP
					break;
			}
		}

		private void Initialize()
		{
			this.InitializePileUpManager(this._windowManager);
		}

		public void SetParameter()
		{
			this.Initialize();

			// Resets the fetched data and ID and restarts at Normal, so a reused window starts
			// fresh.
			this._networkData = null;
			this._currentMPresentID = Defines.InvalidID;
			this._sequence = Sequence.Normal;
		}

		public void WindowReactionFunction(int buttonIndex)
		{
			Debug.Log("call WindowReactionFunction : buttonIndex" + buttonIndex);
		}

		public void WindowCloseReactionFunction(int buttonIndex)
		{
			Debug.Log("call WindowCloseReactionFunction : buttonIndex" + buttonIndex);
			Debug.Assert(this._currentWindowType == WindowType.PresentBox);
			Debug.Assert(this._sequence == Sequence.WaitPresentBox);

			// The button index is read directly as a CloseStatus value.
			this._closeStatus = (WindowPresentBox.CloseStatus)buttonIndex;

			// Cancel fetches again and then closes, ReloadList clears the kept data and fetches
			// and reopens, and any other status closes at once.
			if (this._closeStatus == WindowPresentBox.CloseStatus.Cancel)
			{
				this._sequence = Sequence.StartUpdateNetwork;
			}
			else if (this._closeStatus == WindowPresentBox.CloseStatus.ReloadList)
			{
				PlayData.MenuData.PresentBoxInfo presentBoxInfo = PlayData.MenuData.GetPresentBoxInfo();
				presentBoxInfo.ClearPresentBoxData();
				PlayData.MenuData.SetPresentBoxInfo(presentBoxInfo);

				this._networkData = null;
				this._currentMPresentID = Defines.InvalidID;
				this._sequence = Sequence.StartNetwork;
			}
			else
			{
				this._sequence = Sequence.Close;
			}
		}

		public void ResponseGetPresentDataCallback(GameNetworkCommand.ResponseUserPresentBoxList presentData)
		{
			// Only stores the result; NetworkEndCallback decides the next step.
			this._networkData = presentData;
		}

		public void NetworkEndCallback()
		{
			// With no stored list the flow closes, and Close then reports the kept data's count or
			// 0.
			if (this._networkData == null)
			{
				this._sequence = Sequence.Close;
			}
			else if (this._sequence == Sequence.WaitUpdateNetwork)
			{
				this._currentMPresentID = Defines.InvalidID;
				this._sequence = Sequence.Close;
			}
			else
			{
				this._currentMPresentID = Defines.InvalidID;
				this._sequence = Sequence.OpenPresentBox;
			}
		}

		/// <summary>
		/// The steps of Update; Max marks a window not yet set up by SetParameter.
		/// </summary>
		private enum Sequence
		{
			Normal,
			StartNetwork,
			WaitNetwork,
			OpenPresentBox,
			WaitPresentBox,
			StartUpdateNetwork,
			WaitUpdateNetwork,
			Close,
			End,
			Max
		}

		private enum WindowType
		{
			PresentBox,
			Max
		}

		[UnityEngine.SerializeField]
		private WindowManager _windowManager;

		private GameNetworkCommand.ResponseUserPresentBoxList _networkData;

		private WindowPresentBoxConnect.Sequence _sequence = WindowPresentBoxConnect.Sequence.Max;

		private WindowPresentBoxConnect.WindowType _currentWindowType = WindowPresentBoxConnect.WindowType.Max;

		private WindowPresentBox.CloseStatus _closeStatus = WindowPresentBox.CloseStatus.Max;

		private uint _currentMPresentID = Defines.InvalidID;

		/// <summary>
		/// Passed to WindowPresentBox.Initialize; the forced reopen path clears it.
		/// </summary>
		private bool _isPlayWindowOpenSE = true;
	}
}
