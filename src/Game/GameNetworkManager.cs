/*
 * Runs every server request of the game through one request state machine. A request is tracked by
 * _currentAPI, which EntryRequest sets, and is started through CheckRequestSuccess. From there
 * Update shows the connecting overlay, waits until a Response* handler reports the outcome, closes
 * the overlay and fires _endGameNetworkCallback. Each Response* handler checks the HTTP status,
 * passes a wrapped response to a one-shot callback in _gameNetworkHandler, refreshes or clears
 * GameNetworkCacheData, clears the retry arguments saved in _reconnectData and feeds the server
 * time to DateCheck. Failures go through Error and ErrorBranch, which look the error code up in a
 * table loaded from CSV and pick a behavior: an error window, a re-login chain in
 * ErrorBehaviorLoginClass, a resend through Reconnect, or empty results through
 * NullRetrunCallback. The last server time plus the real time elapsed since then, adjusted across
 * app pauses, serves as the game clock and also flags a change of day.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using Evlalin;
using Network;


namespace Game
{
	/// <summary>
	/// Singleton MonoBehaviour that owns the request state in _status. Update advances that state
	/// once per frame, while the Response* handlers, Error, Reconnect and WindowCloseResponse set
	/// it directly when they run. Only one request is tracked at a time, and CheckRequestSuccess
	/// turns a second open connection into an error.
	/// </summary>
	public class GameNetworkManager : SingletonMonoBehaviour<GameNetworkManager>
	{
		public const int ConnectingMaskLowestMilliSecond = 300;
		public const int ConnectingPlaneLowestMilliSecond = 2000;
		/// <summary>
		/// Upper bound for the dungeon error counter kept in backup user info. The dungeon handlers
		/// store count+1 clamped into 0..10, so an eleventh failure in a row still leaves 10.
		/// Within this class the counter goes back to 0 only when ResponseUserDungeonExit succeeds.
		/// </summary>
		private const int DungeonErrorCountMax = 10;
		
		/// <summary>
		/// Steps of one request. The normal path is Start, ConnectingWait, ResponseSuccess,
		/// NextConnectingWait, ConnectingEnd, End and back to Idol. The error path is
		/// ResponseError, ErrorWindowStart, ErrorWindowWait; Update has no case for
		/// ErrorWindowWait, so it stays there until WindowCloseResponse resends the request through
		/// Reconnect or ends it through NullRetrunCallback.
		/// </summary>
		public enum GameNetworkStatus
		{
			/// <summary>
			/// Resting state. IsGameNetworkManagerActive returns false only in this state, and
			/// CloseConnectingWindowExternal acts only in this state.
			/// </summary>
			Idol						= 0,
			Start                       = 1,
		    ConnectingWait              = 2,
		    ResponseSuccess             = 3,
		    ResponseError               = 4,
		    ErrorWindowStart            = 5,
		    ErrorWindowWait             = 6,
		    ErrorWindowClose            = 7,
		    NextConnectingWait          = 8,
		    ConnectingEnd               = 9,
			End                         = 10,
		}
		
		/// <summary>
		/// HTTP status codes that the handlers compare against int.Parse(result.statusCode). The
		/// expected success code depends on the API: most reads expect 200, most writes 202, and
		/// SessionCreate, UserSystemCreate and CoinCreate expect 201. ToString() on a member gives
		/// its name, for example "BadRequest" rather than "400". ErrorBranch never reads its
		/// statusCode argument, so that text has no effect there.
		/// </summary>
		public enum StatusCode
		{
			OK							= 200,
			Created						= 201,
			Accepted					= 202,
			NoContent					= 204,
			BadRequest					= 400,
			Unauthrized					= 401,
			NotFound					= 404,
			MethodNotAllowed			= 405,
			InternalServerError			= 500,
			ServiceUnavailable			= 503,
		}

		/// <summary>
		/// Value passed to _responseLoginCallback: LoginSuccess after UserSystemLogin succeeds,
		/// UserUnRegistered when UserSystemExist answers 204, and CommunicationError from
		/// NullRetrunCallback. Login is an alias with the same value as LoginSuccess.
		/// </summary>
		public enum LoginStatus
		{
			LoginSuccess				= 0,
			UserUnRegistered			= 1,
			CommunicationError			= 2,
			Login						= LoginSuccess,
		}
		
		#region ● エラー処理
		/// <summary>
		/// Behaviors that an error code can map to. The integer values are the numbers stored in
		/// the second column of the error code CSV read by ErrorBehaviorListInitialize. Renumbering
		/// a member therefore changes what every existing row of that file means.
		/// </summary>
		public enum ErrorBehaviorType
		{
			Login						= 0,
			RetryAndBackTitle			= 1,
			BackTitle					= 2,
			Maintenance					= 3,
			UpdateApplication			= 4,
			NotShareFood				= 5,
			PeriodEnd					= 6,
			WarningNGWord				= 7,
			SearchIDNone				= 8,
			BANAccount					= 9,
			SearchBANUser				= 10,
			EndService					= 11,
			NoneSerialCode				= 12,
			TimeOut						= 13,
			ConnectFailure				= 14,
			RetryDungeonExit			= 15,
			ServerSuccess				= 16,
			DateChange					= 17,
		}

		/// <summary>
		/// Re-login chain run when an error maps to Login. It calls ServiceVersion, AssetVersion,
		/// SessionCreate, SessionGateway, SessionUpdate, UserSystemExist and UserSystemLogin in
		/// that order, and each step is sent from the previous step's success handler. It reports
		/// through the callback once: Reconnect when the chain completes, AssetDownload when the
		/// server's asset version matches neither local version, and Error with a code otherwise.
		/// _status returns to Idol before every report, so Start can run again from inside the
		/// callback.
		/// </summary>
		public class ErrorBehaviorLoginClass
		{
			/// <summary>
			/// Step whose response the chain is waiting for. Only the Idol value is tested, by
			/// Start, to refuse a second chain while one is still running.
			/// </summary>
			public enum Status
			{
				Idol,
				ServiceInfo,
				ServiceVersion,
				AssetVersion,
				SessionCreate,
				SessionGateway,
				SessionUpdate,
				UserExist,
				UserLogin,
			}

			/// <summary>
			/// Outcome reported to the owner: resend the original API, a different asset version is
			/// required, or the chain failed with the given error code.
			/// </summary>
			public enum BeforeBehaviorType
			{
				Reconnect,
				AssetDownload,
				Error,
			}

			/// <summary>
			/// retryAPI is the API that was passed to Start, handed back so the owner knows what to
			/// resend. errorCode is null except in the Error case.
			/// </summary>
			public delegate void ErrorBehaviorLoginCallback(BeforeBehaviorType type, NetworkAPI retryAPI, string errorCode);

			/// <summary>
			/// API captured by Start. ResponseUserSystemExist also reads it to decide whether a 204
			/// answer is acceptable.
			/// </summary>
			private NetworkAPI _retryAPI;
			private Status _status;
			/// <summary>
			/// Set only when Start accepts a new chain. A refused Start therefore reports through
			/// the callback kept from the chain that is already running.
			/// </summary>
			private ErrorBehaviorLoginCallback _errorBehaviorLoginCallback;
			
			public ErrorBehaviorLoginClass()
			{
				_status = Status.Idol;
				_errorBehaviorLoginCallback = null;
			}

			/// <summary>
			/// Begins the chain at ServiceVersion; ServiceInfo is not part of the sequence that
			/// Start launches. If a chain is already running, it reports Error with L0001 through
			/// the stored callback and resets _status to Idol.
			/// </summary>
			public void Start(NetworkAPI retryAPI, ErrorBehaviorLoginCallback errorBehaviorLoginCallback)
			{
				if(_status == Status.Idol)
				{
					_retryAPI = retryAPI;
					_errorBehaviorLoginCallback = errorBehaviorLoginCallback;
					_status = Status.ServiceVersion;
					StartNetwork(Network.NetworkManager.RequestServiceVersion(new Network.NetworkHandler.ResponseServiceVersion(ResponseServiceVersion)));
				}
				else
				{
					ErrorNetwork("L0001");
				}
			}

			/// <summary>
			/// Handles only a failure to send the request. The server's answer arrives later in the
			/// matching Response* method of this class, which decides whether the chain moves on.
			/// </summary>
			private void StartNetwork(Network.NetworkCommand.RequestResult requestResult)
			{
				if(!requestResult.success)
				{
					ErrorNetwork("L0001");
				}
			}

			/// <summary>
			/// Sets _status back to Idol before invoking the callback, so the owner may start a
			/// fresh chain from inside its handler.
			/// </summary>
			private void ErrorNetwork(string errorCode)
			{
				_status = Status.Idol;
				_errorBehaviorLoginCallback(BeforeBehaviorType.Error, _retryAPI, errorCode);
			}

			/// <summary>
			/// On 200, points NetworkManager at the returned app server and sets the asset download
			/// base URL from the returned web host, then continues with ServiceVersion. Any other
			/// result ends the chain with the server's error code.
			/// </summary>
			public void ResponseServiceInfo(Network.NetworkCommand.ResponseResult result, Network.NetworkCommand.ResponseServiceInfo response)
			{
				if(result.success && int.Parse(result.statusCode) == (int)StatusCode.OK)
				{
					NetworkManager.SetHostServer(response.hostAppServer);
					Setting.SetAssetDownloadBaseURL(response.hostWebServer);
					
					_status = Status.ServiceVersion;
					StartNetwork(Network.NetworkManager.RequestServiceVersion(new Network.NetworkHandler.ResponseServiceVersion(ResponseServiceVersion)));
				}
				else
				{
					ErrorNetwork(result.errorCode);
				}
			}

			public void ResponseServiceVersion(Network.NetworkCommand.ResponseResult result, Network.NetworkCommand.ResponseServiceVersion response)
			{
				// Keeps the server's service version in the login status info, written back
				// through SetLoginStatusInfo, and then asks for the asset version.
				if(result.success && int.Parse(result.statusCode) == (int)StatusCode.OK)
				{
					PlayData.MenuData.LoginStatusInfo loginStatus = PlayData.MenuData.GetLoginStatusInfo();
					loginStatus.serviceVersion = response.serviceVersion;
					PlayData.MenuData.SetLoginStatusInfo(loginStatus);
					
					_status = Status.AssetVersion;
					StartNetwork(NetworkManager.RequestAssetVersion(new NetworkHandler.ResponseAssetVersion(ResponseAssetVersion)));
				}
				else
				{
					ErrorNetwork(result.errorCode);
				}
			}

			private void ResponseAssetVersion(Network.NetworkCommand.ResponseResult result, Network.NetworkCommand.ResponseAssetVersion response)
			{
				if(result.success && int.Parse(result.statusCode) == (int)StatusCode.OK)
				{
					// The server's asset version is accepted if it equals either the master
					// version recorded in backup data or the one in the asset bundle check info.
					// If it differs from both, the chain stops with AssetDownload instead of
					// opening a session, and the error code passed is null.
					if(response.assetVersion == Backup.BackupData.assetbundleInfo.GetAssetMasterVersion() || response.assetVersion == PlayData.MenuData.GetAssetBundleCheckInfo().masterVersion)
					{
						_status = Status.SessionCreate;
						StartNetwork(Network.NetworkManager.RequestSessionCreate(new Network.NetworkHandler.ResponseSessionCreate(ResponseSessionCreate)));
					}
					else
					{
						_status = Status.Idol;
						_errorBehaviorLoginCallback(BeforeBehaviorType.AssetDownload, _retryAPI, null);
					}
				}
				else
				{
					ErrorNetwork(result.errorCode);
				}
			}

			public void ResponseSessionCreate(Network.NetworkCommand.ResponseResult result)
			{
				// Session creation counts as success only with 201 Created. The gateway request is
				// then sent with the UUID from backup user info.
				if(result.success && int.Parse(result.statusCode) == (int)StatusCode.Created)
				{
					_status = Status.SessionGateway;
					StartNetwork(Network.NetworkManager.RequestSessionGateway(Backup.BackupData.userInfo.GetUUID(), new Network.NetworkHandler.ResponseSessionGateway(ResponseSessionGateway)));
				}
				else
				{
					ErrorNetwork(result.errorCode);
				}
			}

			private void ResponseSessionGateway(Network.NetworkCommand.ResponseResult result)
			{
				// The gateway step expects 200, and the chain then refreshes the session.
				if(result.success && int.Parse(result.statusCode) == (int)StatusCode.OK)
				{
					_status = Status.SessionUpdate;
					StartNetwork(Network.NetworkManager.RequestSessionUpdate(new Network.NetworkHandler.ResponseSessionUpdate(ResponseSessionUpdate)));
				}
				else
				{
					ErrorNetwork(result.errorCode);
				}
			}

			private void ResponseSessionUpdate(Network.NetworkCommand.ResponseResult result)
			{
				// SessionUpdate counts as success only with 202 Accepted, unlike its neighbours.
				if(result.success && int.Parse(result.statusCode) == (int)StatusCode.Accepted)
				{
					_status = Status.UserExist;
					StartNetwork(Network.NetworkManager.RequestUserSystemExist(new Network.NetworkHandler.ResponseUserSystemExist(ResponseUserSystemExist)));
				}
				else
				{
					ErrorNetwork(result.errorCode);
				}
			}

			/// <summary>
			/// 200 means the user exists, so the chain goes on to log in. 204 means no user exists.
			/// That answer is expected when the API being retried is UserSystemCreate, so the chain
			/// reports Reconnect and the create request is sent again. For any other retried API a
			/// 204 is treated as an error.
			/// </summary>
			public void ResponseUserSystemExist(Network.NetworkCommand.ResponseResult result)
			{
				if(result.success)
				{
					if(int.Parse(result.statusCode) == (int)StatusCode.OK)
					{
						_status = Status.UserLogin;
						StartNetwork(Network.NetworkManager.RequestUserSystemLogin(new Network.NetworkHandler.ResponseUserSystemLogin(ResponseUserSystemLogin)));
					}
					else if(int.Parse(result.statusCode) == 204)
					{
						if(_retryAPI == NetworkAPI.UserSystemCreate)
						{
							_status = Status.Idol;
							_errorBehaviorLoginCallback(BeforeBehaviorType.Reconnect, _retryAPI, null);
						}
						else
						{
							ErrorNetwork(result.errorCode);
						}
					}
					else
					{
						ErrorNetwork(result.errorCode);
					}
				}
				else
				{
					ErrorNetwork(result.errorCode);
				}
			}

			/// <summary>
			/// Last step of the chain. It re-registers the same three local notifications as a
			/// first login does, then reports Reconnect so the owner resends the original API.
			/// </summary>
			public void ResponseUserSystemLogin(Network.NetworkCommand.ResponseResult result)
			{
				if(result.success && int.Parse(result.statusCode) == (int)StatusCode.OK)
				{
					// ローカルのプッシュ通知を設定し直し
					Game.Utility.Plugin.SetLocalNotification(MinoType.LocalNotificationType.Logout3Days);
					Game.Utility.Plugin.SetLocalNotification(MinoType.LocalNotificationType.Logout7Days);
					Game.Utility.Plugin.SetLocalNotification(MinoType.LocalNotificationType.Logout14Days);

					_status = Status.Idol;
					_errorBehaviorLoginCallback(BeforeBehaviorType.Reconnect, _retryAPI, null);
				}
				else
				{
					ErrorNetwork(result.errorCode);
				}
			}
		}

		/// <summary>
		/// Created once in ErrorInitialize and reused for every Login-type error. Its own _status
		/// keeps two chains from overlapping.
		/// </summary>
		private ErrorBehaviorLoginClass _errorBehaviorLoginClass;

		/// <summary>
		/// API resent when the player presses retry. The RetryAndBackTitle, TimeOut and
		/// ConnectFailure behaviors copy it from _currentAPI.
		/// </summary>
		private NetworkAPI _retryAPI;
		/// <summary>
		/// Becomes true when a re-login chain finishes or fails, and stays true until Update
		/// reaches End. While it is true, another Login-type error skips the chain and is reported
		/// as L0001.
		/// </summary>
		private bool _loginAfterConnecting;
		
		/// <summary>
		/// Index into _windowManager._windowPrefab and into ShowWindow. Max sizes that array. A new
		/// type needs a prefab slot in ErrorInitialize and a case in ShowErrorWindow.
		/// </summary>
		public enum ErrorWindowType
		{
			Common				= 0,
			Maintenance			= 1,
			UpdateApplication	= 2,
			NameEntryError		= 3,
			EndService			= 4,
			DateChange			= 5,
			Max,
		}
		
		/// <summary>
		/// Maps an error code to a behavior and is loaded from CSV. A code missing from it falls
		/// back to RetryAndBackTitle in ErrorBranch.
		/// </summary>
		private Dictionary<string, ErrorBehaviorType> _errorBehaviorTypes;
		/// <summary>
		/// Title and body for the Common error window. The behavior methods fill them before
		/// ShowErrorWindow reads them, so a stale text can remain for behaviors that set none.
		/// </summary>
		private string _errorTextTitle;
		private string _errorTextMain;
		/// <summary>
		/// Last chosen behavior. It decides both the Common window's button set and what
		/// WindowCloseResponse does, so it must be set before the window appears.
		/// </summary>
		private ErrorBehaviorType _errorBehaviorType;
		/// <summary>
		/// Selects which prefab ShowErrorWindow opens.
		/// </summary>
		private ErrorWindowType _errorWindowType;
		
		// ネットワークエラー文言プログラムテキスト
		private Evlalin.ProgramText _programTextNetworkError;
		
		/// <summary>
		/// API that the gacha consistency check is guarding. Reconnect stores it, and
		/// ResponseCheckConsistencyGacha uses it to choose between the gem draw and the ticket
		/// draw.
		/// </summary>
		NetworkAPI _checkConsistencyGachaRetryAPI;
		/// <summary>
		/// Same role for the goods exchange consistency check.
		/// </summary>
		NetworkAPI _checkConsistencyGoodsRetryAPI;

		/// <summary>
		/// Added to this GameObject in ErrorInitialize. It shows the error windows and reports
		/// their closing back to WindowCloseResponse.
		/// </summary>
		private WindowManager _windowManager;

		/// <summary>
		/// Maps an error code to a behavior and prepares that behavior's state. The window itself
		/// appears later, when Update reaches ErrorWindowStart. The statusCode argument is not
		/// read. For example, a code mapped to 2 in the CSV runs ErrorBehaviorBackTitle, and a code
		/// mapped to 13 runs ErrorBehaviorTimeOut.
		/// </summary>
		public void ErrorBranch(string statusCode, string errorCode)
		{
			// なんだかよくわからない時のエラー：Retry
			if(errorCode == null)
			{
				// A null code is handled like L0001, so it gets whatever behavior the table
				// assigns to L0001.
				errorCode = "L0001";
			}
			
			// Codes that are not in the table go to the else branch and get RetryAndBackTitle.
			if(_errorBehaviorTypes.ContainsKey(errorCode))
			{
				switch(_errorBehaviorTypes[errorCode])
				{
				case ErrorBehaviorType.Login:
					ErrorBehaviorLogin();
					break;
					
				case ErrorBehaviorType.RetryAndBackTitle:
					ErrorBehaviorRetryAndBackTitle(errorCode);
					break;
					
				case ErrorBehaviorType.BackTitle:
					ErrorBehaviorBackTitle(errorCode);
					break;
					
				case ErrorBehaviorType.Maintenance:
					ErrorBehaviorMaintenance();
					break;
					
				case ErrorBehaviorType.UpdateApplication:
					ErrorBehaviorUpdateApplication();
					break;
					
				case ErrorBehaviorType.NotShareFood:
					ErrorBehaviorNotShareFood();
					break;
					
				case ErrorBehaviorType.PeriodEnd:
					ErrorBehaviorPeriodEnd();
					break;
					
				case ErrorBehaviorType.WarningNGWord:
					ErrorBehaviorWarningNGWord();
					break;
					
				case ErrorBehaviorType.SearchIDNone:
					ErrorBehaviorSearchIDNone();
					break;
					
				case ErrorBehaviorType.BANAccount:
					ErrorBehaviorBANAccount();
					break;
					
				case ErrorBehaviorType.SearchBANUser:
					ErrorBehaviorSearchBANUser();
					break;
					
				case ErrorBehaviorType.TimeOut:
					ErrorBehaviorTimeOut();
					break;
					
				case ErrorBehaviorType.ConnectFailure:
					ErrorBehaviorConnectFailure();
					break;
					
				case ErrorBehaviorType.RetryDungeonExit:
					ErrorBehaviorRetryDungeonExit(errorCode);
					break;
					
				case ErrorBehaviorType.ServerSuccess:
					ErrorBehaviorServerSuccess(errorCode);
					break;
					
				// Mapped types without a case of their own also end up in RetryAndBackTitle.
				default:
					ErrorBehaviorRetryAndBackTitle(errorCode);
					break;
				}
			}
			else
			{
				ErrorBehaviorRetryAndBackTitle(errorCode);
			}
		}
		
		/// <summary>
		/// Starts the silent re-login. No window is shown for it; the outcome arrives in
		/// ErrorBehaviorLoginCallback.
		/// </summary>
		private void ErrorBehaviorLogin()
		{
			_errorBehaviorType = ErrorBehaviorType.Login;
			// Update has no case for ErrorWindowWait, so this parks the frame loop, with the
			// overlay still up, while the re-login chain runs.
			_status = GameNetworkStatus.ErrorWindowWait;
			
			if(!_loginAfterConnecting)
			{
				// _currentAPI, the request that just failed, is handed to the chain as the API to
				// resend once the login succeeds.
				_errorBehaviorLoginClass.Start(_currentAPI, new ErrorBehaviorLoginClass.ErrorBehaviorLoginCallback(ErrorBehaviorLoginCallback));
			}
			else
			{
				// リトライ中にエラーが起こったら
				ErrorBehaviorLoginCallback(ErrorBehaviorLoginClass.BeforeBehaviorType.Error, _retryAPI, "L0001");
			}
		}

		/// <summary>
		/// Receives the result of the re-login chain. The Reconnect and AssetDownload cases are
		/// normally the last word; the Error case sends the code back through ErrorBranch.
		/// </summary>
		private void ErrorBehaviorLoginCallback(ErrorBehaviorLoginClass.BeforeBehaviorType type, NetworkAPI retryAPI, string errorCode)
		{
			switch(type)
			{
				case ErrorBehaviorLoginClass.BeforeBehaviorType.Reconnect:
					// Set before resending, so a Login-type error on the resent request does not
					// start another chain and goes straight to the Error case instead.
					_loginAfterConnecting = true;
					// Reconnect sends the original request again. CheckRequestSuccess then sets
					// Start, and the normal overlay flow resumes from the ErrorWindowWait parking
					// state.
					Reconnect(retryAPI);
					break;

				case ErrorBehaviorLoginClass.BeforeBehaviorType.AssetDownload:
					// _errorBehaviorType stays Login from ErrorBehaviorLogin. Closing this OK
					// window therefore takes the player back to the login scene, where the asset
					// update can be handled.
					_status = GameNetworkStatus.ResponseError;
					_errorWindowType = ErrorWindowType.Common;
					
					_errorTextTitle = _programTextNetworkError.GetText(25U);
					_errorTextMain = _programTextNetworkError.GetText(26U);
					break;

				case ErrorBehaviorLoginClass.BeforeBehaviorType.Error:
					_status = GameNetworkStatus.ResponseError;
					// A Login-type code from the chain itself is reported instead of starting
					// another re-login. It is cleared when Update reaches End.
					_loginAfterConnecting = true;
					// ログインの再接続に失敗したらリトライ
					ErrorBranch(StatusCode.NotFound.ToString(), errorCode);
					break;
			}
		}

		/// <summary>
		/// Sets up the Common window with title and retry buttons (see ShowErrorWindow). Storing
		/// _currentAPI lets button 2 resend it. The login scene consistency-check flag is written
		/// immediately, so it stays set even if the retry later succeeds.
		/// </summary>
		private void ErrorBehaviorRetryAndBackTitle(string errorCode)
		{
			_errorBehaviorType = ErrorBehaviorType.RetryAndBackTitle;
			_errorWindowType = ErrorWindowType.Common;
			
			_retryAPI = _currentAPI;

			PlayData.MenuData.LoginStatusInfo loginStatus = PlayData.MenuData.GetLoginStatusInfo();
			loginStatus.SetLoginSceneCheckConsistency(true);
			PlayData.MenuData.SetLoginStatusInfo(loginStatus);			
			
			_errorTextTitle = _programTextNetworkError.GetText(0U);
			// Text 1 is used as a format string, with the error code as its only argument.
			_errorTextMain = string.Format(_programTextNetworkError.GetText(1U), errorCode);
		}
		
		/// <summary>
		/// Setting up a window whose only outcome is a return to the login scene.
		/// </summary>
		private void ErrorBehaviorBackTitle(string errorCode)
		{
			_errorBehaviorType = ErrorBehaviorType.BackTitle;
			_errorWindowType = ErrorWindowType.Common;
			
			// Replacing the handler discards every pending callback, so no screen receives a late
			// result after the player has been sent away.
			_gameNetworkHandler = new GameNetworkHandler();
			ClearAllCacheData();

			PlayData.MenuData.LoginStatusInfo loginStatus = PlayData.MenuData.GetLoginStatusInfo();
			// Tells the login scene to restore from backup data when the player arrives there.
			loginStatus.SetLoginSceneRestoreBackup(true);
			PlayData.MenuData.SetLoginStatusInfo(loginStatus);			
			
			_errorTextTitle = _programTextNetworkError.GetText(2U);
			_errorTextMain = _programTextNetworkError.GetText(3U);
		}
		
		/// <summary>
		/// Maintenance window. Pending callbacks are dropped. Closing it does nothing further, so
		/// _status stays at ErrorWindowWait and this manager keeps reporting itself as active.
		/// </summary>
		private void ErrorBehaviorMaintenance()
		{
			_errorBehaviorType = ErrorBehaviorType.Maintenance;
			_errorWindowType = ErrorWindowType.Maintenance;
			
			_gameNetworkHandler = new GameNetworkHandler();
		}
		
		/// <summary>
		/// Needs no texts from here, because ShowErrorWindow passes the update window's four texts
		/// itself. Its close also leaves _status at ErrorWindowWait.
		/// </summary>
		private void ErrorBehaviorUpdateApplication()
		{
			_errorBehaviorType = ErrorBehaviorType.UpdateApplication;
			_errorWindowType = ErrorWindowType.UpdateApplication;
		}
		
		/// <summary>
		/// OK-button window. On close, NullRetrunCallback gives the waiting caller an empty result,
		/// and the request ends normally.
		/// </summary>
		private void ErrorBehaviorNotShareFood()
		{
			_errorBehaviorType = ErrorBehaviorType.NotShareFood;
			_errorWindowType = ErrorWindowType.Common;
			
			_errorTextTitle = _programTextNetworkError.GetText(13U);
			_errorTextMain = _programTextNetworkError.GetText(14U);
		}
		
		/// <summary>
		/// Like NotShareFood, but the whole network cache is also cleared before the window shows.
		/// </summary>
		private void ErrorBehaviorPeriodEnd()
		{
			_errorBehaviorType = ErrorBehaviorType.PeriodEnd;
			_errorWindowType = ErrorWindowType.Common;
			
			ClearAllCacheData();
			
			_errorTextTitle = _programTextNetworkError.GetText(15U);
			_errorTextMain = _programTextNetworkError.GetText(16U);
		}
		
		/// <summary>
		/// Uses the dedicated name-entry error prefab, which gets no texts from this class. Its
		/// close returns an empty result to the caller.
		/// </summary>
		private void ErrorBehaviorWarningNGWord()
		{
			_errorBehaviorType = ErrorBehaviorType.WarningNGWord;
			_errorWindowType = ErrorWindowType.NameEntryError;
		}
		
		/// <summary>
		/// OK window whose close hands the caller an empty result, like the other informational
		/// behaviors.
		/// </summary>
		private void ErrorBehaviorSearchIDNone()
		{
			_errorBehaviorType = ErrorBehaviorType.SearchIDNone;
			_errorWindowType = ErrorWindowType.Common;
			
			_errorTextTitle = _programTextNetworkError.GetText(17U);
			_errorTextMain = _programTextNetworkError.GetText(18U);
		}
		
		/// <summary>
		/// Common window with WindowType.None as its button set. WindowCloseResponse has no
		/// follow-up for it, so the request stays parked.
		/// </summary>
		private void ErrorBehaviorBANAccount()
		{
			_errorBehaviorType = ErrorBehaviorType.BANAccount;
			_errorWindowType = ErrorWindowType.Common;
			
			_errorTextTitle = _programTextNetworkError.GetText(21U);
			_errorTextMain = _programTextNetworkError.GetText(22U);
		}
		
		/// <summary>
		/// OK window that ends with an empty result for the caller.
		/// </summary>
		private void ErrorBehaviorSearchBANUser()
		{
			_errorBehaviorType = ErrorBehaviorType.SearchBANUser;
			_errorWindowType = ErrorWindowType.Common;
			
			_errorTextTitle = _programTextNetworkError.GetText(23U);
			_errorTextMain = _programTextNetworkError.GetText(24U);
		}
		
		/// <summary>
		/// Uses the Window_Common prefab shared with DateChange, and removes every scheduled local
		/// notification before the window shows.
		/// </summary>
		private void ErrorBehaviorEndService()
		{
			_errorBehaviorType = ErrorBehaviorType.EndService;
			_errorWindowType = ErrorWindowType.EndService;
			
			// ローカルのプッシュ通知を全て削除
			Game.Utility.Plugin.RemoveLocalNotificationAll();		
		}

		/// <summary>
		/// Texts are literal strings here rather than ProgramText entries, so they stay in this
		/// language whatever table is loaded.
		/// </summary>
		private void ErrorBehaviorNoneSerialCode()
		{
			_errorBehaviorType = ErrorBehaviorType.NoneSerialCode;
			_errorWindowType = ErrorWindowType.Common;
			
			_errorTextTitle = "入力エラー";
			_errorTextMain = "入力したシリアルコードが\n正しくありません。";
		}
		
		/// <summary>
		/// Same window and buttons as RetryAndBackTitle, with its own texts, but it does not set
		/// the login scene consistency-check flag.
		/// </summary>
		private void ErrorBehaviorTimeOut()
		{
			_errorBehaviorType = ErrorBehaviorType.TimeOut;
			_errorWindowType = ErrorWindowType.Common;
			
			_retryAPI = _currentAPI;

			_errorTextTitle = _programTextNetworkError.GetText(27U);
			_errorTextMain = _programTextNetworkError.GetText(28U);
		}
		
		/// <summary>
		/// Same flow as TimeOut: the retry button resends _currentAPI through _retryAPI.
		/// </summary>
		private void ErrorBehaviorConnectFailure()
		{
			_errorBehaviorType = ErrorBehaviorType.ConnectFailure;
			_errorWindowType = ErrorWindowType.Common;
			
			_retryAPI = _currentAPI;

			_errorTextTitle = _programTextNetworkError.GetText(29U);
			_errorTextMain = _programTextNetworkError.GetText(30U);
		}
		
		/// <summary>
		/// Marks in backup data that the dungeon result must be fetched and that no dungeon is in
		/// progress, and saves both records before the window appears. It also drops pending
		/// callbacks and the cache. Closing the window returns to the login scene.
		/// </summary>
		private void ErrorBehaviorRetryDungeonExit(string errorCode)
		{
			_errorBehaviorType = ErrorBehaviorType.RetryDungeonExit;
			_errorWindowType = ErrorWindowType.Common;
			
			_gameNetworkHandler = new GameNetworkHandler();
			ClearAllCacheData();
			
			Backup.BackupData.userInfo.SetGetDungeonResultFlag(true);
			Backup.BackupData.userInfo.Save();
			
			Backup.BackupData.dungeonProcessInfo.progress = false;
			Backup.BackupData.dungeonProcessInfo.Save();
			
			_errorTextTitle = _programTextNetworkError.GetText(33U);
			_errorTextMain = _programTextNetworkError.GetText(34U);
		}
		
		/// <summary>
		/// Treats the error as if the server had accepted the write. A synthetic result with
		/// success and 202 is passed to the API's own handler, which sets ResponseSuccess, fires
		/// the callback and clears caches. Error had set ResponseError just before, so
		/// ResponseSuccess replaces it and Update follows the normal path.
		/// </summary>
		private void ErrorBehaviorServerSuccess(string errorCode)
		{
			_errorBehaviorType = ErrorBehaviorType.ServerSuccess;
			
			NetworkCommand.ResponseResult result = new NetworkCommand.ResponseResult();
			result.success = true;
			result.statusCode = ((int)StatusCode.Accepted).ToString();
			
			switch(_currentAPI)
			{
			// UserFollowAdd and any API without a case here instead get RetryAndBackTitle, which
			// overwrites _errorBehaviorType again.
			case NetworkAPI.UserFollowAdd:
				ErrorBehaviorRetryAndBackTitle(errorCode);
				break;
				
			case NetworkAPI.UserFollowDelete:
				ResponseUserFollowDelete(result);
				break;
				
			case NetworkAPI.UserSolcheRequestReward:
				ResponseUserSolcheRequestReward(result);
				break;
				
			case NetworkAPI.UserRestaurantMyshareFoodUpdate:
				ResponseUserRestaurantMyshareFoodUpdate(result);
				break;
				
			default:
				ErrorBehaviorRetryAndBackTitle(errorCode);
				break;
			}
		}

		/// <summary>
		/// In this class it is reached only through ShowDateChangeWindow, not through ErrorBranch.
		/// </summary>
		private void ErrorBehaviorDateChange()
		{
			_errorBehaviorType = ErrorBehaviorType.DateChange;
			_errorWindowType = ErrorWindowType.DateChange;
		}
		#endregion
		
		#region ● ウィンドウ系
		/// <summary>
		/// Builds the error UI on this GameObject: a WindowManager with one prefab per
		/// ErrorWindowType, the network error text table, the code table and the re-login helper.
		/// Awake calls it first, and every error path depends on what it creates.
		/// </summary>
		private void ErrorInitialize()
		{
			string resourceName = string.Empty;

			// ウィンドウマネージャー生成
			_windowManager = gameObject.AddComponent<WindowManager>();
			_windowManager._sceneRoot = null;
			_windowManager._windowTreePrefab = Game.Utility.Asset.Load<GameObject>("Prefab/Window/WindowTree", ".prefab", out resourceName);
			_windowManager._reactionTarget = gameObject;
			_windowManager._pushReactionFunctionName = string.Empty;
			// WindowCloseResponse is found through this string, so renaming that method stops
			// every error window close from being handled.
			_windowManager._closeReactionFunctionName = "WindowCloseResponse";
			// The array size follows ErrorWindowType.Max, and the slots below are filled by enum
			// index.
			_windowManager._windowPrefab = new GameObject[(int)ErrorWindowType.Max];
			_windowManager._windowPrefab[(int)ErrorWindowType.Common] = Game.Utility.Asset.Load<GameObject>("Prefab/Window/Window_Error_Common", ".prefab", out resourceName);
			_windowManager._windowPrefab[(int)ErrorWindowType.Maintenance] = Game.Utility.Asset.Load<GameObject>("Prefab/Window/Window_Maintenance", ".prefab", out resourceName);
			_windowManager._windowPrefab[(int)ErrorWindowType.UpdateApplication] = Game.Utility.Asset.Load<GameObject>("Prefab/Window/Window_PleaseUpdate", ".prefab", out resourceName);
			_windowManager._windowPrefab[(int)ErrorWindowType.NameEntryError] = Game.Utility.Asset.Load<GameObject>("Prefab/Window/Window_Error_NameNG", ".prefab", out resourceName);
			// ネットワークのエラーウィンドウは共通のものを表示する
			_windowManager._windowPrefab[(int)ErrorWindowType.EndService] = Game.Utility.Asset.Load<GameObject>("Prefab/Window/Window_Common", ".prefab", out resourceName);
			// DateChange shares the Window_Common prefab with EndService. ShowErrorWindow gives it
			// its own buttons and texts.
			_windowManager._windowPrefab[(int)ErrorWindowType.DateChange] = Game.Utility.Asset.Load<GameObject>("Prefab/Window/Window_Common", ".prefab", out resourceName);
			
			// ウィンドウマネージャー初期化
			_windowManager.Initialize(null);
			_windowManager.SetTreeCameraDepth(16);

			// プログラムテキスト生成＆読み込み
			_programTextNetworkError = gameObject.AddComponent<ProgramText>();
			TextAsset textAsset = Game.Utility.Asset.Load<TextAsset>("Assets/Resources/ProgramText", "ProgramText/NetworkError_jp", ".bytes", out resourceName);
			_programTextNetworkError._asset = textAsset;
			// All GetText(n) calls in this class read entries from this table, so the numeric IDs
			// must match its contents.
			_programTextNetworkError.Load(textAsset);
			
			// エラー種類挙動初期化
			ErrorBehaviorListInitialize();
			
			// ログイン用エラーの再接続用クラス作成
			_errorBehaviorLoginClass = new ErrorBehaviorLoginClass();
		}
		
		/// <summary>
		/// Each CSV row holds a code and a behavior number; for example, a row whose second column
		/// is 2 maps that code to BackTitle. Dictionary.Add throws on a repeated code and int.Parse
		/// throws on a non-numeric second column, so a bad row stops initialization during Awake.
		/// </summary>
		private void ErrorBehaviorListInitialize()
		{
			_errorBehaviorTypes = new Dictionary<string, ErrorBehaviorType>();

			string resourceName;
			TextAsset textAsset = Game.Utility.Asset.Load <TextAsset> ("Csv/ErrorCode/ErrorCodeList", ".csv", out resourceName);
			string[][] csv = CSV.ReadCSV(textAsset);
			
			for(int i=0; i<csv.Length; i++)
			{
				_errorBehaviorTypes.Add(csv[i][0], (ErrorBehaviorType)(int.Parse(csv[i][1])));
			}
		}
		
		/*** エラーウィンドウの詳細表示 ***/
		private void ShowErrorWindow()
		{
			// Opens the prefab chosen by _errorWindowType. For Common, the button set depends on
			// _errorBehaviorType: title plus retry for the three retryable behaviors, none for a
			// banned account, and OK for everything else. The button index that later reaches
			// WindowCloseResponse comes from this set.
			switch(_errorWindowType)
			{
			case ErrorWindowType.Common:
				Prefab.WindowErrorCommon windowErrorCommon = _windowManager.ShowWindow((int)ErrorWindowType.Common) as Prefab.WindowErrorCommon;
				
				if(_errorBehaviorType == ErrorBehaviorType.RetryAndBackTitle || _errorBehaviorType == ErrorBehaviorType.TimeOut || _errorBehaviorType == ErrorBehaviorType.ConnectFailure)
				{
					windowErrorCommon.SetWindowParamater(_errorTextTitle, _errorTextMain, Prefab.WindowErrorCommon.WindowType.TitleAndRetry);
				}
				else if(_errorBehaviorType == ErrorBehaviorType.BANAccount)
				{
					windowErrorCommon.SetWindowParamater(_errorTextTitle, _errorTextMain, Prefab.WindowErrorCommon.WindowType.None);
				}
				else
				{
					windowErrorCommon.SetWindowParamater(_errorTextTitle, _errorTextMain, Prefab.WindowErrorCommon.WindowType.OK);
				}
				break;
				
			case ErrorWindowType.Maintenance:
				Prefab.WindowMaintenance windowMaintenance = _windowManager.ShowWindow((int)ErrorWindowType.Maintenance) as Prefab.WindowMaintenance;
				windowMaintenance.SetWindowManager(_windowManager);
				// The maintenance window gets the manager and six texts from the network error
				// table.
				windowMaintenance.SetupText(_programTextNetworkError.GetText(4U), _programTextNetworkError.GetText(5U), _programTextNetworkError.GetText(6U), _programTextNetworkError.GetText(31U), _programTextNetworkError.GetText(8U), _programTextNetworkError.GetText(32U));
				break;
				
			case ErrorWindowType.UpdateApplication:
				Prefab.WindowPleaseUpdate windowPleasUpdate = _windowManager.ShowWindow((int)ErrorWindowType.UpdateApplication) as Prefab.WindowPleaseUpdate;
				// The update window gets four texts from the same table.
				windowPleasUpdate.SetupText(_programTextNetworkError.GetText(9U), _programTextNetworkError.GetText(10U), _programTextNetworkError.GetText(11U), _programTextNetworkError.GetText(12U));
				break;
				
			case ErrorWindowType.NameEntryError:
				_windowManager.ShowWindow((int)ErrorWindowType.NameEntryError);
				break;
				
			case ErrorWindowType.EndService:
				_windowManager.ShowWindow((int)ErrorWindowType.EndService);
				break;
				
			case ErrorWindowType.DateChange:
				Prefab.WindowCommon windowCommon = _windowManager.ShowWindow((int)ErrorWindowType.DateChange) as Prefab.WindowCommon;
				// MoveOnly button set. Closing it runs ChangeMainScene through
				// WindowCloseResponse.
				windowCommon.SetWindowParamater(Prefab.WindowCommon.ButtonSetType.MoveOnly, _programTextNetworkError.GetText(19U), _programTextNetworkError.GetText(20U));
				break;
			}
		}

		/*** ウィンドウ閉じたときの挙動 ***/
		private void WindowCloseResponse(int buttonIndex)
		{
			// Runs when a window closes, with the pressed button's index. The action depends on
			// _errorBehaviorType, not on which window closed. Each return to the login scene
			// reserves the release of the root menu first.
			switch(_errorBehaviorType)
			{
			case ErrorBehaviorType.Login:
				SceneManager.GetInstance().SetRootMenuReleaseReserve(true);
				SceneManager.GetInstance().BackToLoginScene();
				break;

			case ErrorBehaviorType.RetryAndBackTitle:
			case ErrorBehaviorType.TimeOut:
			case ErrorBehaviorType.ConnectFailure:
				// Button 1 gives up: pending callbacks are dropped and the login scene loads.
				// Button 2 resends _retryAPI through Reconnect. Any other index does nothing and
				// leaves _status at ErrorWindowWait.
				switch(buttonIndex)
				{
					case 1:
						_gameNetworkHandler = new GameNetworkHandler();
						SceneManager.GetInstance().SetRootMenuReleaseReserve(true);
						SceneManager.GetInstance().BackToLoginScene();
						break;

					case 2:
						Reconnect(_retryAPI);
						break;
				}
				break;

			case ErrorBehaviorType.BackTitle:
				SceneManager.GetInstance().SetRootMenuReleaseReserve(true);
				SceneManager.GetInstance().BackToLoginScene();
				break;

			case ErrorBehaviorType.NotShareFood:
			case ErrorBehaviorType.PeriodEnd:
			case ErrorBehaviorType.WarningNGWord:
			case ErrorBehaviorType.SearchIDNone:
			case ErrorBehaviorType.SearchBANUser:
			case ErrorBehaviorType.NoneSerialCode:
				// The caller of _currentAPI receives an empty or false result, and the request
				// ends through ConnectingEnd.
				NullRetrunCallback(_currentAPI);
				break;
				
			case ErrorBehaviorType.Maintenance:
			case ErrorBehaviorType.UpdateApplication:
			case ErrorBehaviorType.BANAccount:
			case ErrorBehaviorType.EndService:
				// No follow-up action. _status stays at ErrorWindowWait, so
				// IsGameNetworkManagerActive keeps returning true.
				break;
				
			case ErrorBehaviorType.RetryDungeonExit:
				SceneManager.GetInstance().SetRootMenuReleaseReserve(true);
				SceneManager.GetInstance().BackToLoginScene();
				break;

			case ErrorBehaviorType.DateChange:
				// A day change resets the daily data and reloads the main scene.
				ChangeMainScene();
				break;
			}
		}
		#endregion
		
		/// <summary>
		/// Returns the live dictionary, not a copy, so changes made through it affect later
		/// ErrorBranch lookups.
		/// </summary>
		public static Dictionary<string, ErrorBehaviorType> GetErrorBehaviorList()
		{
			GameNetworkManager instance = SingletonMonoBehaviour<GameNetworkManager>.Instance;

			return instance._errorBehaviorTypes;
		}

		#region ●通信リトライ
		/// <summary>
		/// Resends retryAPI with the request arguments saved in _reconnectData. The success
		/// handlers clear those arguments, so they are still present while an error window is open.
		/// CheckRequestSuccess at the end sets Start if the request went out, or reports the
		/// failure through Error.
		/// </summary>
		private void Reconnect(NetworkAPI retryAPI)
		{
			// Starts as a failed result, so an API that falls through without assigning one counts
			// as a failure.
			NetworkCommand.RequestResult requestResult = new NetworkCommand.RequestResult(false);
			
			switch(retryAPI)
			{
			case NetworkAPI.ServiceVersion:
				requestResult = NetworkManager.RequestServiceVersion(new NetworkHandler.ResponseServiceVersion(ResponseServiceVersion));
				break;

			case NetworkAPI.SessionCreate:
				requestResult = NetworkManager.RequestSessionCreate(new NetworkHandler.ResponseSessionCreate(ResponseSessionCreate));
				break;
				
			// SessionGateway and SessionUpdate restart at SessionCreate. ResponseSessionCreate
			// then chains through gateway, update, existence check and login again.
			case NetworkAPI.SessionGateway:
				requestResult = NetworkManager.RequestSessionCreate(new NetworkHandler.ResponseSessionCreate(ResponseSessionCreate));
				break;
				
			case NetworkAPI.SessionUpdate:
				requestResult = NetworkManager.RequestSessionCreate(new NetworkHandler.ResponseSessionCreate(ResponseSessionCreate));
				break;
				
			case NetworkAPI.UserSystemExist:
				requestResult = NetworkManager.RequestUserSystemExist(new NetworkHandler.ResponseUserSystemExist(ResponseUserSystemExist));
				break;
				
			case NetworkAPI.UserSystemCreate:
				requestResult = NetworkManager.RequestUserSystemCreate(new NetworkHandler.ResponseUserSystemCreate(ResponseUserSystemCreate));
				break;
				
			case NetworkAPI.UserSystemLogin:
				requestResult = NetworkManager.RequestUserSystemLogin(new NetworkHandler.ResponseUserSystemLogin(ResponseUserSystemLogin));
				break;
				
			case NetworkAPI.UserPartyList:
				requestResult = NetworkManager.RequestUserPartyList(new NetworkHandler.ResponseUserPartyList(ResponseUserPartyList));
				break;
				
			case NetworkAPI.UserDungeonStart:
				// APIs that take arguments resend the ones saved at their first call. If a success
				// handler has already cleared them, Get() returns whatever the cleared slot holds.
				requestResult = NetworkManager.RequestUserDungeonStart(_reconnectData._requestUserDungeonStart.Get(), new NetworkHandler.ResponseUserDungeonStart(ResponseUserDungeonStart));
				break;
				
			case NetworkAPI.AssetVersion:
				requestResult = NetworkManager.RequestAssetVersion(new NetworkHandler.ResponseAssetVersion(ResponseAssetVersion));
				break;
				
			case NetworkAPI.UserSystemBirth:
				requestResult = NetworkManager.RequestUserSystemBirth(_reconnectData._requestUserSystemBirth.Get(), new NetworkHandler.ResponseUserSystemBirth(ResponseUserSystemBirth));
				break;
				
			case NetworkAPI.UserSystemDevice:
				requestResult = NetworkManager.RequestUserSystemDevice(_reconnectData._requestUserSystemDevice.Get(), new NetworkHandler.ResponseUserSystemDevice(ResponseUserSystemDevice));
				break;
				
			case NetworkAPI.UserInfoUpdate:
				requestResult = NetworkManager.RequestUserInfoUpdate(_reconnectData._requestUserInfoUpdate.Get(), new NetworkHandler.ResponseUserInfoUpdate(ResponseUserInfoUpdate));
				break;
				
			case NetworkAPI.UserProfileSolcheUpdate:
				requestResult = NetworkManager.RequestUserProfileSolcheUpdate(_reconnectData._requestUserProfileSolcheUpdate.Get(), new NetworkHandler.ResponseUserProfileSolcheUpdate(ResponseUserProfileSolcheUpdate));
				break;
				
			case NetworkAPI.UserAreaList:
				requestResult = NetworkManager.RequestUserAreaList(new NetworkHandler.ResponseUserAreaList(ResponseUserAreaList));
				break;
				
			case NetworkAPI.UserDungeonList:
				requestResult = NetworkManager.RequestUserDungeonList(_reconnectData._requestUserDungeonList.Get(), new NetworkHandler.ResponseUserDungeonList(ResponseUserDungeonList));
				break;
				
			case NetworkAPI.UserProfile:
				requestResult = NetworkManager.RequestUserProfile(new NetworkHandler.ResponseUserProfile(ResponseUserProfile));
				break;
				
			case NetworkAPI.UserHelperList:
				requestResult = NetworkManager.RequestUserHelperList(_reconnectData._requestUserHelperList.Get(), new NetworkHandler.ResponseUserHelperList(ResponseUserHelperList));
				break;
				
			case NetworkAPI.UserPartyListUpdate:
				requestResult = NetworkManager.RequestUserPartyListUpdate(_reconnectData._requestUserPartyListUpdate.Get(), new NetworkHandler.ResponseUserPartyListUpdate(ResponseUserPartyListUpdate));
				break;
				
			case NetworkAPI.UserProfileCharaUpdate:
				requestResult = NetworkManager.RequestUserProfileCharaUpdate(_reconnectData._requestUserProfileCharaUpdate.Get(), new NetworkHandler.ResponseUserProfileCharaUpdate(ResponseUserProfileCharaUpdate));
				break;
				
			case NetworkAPI.UserFollowAdd:
				requestResult = NetworkManager.RequestUserFollowAdd(_reconnectData._requestUserFollowAdd.Get(), new NetworkHandler.ResponseUserFollowAdd(ResponseUserFollowAdd));
				break;
				
			case NetworkAPI.UserFollowDelete:
				requestResult = NetworkManager.RequestUserFollowDelete(_reconnectData._requestUserFollowDelete.Get(), new NetworkHandler.ResponseUserFollowDelete(ResponseUserFollowDelete));
				break;
				
			case NetworkAPI.UserPlayer:
				requestResult = NetworkManager.RequestUserPlayer(_reconnectData._requestUserPlayer.Get(), new NetworkHandler.ResponseUserPlayer(ResponseUserPlayer));
				break;
				
			case NetworkAPI.UserFollowList:
				requestResult = NetworkManager.RequestUserFollowList(new NetworkHandler.ResponseUserFollowList(ResponseUserFollowList));
				break;
				
			case NetworkAPI.UserRestaurantUpdate:
				requestResult = NetworkManager.RequestUserRestaurantUpdate(new NetworkHandler.ResponseUserRestaurantUpdate(ResponseUserRestaurantUpdate));
				break;
				
			case NetworkAPI.UserRestaurantReward:
				requestResult = NetworkManager.RequestUserRestaurantReward(new NetworkHandler.ResponseUserRestaurantReward(ResponseUserRestaurantReward));
				break;
				
			case NetworkAPI.UserShareFoodList:
				requestResult = NetworkManager.RequestUserShareFoodList(new NetworkHandler.ResponseUserShareFoodList(ResponseUserShareFoodList));
				break;
				
			case NetworkAPI.UserFollowerList:
				requestResult = NetworkManager.RequestUserFollowerList(_reconnectData._requestUserFollowerList.Get(), new NetworkHandler.ResponseUserFollowerList(ResponseUserFollowerList));
				break;
				
			case NetworkAPI.UserCharaLock:
				requestResult = NetworkManager.RequestUserCharaLock(_reconnectData._requestUserCharaLock.Get(), new NetworkHandler.ResponseUserCharaLock(ResponseUserCharaLock));
				break;
				
			case NetworkAPI.UserEquipmentLock:
				requestResult = NetworkManager.RequestUserEquipmentLock(_reconnectData._requestUserEquipmentLock.Get(), new NetworkHandler.ResponseUserEquipmentLock(ResponseUserEquipmentLock));
				break;
				
			case NetworkAPI.UserIngredientHarvestUpdate:
				requestResult = NetworkManager.RequestUserIngredientHarvestUpdate(new NetworkHandler.ResponseUserIngredientHarvestUpdate(ResponseUserIngredientHarvestUpdate));
				break;
				
			case NetworkAPI.UserIngredientHarvestReward:
				requestResult = NetworkManager.RequestUserIngredientHarvestReward(_reconnectData._requestUserIngredientHarvestReward.Get(), new NetworkHandler.ResponseUserIngredientHarvestReward(ResponseUserIngredientHarvestReward));
				break;
				
			case NetworkAPI.UserMyshareFoodList:
				requestResult = NetworkManager.RequestUserMyshareFoodList(_reconnectData._requestUserMyshareFoodList.Get(), new NetworkHandler.ResponseUserMyshareFoodList(ResponseUserMyshareFoodList));
				break;
				
			case NetworkAPI.UserTutorialProgressUpdate:
				requestResult = NetworkManager.RequestUserTutorialProgressUpdate(_reconnectData._requestUserTutorialProgressUpdate.Get(), new NetworkHandler.ResponseUserTutorialProgressUpdate(ResponseUserTutorialProgressUpdate));
				break;
				
			case NetworkAPI.UserMyshareFoodReward:
				requestResult = NetworkManager.RequestUserMyshareFoodReward(_reconnectData._requestUserMyshareFoodReward.Get(), new NetworkHandler.ResponseUserMyshareFoodReward(ResponseUserMyshareFoodReward));
				break;
				
			case NetworkAPI.UserDungeonHierarchy:
				requestResult = NetworkManager.RequestUserDungeonHierarchy(_reconnectData._requestUserDungeonHierarchy.Get(), new NetworkHandler.ResponseUserDungeonHierarchy(ResponseUserDungeonHierarchy));
				break;
				
			case NetworkAPI.UserGachaList:
				requestResult = NetworkManager.RequestUserGachaList(new NetworkHandler.ResponseUserGachaList(ResponseUserGachaList));
				break;
				
			case NetworkAPI.UserAreaPrologueUpdate:
				requestResult = NetworkManager.RequestUserAreaPrologueUpdate(_reconnectData._requestUserAreaPrologueUpdate.Get(), new NetworkHandler.ResponseUserAreaPrologueUpdate(ResponseUserAreaPrologueUpdate));
				break;
				
			case NetworkAPI.UserIngredientSale:
				requestResult = NetworkManager.RequestUserIngredientSale(_reconnectData._requestUserIngredientSale.Get(), new NetworkHandler.ResponseUserIngredientSale(ResponseUserIngredientSale));
				break;
				
			case NetworkAPI.UserRestaurantAutoskillUpdate:
				requestResult = NetworkManager.RequestUserRestaurantAutoskillUpdate(_reconnectData._requestUserRestaurantAutoskillUpdate.Get(), new NetworkHandler.ResponseUserRestaurantAutoskillUpdate(ResponseUserRestaurantAutoskillUpdate));
				break;
				
			case NetworkAPI.UserRestaurantPermitfoodEat:
				requestResult = NetworkManager.RequestUserRestaurantPermitfoodEat(_reconnectData._requestUserRestaurantPermitfoodEat.Get(), new NetworkHandler.ResponseUserRestaurantPermitfoodEat(ResponseUserRestaurantPermitfoodEat));
				break;
				
			case NetworkAPI.UserRestaurantFoodEat:
				requestResult = NetworkManager.RequestUserRestaurantFoodEat(_reconnectData._requestUserRestaurantFoodEat.Get(), new NetworkHandler.ResponseUserRestaurantFoodEat(ResponseUserRestaurantFoodEat));
				break;
				
			case NetworkAPI.UserDungeonExit:
				requestResult = NetworkManager.RequestUserDungeonExit(_reconnectData._requestUserDungeonExit.Get(), new NetworkHandler.ResponseUserDungeonExit(ResponseUserDungeonExit));
				break;
				
			case NetworkAPI.UserInfo:
				requestResult = NetworkManager.RequestUserInfo(new NetworkHandler.ResponseUserInfo(ResponseUserInfo));
				break;
				
			case NetworkAPI.UserAccount:
				requestResult = NetworkManager.RequestUserAccount(new NetworkHandler.ResponseUserAccount(ResponseUserAccount));
				break;
				
			case NetworkAPI.UserShareFoodEat:
				requestResult = NetworkManager.RequestUserShareFoodEat(_reconnectData._requestUserShareFoodEat.Get(), new NetworkHandler.ResponseUserShareFoodEat(ResponseUserShareFoodEat));
				break;
				
			case NetworkAPI.UserRestaurantMyshareFoodUpdate:
				requestResult = NetworkManager.RequestUserRestaurantMyshareFoodUpdate(new NetworkHandler.ResponseUserRestaurantMyshareFoodUpdate(ResponseUserRestaurantMyshareFoodUpdate));
				break;
				
			case NetworkAPI.TableLuckyBonus:
				requestResult = NetworkManager.ResponseTableLuckyBonus(new NetworkHandler.ResponseTableLuckyBonus(ResponseTableLuckyBonus));
				break;
				
			case NetworkAPI.InfoList:
				requestResult = NetworkManager.RequestInfoList(_reconnectData._requestInfoList.Get(), new NetworkHandler.ResponseInfoList(ResponseInfoList));
				break;
				
			case NetworkAPI.InfoDetail:
				requestResult = NetworkManager.RequestInfoDetail(_reconnectData._requestInfoDetail.Get(), new NetworkHandler.ResponseInfoDetail(ResponseInfoDetail));
				break;
				
			case NetworkAPI.UserDungeonRetry:
				requestResult = NetworkManager.RequestUserDungeonRetry(new NetworkHandler.ResponseUserDungeonRetry(ResponseUserDungeonRetry));
				break;
				
			case NetworkAPI.UserBonusLogin:
				requestResult = NetworkManager.RequestUserBonusLogin(new NetworkHandler.ResponseUserBonusLogin(ResponseUserBonusLogin));
				break;
				
			case NetworkAPI.UserFollowLocationRegist:
				requestResult = NetworkManager.RequestUserFollowLocationRegist(_reconnectData._requestUserFollowLocationRegist.Get(), new NetworkHandler.ResponseUserFollowLocationRegist(ResponseUserFollowLocationRegist));
				break;
				
			case NetworkAPI.UserFollowLocationSearch:
				requestResult = NetworkManager.RequestUserFollowLocationSearch(_reconnectData._requestUserFollowLocationSearch.Get(), new NetworkHandler.ResponseUserFollowLocationSearch(ResponseUserFollowLocationSearch));
				break;
				
			case NetworkAPI.UserCharaList:
				requestResult = NetworkManager.RequestUserCharaList(new NetworkHandler.ResponseUserCharaList(ResponseUserCharaList));
				break;
				
			case NetworkAPI.UserCharaListDetail:
				requestResult = NetworkManager.RequestUserCharaListDetail(_reconnectData._requestUserCharaListDetail.Get(), new NetworkHandler.ResponseUserCharaListDetail(ResponseUserCharaListDetail));
				break;
				
			case NetworkAPI.UserEquipmentList:
				requestResult = NetworkManager.RequestUserEquipmentList(new NetworkHandler.ResponseUserEquipmentList(ResponseUserEquipmentList));
				break;
				
			case NetworkAPI.UserEquipmentListDetail:
				requestResult = NetworkManager.RequestUserEquipmentListDetail(_reconnectData._requestUserEquipmentListDetail.Get(), new NetworkHandler.ResponseUserEquipmentListDetail(ResponseUserEquipmentListDetail));
				break;
				
			case NetworkAPI.UserIngredientList:
				requestResult = NetworkManager.RequestUserIngredientList(new NetworkHandler.ResponseUserIngredientList(ResponseUserIngredientList));
				break;
				
			case NetworkAPI.UserCookwareList:
				requestResult = NetworkManager.RequestUserCookwareList(new NetworkHandler.ResponseUserCookwareList(ResponseUserCookwareList));
				break;
				
			case NetworkAPI.UserGoodsList:
				requestResult = NetworkManager.RequestUserGoodsList(new NetworkHandler.ResponseUserGoodsList(ResponseUserGoodsList));
				break;
				
			case NetworkAPI.UserRestaurant:
				requestResult = NetworkManager.RequestUserRestaurant(new NetworkHandler.ResponseUserRestaurant(ResponseUserRestaurant));
				break;
				
			case NetworkAPI.UserPresentBoxList:
				requestResult = NetworkManager.RequestUserPresentBoxList(new NetworkHandler.ResponseUserPresentBoxList(ResponseUserPresentBoxList));
				break;
				
			case NetworkAPI.UserPresentBoxGold:
				requestResult = NetworkManager.RequestUserPresentBoxGold(_reconnectData._requestUserPresentBoxGold.Get(), new NetworkHandler.ResponseUserPresentBoxGold(ResponseUserPresentBoxGold));
				break;
				
			case NetworkAPI.UserPresentBoxGem:
				requestResult = NetworkManager.RequestUserPresentBoxGem(_reconnectData._requestUserPresentBoxGem.Get(), new NetworkHandler.ResponseUserPresentBoxGem(ResponseUserPresentBoxGem));
				break;
				
			case NetworkAPI.UserPresentBoxGoods:
				requestResult = NetworkManager.RequestUserPresentBoxGoods(_reconnectData._requestUserPresentBoxGoods.Get(), new NetworkHandler.ResponseUserPresentBoxGoods(ResponseUserPresentBoxGoods));
				break;
				
			case NetworkAPI.UserPresentBoxChara:
				requestResult = NetworkManager.RequestUserPresentBoxChara(_reconnectData._requestUserPresentBoxChara.Get(), new NetworkHandler.ResponseUserPresentBoxChara(ResponseUserPresentBoxChara));
				break;
				
			case NetworkAPI.UserPresentBoxEquipment:
				requestResult = NetworkManager.RequestUserPresentBoxEquipment(_reconnectData._requestUserPresentBoxEquipment.Get(), new NetworkHandler.ResponseUserPresentBoxEquipment(ResponseUserPresentBoxEquipment));
				break;
				
			case NetworkAPI.UserPresentBoxIngredient:
				requestResult = NetworkManager.RequestUserPresentBoxIngredient(_reconnectData._requestUserPresentBoxIngredient.Get(), new NetworkHandler.ResponseUserPresentBoxIngredient(ResponseUserPresentBoxIngredient));
				break;
				
			case NetworkAPI.UserPresentBoxCookware:
				requestResult = NetworkManager.RequestUserPresentBoxCookware(_reconnectData._requestUserPresentBoxCookware.Get(), new NetworkHandler.ResponseUserPresentBoxCookware(ResponseUserPresentBoxCookware));
				break;
				
			case NetworkAPI.UserPresentBoxFoodEat:
				requestResult = NetworkManager.RequestUserPresentBoxFoodEat(_reconnectData._requestUserPresentBoxFoodEat.Get(), new NetworkHandler.ResponseUserPresentBoxFoodEat(ResponseUserPresentBoxFoodEat));
				break;
				
			case NetworkAPI.CoinGet:
				requestResult = NetworkManager.RequestCoinGet(new NetworkHandler.ResponseCoinGet(ResponseCoinGet));
				break;
				
			case NetworkAPI.CoinSummary:
				requestResult = NetworkManager.RequestCoinSummary(new NetworkHandler.ResponseCoinSummary(ResponseCoinSummary));
				break;
				
			case NetworkAPI.CoinCesalimit:
				requestResult = NetworkManager.RequestCoinCesalimit(new NetworkHandler.ResponseCoinCesalimit(ResponseCoinCesalimit));
				break;
				
			case NetworkAPI.CoinCreate:
				requestResult = NetworkManager.RequestCoinCreate(_reconnectData._requestCoinCreate.Get(), new NetworkHandler.ResponseCoinCreate(ResponseCoinCreate));
				break;
				
			case NetworkAPI.CoinUpdateIos:
				requestResult = NetworkManager.RequestCoinUpdateIos(_reconnectData._requestCoinUpdateIos.Get(), new NetworkHandler.ResponseCoinUpdateIos(ResponseCoinUpdateIos));
				break;
				
			case NetworkAPI.CoinUpdateAndroid:
				requestResult = NetworkManager.RequestCoinUpdateAndroid(_reconnectData._requestCoinUpdateAndroid.Get(), new NetworkHandler.ResponseCoinUpdateAndroid(ResponseCoinUpdateAndroid));
				break;
				
			case NetworkAPI.UserPremiumPointList:
				requestResult = NetworkManager.RequestUserPremiumPointList(new NetworkHandler.ResponseUserPremiumPointList(ResponseUserPremiumPointList));
				break;
				
			case NetworkAPI.UserPremiumPointExchange:
				requestResult = NetworkManager.RequestUserPremiumPointExchange(_reconnectData._requestUserPremiumPointExchange.Get(), new NetworkHandler.ResponseUserPremiumPointExchange(ResponseUserPremiumPointExchange));
				break;
				
			case NetworkAPI.UserRestaurantStart:
				requestResult = NetworkManager.RequestUserRestaurantStart(new NetworkHandler.ResponseUserRestaurantStart(ResponseUserRestaurantStart));
				break;
				
			case NetworkAPI.UserSystemGet:
				requestResult = NetworkManager.RequestUserSystemGet(_reconnectData._requestUserSystemGet.Get(), new NetworkHandler.ResponseUserSystemGet(ResponseUserSystemGet));
				break;
				
			case NetworkAPI.UserTutorial:
				requestResult = NetworkManager.RequestUserTutorial(new NetworkHandler.ResponseUserTutorial(ResponseUserTutorial));
				break;
				
			case NetworkAPI.UserTutorialEndflagUpdate:
				requestResult = NetworkManager.RequestUserTutorialEndflagUpdate(_reconnectData._requestUserTutorialEndflagUpdate.Get(), new NetworkHandler.ResponseUserTutorialEndflagUpdate(ResponseUserTutorialEndflagUpdate));
				break;
				
			case NetworkAPI.UserSolcheRequestList:
				requestResult = NetworkManager.RequestUserSolcheRequestList(new NetworkHandler.ResponseUserSolcheRequestList(ResponseUserSolcheRequestList));
				break;
				
			case NetworkAPI.UserSolcheRequestReward:
				requestResult = NetworkManager.RequestUserSolcheRequestReward(_reconnectData._requestUserSolcheRequestReward.Get(), new NetworkHandler.ResponseUserSolcheRequestReward(ResponseUserSolcheRequestReward));
				break;
				
			case NetworkAPI.UserSolcheRequestCancel:
				requestResult = NetworkManager.RequestUserSolcheRequestCancel(_reconnectData._requestUserSolcheRequestCancel.Get(), new NetworkHandler.ResponseUserSolcheRequestCancel(ResponseUserSolcheRequestCancel));
				break;
				
			case NetworkAPI.UserInfoBridgeRegistUpdate:
				requestResult = NetworkManager.RequestUserInfoBridgeRegistUpdate(new NetworkHandler.ResponseUserInfoBridgeRegistUpdate(ResponseUserInfoBridgeRegistUpdate));
				break;
				
			case NetworkAPI.UserDungeonPlay:
				requestResult = NetworkManager.RequestUserDungeonPlay(_reconnectData._requestUserDungeonPlay.Get(), new NetworkHandler.ResponseUserDungeonPlay(ResponseUserDungeonPlay));
				break;
				
			case NetworkAPI.UserFollower:
				requestResult = NetworkManager.RequestUserFollower(new NetworkHandler.ResponseUserFollower(ResponseUserFollower));
				break;
				
			case NetworkAPI.UserRankingList:
				requestResult = NetworkManager.RequestUserRankingList(new NetworkHandler.ResponseUserRankingList(ResponseUserRankingList));
				break;
				
			case NetworkAPI.UserRankingNormal:
				requestResult = NetworkManager.RequestUserRankingNormal(_reconnectData._requestUserRankingNormal.Get(), new NetworkHandler.ResponseUserRankingNormal(ResponseUserRankingNormal));
				break;
				
			case NetworkAPI.UserRankingNormalResult:
				requestResult = NetworkManager.RequestUserRankingNormalResult(new NetworkHandler.ResponseUserRankingNormalResult(ResponseUserRankingNormalResult));
				break;
				
			case NetworkAPI.UserRankingEvent:
				requestResult = NetworkManager.RequestUserRankingEvent(_reconnectData._requestUserRankingEvent.Get(), new NetworkHandler.ResponseUserRankingEvent(ResponseUserRankingEvent));
				break;
				
			case NetworkAPI.UserRankingEventResult:
				requestResult = NetworkManager.RequestUserRankingEventResult(new NetworkHandler.ResponseUserRankingEventResult(ResponseUserRankingEventResult));
				break;
				
			case NetworkAPI.UserEventList:
				requestResult = NetworkManager.RequestUserEventList(_reconnectData._requestUserEventList.Get(), new NetworkHandler.ResponseUserEventList(ResponseUserEventList));
				break;
				
			case NetworkAPI.UserCharaSale:
				requestResult = NetworkManager.RequestUserCharaSale(_reconnectData._requestUserCharaSale.Get(), new NetworkHandler.ResponseUserCharaSale(ResponseUserCharaSale));
				break;
				
			case NetworkAPI.ServiceInfo:
				requestResult = NetworkManager.RequestServiceInfo(_reconnectData._requestServiceInfo.Get(), new NetworkHandler.ResponseServiceInfo(ResponseServiceInfo));
				break;
				
			case NetworkAPI.UserOncedayDungeonUnlock:
				requestResult = NetworkManager.RequestUserOncedayDungeonUnlock(_reconnectData._requestUserOncedayDungeonUnlock.Get(), new NetworkHandler.ResponseUserOncedayDungeonUnlock(ResponseUserOncedayDungeonUnlock));
				break;
				
			case NetworkAPI.ServiceMaintenance:
				requestResult = NetworkManager.RequestServiceMaintenance(new NetworkHandler.ResponseServiceMaintenance(ResponseServiceMaintenance));
				break;
				
			case NetworkAPI.UserCharaBook:
				requestResult = NetworkManager.RequestUserCharaBook(new NetworkHandler.ResponseUserCharaBook(ResponseUserCharaBook));
				break;
				
			// Gacha draws and goods exchanges are not resent directly. A list request first checks
			// that local and server data agree, and only when they match is the saved request
			// resent; otherwise R0002 is raised.
			case NetworkAPI.UserGachaGemTry:
			case NetworkAPI.UserGachaTicketTry:
				_checkConsistencyGachaRetryAPI = retryAPI;
				requestResult = CheckConsistencyGacha();
				break;

			case NetworkAPI.UserGoodsExchange:
				_checkConsistencyGoodsRetryAPI = retryAPI;
				requestResult = CheckConsistencyGoods();
				break;

			// An API without a case counts as a request that could not be sent.
			default:
				requestResult = new NetworkCommand.RequestResult(false);
				break;
			}
			
			CheckRequestSuccess(requestResult);
		}
		
		/***************************************/
		// リトライ前台帳整合性チェック
		/***************************************/
		private NetworkCommand.RequestResult CheckConsistencyGacha()
		{
			// Returns the result of the chara list request, so Reconnect's CheckRequestSuccess
			// tracks that list request as the running one.
			NetworkCommand.RequestResult requestResult = new NetworkCommand.RequestResult(false);
			
			requestResult = Network.NetworkManager.RequestUserCharaList(new Network.NetworkHandler.ResponseUserCharaList(ResponseCheckConsistencyGacha));

			return requestResult;
		}
		
		/// <summary>
		/// Compares the server's chara count with the count saved locally. If they are equal, the
		/// saved gem or ticket draw is resent; any difference, or a failed list request, raises
		/// R0002. For example, 120 from the server against 119 locally gives R0002.
		/// </summary>
		private void ResponseCheckConsistencyGacha(Network.NetworkCommand.ResponseResult result, Network.NetworkCommand.ResponseUserCharaList response)
		{
			if(result.success && int.Parse(result.statusCode) == (int)StatusCode.OK)
			{
				Backup.BackupData.MyCharaInfo myCharaInfo = Backup.BackupData.GetMyCharaInfo();
				
				if(response.MCharaIDs.Length == myCharaInfo.GetMyCharaNum())
				{
					NetworkCommand.RequestResult requestResult = new NetworkCommand.RequestResult(false);
					
					switch(_checkConsistencyGachaRetryAPI)
					{
						case NetworkAPI.UserGachaGemTry:
							requestResult = Network.NetworkManager.RequestUserGachaGemTry(_reconnectData._requestUserGachaGemTry.Get(), new Network.NetworkHandler.ResponseUserGachaGemTry(ResponseUserGachaGemTry));
							break;

						case NetworkAPI.UserGachaTicketTry:
							requestResult = Network.NetworkManager.RequestUserGachaTicketTry(_reconnectData._requestUserGachaTicketTry.Get(), new Network.NetworkHandler.ResponseUserGachaTicketTry(ResponseUserGachaTicketTry));
							break;
							
						default:
							Error(result.statusCode, "R0002");
							break;
					}
					
					// Calling CheckRequestSuccess again sets Start. The overlay is already showing
					// with the same type, so ShowConnectingWindow returns true at once and the
					// wait continues.
					CheckRequestSuccess(requestResult);
				}
				else
				{
					Error(result.statusCode, "R0002");
				}
			}
			else
			{
				Error(result.statusCode, "R0002");
			}
		}
		
		private NetworkCommand.RequestResult CheckConsistencyGoods()
		{
			NetworkCommand.RequestResult requestResult = new NetworkCommand.RequestResult(false);
			
			requestResult = Network.NetworkManager.RequestUserGoodsList(new Network.NetworkHandler.ResponseUserGoodsList(ResponseCheckConsistencyGoods));

			return requestResult;
		}

		/// <summary>
		/// Walks every goods table entry except the two IDs skipped below and compares the local
		/// count with the server's. A goods ID missing from the response counts as 0. The first
		/// mismatch raises R0002 and returns without resending. For example, 3 locally with no
		/// server entry gives 3 ≠ 0 and then R0002.
		/// </summary>
		private void ResponseCheckConsistencyGoods(Network.NetworkCommand.ResponseResult result, Network.NetworkCommand.ResponseUserGoodsList response)
		{
			if(result.success && int.Parse(result.statusCode) == (int)StatusCode.OK)
			{				
				for(int i = 0; i < Table.GoodsTable.GetSize(); i++)
				{
					uint goodsId = Table.GoodsTable.GetID((uint)i);
					
					if(goodsId != 4400000U && goodsId != 4400001U)
					{
						int goodsNum = PlayData.MenuData.userPropertyInfo.GetGoodsNum(goodsId);
						int goodsNum2 = 0;
						
						// Linear search, so the order of the response does not matter and the
						// first entry with a matching ID wins.
						for(int j = 0; j < response.goodsDatas.Length; j++)
						{
							if(goodsId == response.goodsDatas[j].goodsID)
							{
								goodsNum2 = response.goodsDatas[j].count;
								break;
							}
						}
						
						if(goodsNum != goodsNum2)
						{
							Error(result.statusCode, "R0002");
							return;
						}
					}
				}
				
				NetworkCommand.RequestResult requestResult = new NetworkCommand.RequestResult(false);
				
				switch(_checkConsistencyGoodsRetryAPI)
				{
				case NetworkAPI.UserGoodsExchange:
					requestResult = Network.NetworkManager.RequestUserGoodsExchange(_reconnectData._requestUserGoodsExchange.Get(), new Network.NetworkHandler.ResponseUserGoodsExchange(ResponseUserGoodsExchange));
					break;
					
				default:
					Error(result.statusCode, "R0002");
					break;
				}
				
				// Sends the saved exchange only after every counted goods entry matched.
				CheckRequestSuccess(requestResult);
			}
			else
			{
				// A failed list request is reported with the server's own error code, not R0002.
				Error(result.statusCode, result.errorCode);
			}
		}

		#endregion

		/***************************************/
		// 結果なしで呼び出し元へ返す
		/***************************************/
		private void NullRetrunCallback(NetworkAPI returnAPI)
		{
			// Gives the waiting caller an empty answer: null for data callbacks, false for
			// success-flag callbacks, and CommunicationError for the login chain. An API without a
			// case notifies nobody. In every case _status becomes ConnectingEnd, so Update
			// finishes the request and runs _endGameNetworkCallback.
			switch(returnAPI)
			{
			case NetworkAPI.ServiceVersion:
				if(_gameNetworkHandler._responseGetServiceVersionCallback != null) { _gameNetworkHandler._responseGetServiceVersionCallback(null); }
				break;

			// Every step of the login chain reports through the single login callback.
			case NetworkAPI.SessionCreate:
			case NetworkAPI.SessionGateway:
			case NetworkAPI.SessionUpdate:
			case NetworkAPI.UserSystemExist:
			case NetworkAPI.UserSystemCreate:
			case NetworkAPI.UserSystemLogin:
				if(_gameNetworkHandler._responseLoginCallback != null) { _gameNetworkHandler._responseLoginCallback(LoginStatus.CommunicationError); }
				break;

			// Write APIs that answer with a success flag all share _responseIsSuccessCallback, so
			// whichever one is current receives false.
			case NetworkAPI.UserDungeonStart:
			case NetworkAPI.UserSystemBirth:
			case NetworkAPI.UserSystemDevice:
			case NetworkAPI.UserInfoUpdate:
			case NetworkAPI.UserProfileSolcheUpdate:
			case NetworkAPI.UserPartyListUpdate:
			case NetworkAPI.UserProfileCharaUpdate:
			case NetworkAPI.UserFollowDelete:
			case NetworkAPI.UserCharaLock:
			case NetworkAPI.UserEquipmentLock:
			case NetworkAPI.UserTutorialProgressUpdate:
			case NetworkAPI.UserAreaPrologueUpdate:
			case NetworkAPI.UserRestaurantMyshareFoodUpdate:
			case NetworkAPI.UserFollowLocationRegist:
			case NetworkAPI.CoinUpdateAndroid:
			case NetworkAPI.UserRestaurantStart:
			case NetworkAPI.UserTutorialEndflagUpdate:
			case NetworkAPI.UserSolcheRequestReward:
			case NetworkAPI.UserSolcheRequestCancel:
			case NetworkAPI.UserInfoBridgeRegistUpdate:
			case NetworkAPI.UserDungeonPlay:
			case NetworkAPI.UserOncedayDungeonUnlock:
				if(_gameNetworkHandler._responseIsSuccessCallback != null) { _gameNetworkHandler._responseIsSuccessCallback(false); }
				break;

			case NetworkAPI.UserPartyList:
				if(_gameNetworkHandler._responseGetPartyDataCallback != null) { _gameNetworkHandler._responseGetPartyDataCallback(null); }
				break;

			case NetworkAPI.AssetVersion:
				if(_gameNetworkHandler._responseGetAssetVersionCallback != null) { _gameNetworkHandler._responseGetAssetVersionCallback(null); }
				break;

			case NetworkAPI.UserAreaList:
				if(_gameNetworkHandler._responseGetAreaListCallback != null) { _gameNetworkHandler._responseGetAreaListCallback(null); }
				break;

			case NetworkAPI.UserDungeonList:
				if(_gameNetworkHandler._responseGetDungeonListCallback != null) { _gameNetworkHandler._responseGetDungeonListCallback(null); }
				break;

			case NetworkAPI.UserProfile:
				if(_gameNetworkHandler._responseGetProfileDataCallback != null) { _gameNetworkHandler._responseGetProfileDataCallback(null); }
				break;

			case NetworkAPI.UserHelperList:
				if(_gameNetworkHandler._responseGetHelperDataCallback != null) { _gameNetworkHandler._responseGetHelperDataCallback(null); }
				break;

			case NetworkAPI.UserFollowAdd:
				if(_gameNetworkHandler._responseRegisterFollowCallback != null) { _gameNetworkHandler._responseRegisterFollowCallback(null); }
				break;

			case NetworkAPI.UserPlayer:
				if(_gameNetworkHandler._responseGetPlayerDataCallback != null) { _gameNetworkHandler._responseGetPlayerDataCallback(null); }
				break;

			case NetworkAPI.UserFollowList:
				if(_gameNetworkHandler._responseGetFollowListCallback != null) { _gameNetworkHandler._responseGetFollowListCallback(null); }
				break;

			case NetworkAPI.UserRestaurantUpdate:
				if(_gameNetworkHandler._responseGetRestaurantEarningsCallback != null) { _gameNetworkHandler._responseGetRestaurantEarningsCallback(null); }
				break;

			case NetworkAPI.UserRestaurantReward:
				if(_gameNetworkHandler._responseReceiveRestaurantEarningsCallback != null) { _gameNetworkHandler._responseReceiveRestaurantEarningsCallback(null); }
				break;

			case NetworkAPI.UserShareFoodList:
				if(_gameNetworkHandler._responseGetOtherShareFoodListCallback != null) { _gameNetworkHandler._responseGetOtherShareFoodListCallback(null); }
				break;

			case NetworkAPI.UserFollowerList:
				if(_gameNetworkHandler._responseGetFollowerListCallback != null) { _gameNetworkHandler._responseGetFollowerListCallback(null); }
				break;

			case NetworkAPI.UserIngredientHarvestUpdate:
				if(_gameNetworkHandler._responseGetHarvestIngredientListCallback != null) { _gameNetworkHandler._responseGetHarvestIngredientListCallback(null); }
				break;

			case NetworkAPI.UserIngredientHarvestReward:
				if(_gameNetworkHandler._responseReceiveHarvestIngredientCallback != null) { _gameNetworkHandler._responseReceiveHarvestIngredientCallback(null); }
				break;

			case NetworkAPI.UserMyshareFoodList:
				if(_gameNetworkHandler._responseGetMyshareFoodDataCallback != null) { _gameNetworkHandler._responseGetMyshareFoodDataCallback(null); }
				break;

			case NetworkAPI.UserMyshareFoodReward:
				if(_gameNetworkHandler._responseReceiveShareFoodRewardCallback != null) { _gameNetworkHandler._responseReceiveShareFoodRewardCallback(null); }
				break;

			case NetworkAPI.UserDungeonHierarchy:
				if(_gameNetworkHandler._responseGetHierarchyDataCallback != null) { _gameNetworkHandler._responseGetHierarchyDataCallback(null); }
				break;

			case NetworkAPI.UserGachaList:
				if(_gameNetworkHandler._responseGetGachaListCallback != null) { _gameNetworkHandler._responseGetGachaListCallback(null); }
				break;

			case NetworkAPI.UserGachaGemTry:
				if(_gameNetworkHandler._responseTryGachaGemCallback != null) { _gameNetworkHandler._responseTryGachaGemCallback(null); }
				break;

			case NetworkAPI.UserGachaTicketTry:
				if(_gameNetworkHandler._responseTryGachaTicketCallback != null) { _gameNetworkHandler._responseTryGachaTicketCallback(null); }
				break;

			case NetworkAPI.UserIngredientSale:
				if(_gameNetworkHandler._responseSaleIngredientCallback != null) { _gameNetworkHandler._responseSaleIngredientCallback(null); }
				break;

			case NetworkAPI.UserRestaurantAutoskillUpdate:
				if(_gameNetworkHandler._responseUpdateCharaAutoskillCallback != null) { _gameNetworkHandler._responseUpdateCharaAutoskillCallback(null); }
				break;

			case NetworkAPI.UserRestaurantPermitfoodEat:
				if(_gameNetworkHandler._responseCookingPermitFoodCallback != null) { _gameNetworkHandler._responseCookingPermitFoodCallback(null); }
				break;

			case NetworkAPI.UserRestaurantFoodEat:
				if(_gameNetworkHandler._responseCookingNormalFoodCallback != null) { _gameNetworkHandler._responseCookingNormalFoodCallback(null); }
				break;

			case NetworkAPI.UserDungeonExit:
				if(_gameNetworkHandler._responseExitDungeonCallback != null) { _gameNetworkHandler._responseExitDungeonCallback(null); }
				break;

			case NetworkAPI.UserInfo:
				if(_gameNetworkHandler._responseGetUserInfoCallback != null) { _gameNetworkHandler._responseGetUserInfoCallback(null); }
				break;

			case NetworkAPI.UserAccount:
				if(_gameNetworkHandler._responseGetAccountDataCallback != null) { _gameNetworkHandler._responseGetAccountDataCallback(null); }
				break;

			case NetworkAPI.UserShareFoodEat:
				if(_gameNetworkHandler._responseEatShareFoodCallback != null) { _gameNetworkHandler._responseEatShareFoodCallback(null); }
				break;

			case NetworkAPI.TableLuckyBonus:
				if(_gameNetworkHandler._responseGetLuckyBonusDataCallback != null) { _gameNetworkHandler._responseGetLuckyBonusDataCallback(null); }
				break;

			case NetworkAPI.InfoList:
				if(_gameNetworkHandler._responseGetInfoListCallback != null) { _gameNetworkHandler._responseGetInfoListCallback(null); }
				break;

			case NetworkAPI.InfoDetail:
				if(_gameNetworkHandler._responseGetInfoDetailCallback != null) { _gameNetworkHandler._responseGetInfoDetailCallback(null); }
				break;

			case NetworkAPI.UserDungeonRetry:
				if(_gameNetworkHandler._responseRetryDungeonCallback != null) { _gameNetworkHandler._responseRetryDungeonCallback(null); }
				break;

			case NetworkAPI.UserBonusLogin:
				if(_gameNetworkHandler._responseReceiveLoginBonusCallback != null) { _gameNetworkHandler._responseReceiveLoginBonusCallback(null); }
				break;

			case NetworkAPI.UserFollowLocationSearch:
				if(_gameNetworkHandler._responseSearchGPSCallback != null) { _gameNetworkHandler._responseSearchGPSCallback(null); }
				break;

			case NetworkAPI.UserCharaList:
				if(_gameNetworkHandler._responseGetCharaListCallback != null) { _gameNetworkHandler._responseGetCharaListCallback(null); }
				break;

			case NetworkAPI.UserCharaListDetail:
				if(_gameNetworkHandler._responseGetCharaDetailCallback != null) { _gameNetworkHandler._responseGetCharaDetailCallback(null); }
				break;

			case NetworkAPI.UserEquipmentList:
				if(_gameNetworkHandler._responseGetEquipmentListCallback != null) { _gameNetworkHandler._responseGetEquipmentListCallback(null); }
				break;

			case NetworkAPI.UserEquipmentListDetail:
				if(_gameNetworkHandler._responseGetEquipmentDetailCallback != null) { _gameNetworkHandler._responseGetEquipmentDetailCallback(null); }
				break;

			case NetworkAPI.UserIngredientList:
				if(_gameNetworkHandler._responseGetIngredientListCallback != null) { _gameNetworkHandler._responseGetIngredientListCallback(null); }
				break;

			case NetworkAPI.UserCookwareList:
				if(_gameNetworkHandler._responseGetCookwareListCallback != null) { _gameNetworkHandler._responseGetCookwareListCallback(null); }
				break;

			case NetworkAPI.UserGoodsList:
				if(_gameNetworkHandler._responseGetGoodsListCallback != null) { _gameNetworkHandler._responseGetGoodsListCallback(null); }
				break;

			case NetworkAPI.UserRestaurant:
				if(_gameNetworkHandler._responseGetRestaurantDataCallback != null) { _gameNetworkHandler._responseGetRestaurantDataCallback(null); }
				break;

			case NetworkAPI.UserPresentBoxList:
				if(_gameNetworkHandler._responseGetPresentDataCallback != null) { _gameNetworkHandler._responseGetPresentDataCallback(null); }
				break;

			case NetworkAPI.UserPresentBoxGold:
				if(_gameNetworkHandler._responseReceivePresentGoldCallback != null) { _gameNetworkHandler._responseReceivePresentGoldCallback(null); }
				break;

			case NetworkAPI.UserPresentBoxGem:
				if(_gameNetworkHandler._responseReceivePresentGemCallback != null) { _gameNetworkHandler._responseReceivePresentGemCallback(null); }
				break;

			case NetworkAPI.UserPresentBoxGoods:
				if(_gameNetworkHandler._responseReceivePresentGoodsCallback != null) { _gameNetworkHandler._responseReceivePresentGoodsCallback(null); }
				break;

			case NetworkAPI.UserPresentBoxChara:
				if(_gameNetworkHandler._responseReceivePresentCharaCallback != null) { _gameNetworkHandler._responseReceivePresentCharaCallback(null); }
				break;

			case NetworkAPI.UserPresentBoxEquipment:
				if(_gameNetworkHandler._responseReceivePresentEquipmentCallback != null) { _gameNetworkHandler._responseReceivePresentEquipmentCallback(null); }
				break;

			case NetworkAPI.UserPresentBoxIngredient:
				if(_gameNetworkHandler._responseReceivePresentIngredientCallback != null) { _gameNetworkHandler._responseReceivePresentIngredientCallback(null); }
				break;

			case NetworkAPI.UserPresentBoxCookware:
				if(_gameNetworkHandler._responseReceivePresentCookwareCallback != null) { _gameNetworkHandler._responseReceivePresentCookwareCallback(null); }
				break;

			case NetworkAPI.UserPresentBoxFoodEat:
				if(_gameNetworkHandler._responseReceivePresentFoodEatCallback != null) { _gameNetworkHandler._responseReceivePresentFoodEatCallback(null); }
				break;

			case NetworkAPI.CoinGet:
				if(_gameNetworkHandler._responseGetGemDataCallback != null) { _gameNetworkHandler._responseGetGemDataCallback(null); }
				break;

			case NetworkAPI.CoinSummary:
				if(_gameNetworkHandler._responseGetGemSummaryCallback != null) { _gameNetworkHandler._responseGetGemSummaryCallback(null); }
				break;

			case NetworkAPI.CoinCesalimit:
				if(_gameNetworkHandler._responseGetCesaLimitCallback != null) { _gameNetworkHandler._responseGetCesaLimitCallback(null); }
				break;

			case NetworkAPI.CoinCreate:
				if(_gameNetworkHandler._responseCreateGemPurchaseCallback != null) { _gameNetworkHandler._responseCreateGemPurchaseCallback(null); }
				break;

			case NetworkAPI.CoinUpdateIos:
				if(_gameNetworkHandler._responseUpdateGemPurchaseIosCallback != null) { _gameNetworkHandler._responseUpdateGemPurchaseIosCallback(null); }
				break;

			case NetworkAPI.UserPremiumPointList:
				if(_gameNetworkHandler._responseGetPremiumPointPrizeListCallback != null) { _gameNetworkHandler._responseGetPremiumPointPrizeListCallback(null); }
				break;

			case NetworkAPI.UserPremiumPointExchange:
				if(_gameNetworkHandler._responseExchangePremiumPointPrizeCallback != null) { _gameNetworkHandler._responseExchangePremiumPointPrizeCallback(null); }
				break;

			case NetworkAPI.UserSystemGet:
				if(_gameNetworkHandler._responseGetUserDataCallback != null) { _gameNetworkHandler._responseGetUserDataCallback(null); }
				break;

			case NetworkAPI.UserTutorial:
				if(_gameNetworkHandler._responseGetTutorialDataCallback != null) { _gameNetworkHandler._responseGetTutorialDataCallback(null); }
				break;

			case NetworkAPI.UserSolcheRequestList:
				if(_gameNetworkHandler._responseGetSolcheRequestDataCallback != null) { _gameNetworkHandler._responseGetSolcheRequestDataCallback(null); }
				break;

			case NetworkAPI.UserGoodsExchange:
				if(_gameNetworkHandler._responseExchangeShopGoodsCallback != null) { _gameNetworkHandler._responseExchangeShopGoodsCallback(null); }
				break;

			case NetworkAPI.UserFollower:
				if(_gameNetworkHandler._responseGetFollowerNumCallback != null) { _gameNetworkHandler._responseGetFollowerNumCallback(null); }
				break;

			case NetworkAPI.UserRankingList:
				if(_gameNetworkHandler._responseGetRankingDataCallback != null) { _gameNetworkHandler._responseGetRankingDataCallback(null); }
				break;

			case NetworkAPI.UserRankingNormal:
				if(_gameNetworkHandler._responseGetNormalRankingCallback != null) { _gameNetworkHandler._responseGetNormalRankingCallback(null); }
				break;

			case NetworkAPI.UserRankingNormalResult:
				if(_gameNetworkHandler._responseGetNormalRankingResultCallback != null) { _gameNetworkHandler._responseGetNormalRankingResultCallback(null); }
				break;

			case NetworkAPI.UserRankingEvent:
				if(_gameNetworkHandler._responseGetEventRankingCallback != null) { _gameNetworkHandler._responseGetEventRankingCallback(null); }
				break;

			case NetworkAPI.UserRankingEventResult:
				if(_gameNetworkHandler._responseGetEventRankingResultCallback != null) { _gameNetworkHandler._responseGetEventRankingResultCallback(null); }
				break;

			case NetworkAPI.UserEventList:
				if(_gameNetworkHandler._responseGetEventDataCallback != null) { _gameNetworkHandler._responseGetEventDataCallback(null); }
				break;

			case NetworkAPI.UserCharaSale:
				if(_gameNetworkHandler._responseSalePossessionsCallback != null) { _gameNetworkHandler._responseSalePossessionsCallback(null); }
				break;

			case NetworkAPI.ServiceInfo:
				if(_gameNetworkHandler._responseGetServiceInfoCallback != null) { _gameNetworkHandler._responseGetServiceInfoCallback(null); }
				break;
			}

			// Skips the success steps and goes straight to waiting for the overlay to disappear.
			_status = GameNetworkStatus.ConnectingEnd;
		}
		
		/// <summary>
		/// Arguments of the latest request for each API. Reconnect and the cache builders read
		/// them, and the success handlers clear them.
		/// </summary>
		public GameNetworkReconnectData _reconnectData;
		
		private bool _isInitialize = false;

		/// <summary>
		/// Current step of the request (see GameNetworkStatus). Public, and read by the static
		/// queries below.
		/// </summary>
		public GameNetworkStatus _status;
		/// <summary>
		/// API of the request in flight. The error behaviors retry it, ServerSuccess replays its
		/// handler, and NullRetrunCallback answers its caller.
		/// </summary>
		public NetworkAPI _currentAPI;
		/// <summary>
		/// Extra selector from EntryRequest. Zero versus non-zero chooses the cache written by
		/// ResponseUserPlayer and by ResponseUserMyshareFoodList.
		/// </summary>
		public int _currentAPIInfo;

		/// <summary>
		/// Overlay shown while a request runs: Mask maps to DispType.Mask, Plane to DispType.Tips,
		/// and None shows nothing. Normal, CONNECTING, Off and CONNECTING_WINDOWOFF are aliases of
		/// these values.
		/// </summary>
		public enum ConnectingWindowType
		{
			Mask						= 0,
			Plane						= 1,
			None						= 2,
			Normal						= Mask,
			Off							= None,
			CONNECTING					= Normal,
			CONNECTING_WINDOWOFF		= Off,
		}
		/// <summary>
		/// Kept across requests. ShowConnectingWindowExternal resets it to Mask.
		/// </summary>
		public ConnectingWindowType _connectingWindowType;

		//時間のチェック
		private DateTime DefaultDateTime = new DateTime(0);
		/// <summary>
		/// Server time of the latest response that carried one. DateTime(0) means none has arrived
		/// yet.
		/// </summary>
		private DateTime _lastConnectingTime = new DateTime(0);
		/// <summary>
		/// Time.realtimeSinceStartup at the moment _lastConnectingTime was recorded, or at the last
		/// resume.
		/// </summary>
		private float _lastConnectingTimeNowTime;
		/// <summary>
		/// Set by DateCheck when a response's date is later than the previous one. Cleared by
		/// ShowDateChangeWindow or ClearDateChange.
		/// </summary>
		private bool _dateChangeFlag = false;
		
		/// <summary>
		/// Device clock reading taken at pause, at resume and in DateCheck. The resume handler
		/// measures the length of the pause from it.
		/// </summary>
		private DateTime _pauseStartDateTime = new DateTime(0);
		
		/// <summary>
		/// Seconds added to _lastConnectingTime on top of the real time since
		/// _lastConnectingTimeNowTime. It grows on pause and resume, and DateCheck resets it.
		/// </summary>
		private float _offsetConnectingTime;
		
		/// <summary>
		/// Holds the one-shot callbacks of waiting callers. Replacing it with a new instance
		/// discards all of them at once.
		/// </summary>
		public GameNetworkHandler _gameNetworkHandler;

		public delegate void EndGameNetworkCallback();
		/// <summary>
		/// Runs once when Update reaches End, then is cleared.
		/// </summary>
		public EndGameNetworkCallback _endGameNetworkCallback;

		/// <summary>
		/// Keeps GetNowTime advancing through pauses. On pause, the real time since the last sync
		/// is moved into the offset. On resume, the paused span measured by the device clock is
		/// added and the real-time base moves to the present, so neither interval counts twice. For
		/// example: sync at realtime 100 s and pause at 130 s gives an offset of 30; resuming 600 s
		/// later gives 630 from the resume point.
		/// </summary>
		private void OnApplicationPause(bool pauseStatus)
		{
			Evlalin.Debug.Log("OnApplicationPause(" + pauseStatus.ToString() + ")");

			if(pauseStatus)
			{
				_pauseStartDateTime = DateTime.Now;
				_offsetConnectingTime += Time.realtimeSinceStartup - _lastConnectingTimeNowTime;
			}
			else
			{
				DateTime nowDateTime = DateTime.Now;
				TimeSpan pauseSpan = nowDateTime - _pauseStartDateTime;

				// 端末時刻が巻き戻った場合は加算しない
				if(pauseSpan.TotalSeconds >= 0)
				{
					// A negative span would make the clock run backward, so it is dropped instead.
					_offsetConnectingTime += (float)pauseSpan.TotalSeconds;
				}

				// Rebasing here keeps the real time before the pause, already folded into the
				// offset, from being counted a second time.
				_lastConnectingTimeNowTime = Time.realtimeSinceStartup;
				_pauseStartDateTime = nowDateTime;
			}
		}

		public void Awake()
		{
			// Runs first because it creates _windowManager, which the lines below use.
			ErrorInitialize();
			
			_connectingWindowType = ConnectingWindowType.Mask;
			
			// シーンが変わっても、オブジェクト生存
			DontDestroyOnLoad(gameObject);
			// Keeps the window tree across scene loads as well, so error windows can open in any
			// scene.
			_windowManager.DontDestroyTreeObject();
			
			_reconnectData = new GameNetworkReconnectData();
			_gameNetworkHandler = new GameNetworkHandler();
		}
		
		/// <summary>
		/// Advances one step per frame. States without a case, Idol and ErrorWindowWait among them,
		/// wait for outside calls. Opening and closing the overlay can take several frames:
		/// ShowConnectingWindow returns false until the overlay matches, and ErrorWindowStart and
		/// ConnectingEnd wait until the loading class reports no active connecting window.
		/// </summary>
		public void Update()
		{
			switch(_status)
			{
			case GameNetworkStatus.Start:
				// Moves on only once the requested overlay is actually up. Until then it tries
				// again every frame.
				if(ShowConnectingWindow()) { _status = GameNetworkStatus.ConnectingWait; }
				break;
			case GameNetworkStatus.ConnectingWait:
				break;
				
			case GameNetworkStatus.ResponseSuccess:
				// A single-frame step between the handler's success and the closing of the
				// overlay.
				_status = GameNetworkStatus.NextConnectingWait;
				break;
			
			case GameNetworkStatus.ResponseError:
				// The overlay is closed before ErrorWindowStart can show the error window.
				if(CloseConnectingWindow()) { _status = GameNetworkStatus.ErrorWindowStart; }
				break;
				
			case GameNetworkStatus.ErrorWindowStart:
				if(!SceneManager.GetInstance().GetLoadingClass().IsConnectingWindowActive())
				{
					// Reads the window type, behavior and texts that ErrorBranch prepared.
					ShowErrorWindow();
					_status = GameNetworkStatus.ErrorWindowWait;
				}
				break;
				
			case GameNetworkStatus.NextConnectingWait:
				if(CloseConnectingWindow()) { _status = GameNetworkStatus.ConnectingEnd; }
				break;
				
			case GameNetworkStatus.ConnectingEnd:
				if(!SceneManager.GetInstance().GetLoadingClass().IsConnectingWindowActive())
				{
					_status = GameNetworkStatus.End;
				}
				break;
				
			case GameNetworkStatus.End:
				_status = GameNetworkStatus.Idol;
				// _loginAfterConnecting is cleared only here, so it covers the whole request,
				// including any resend.
				_loginAfterConnecting = false;
				
				if(_endGameNetworkCallback != null)
				{
					_endGameNetworkCallback();
					// Cleared after the call, so each registered callback runs at most once. A
					// callback that registers another one from inside itself has it erased by this
					// line.
					_endGameNetworkCallback = null;
				}

				break;
			}
		}

		/// <summary>
		/// Records which API is running. Error handling and NullRetrunCallback read it, and info
		/// defaults to 0.
		/// </summary>
		public void EntryRequest(NetworkAPI API, int info = 0)
		{
			_currentAPI = API;
			_currentAPIInfo = info;
		}

		/// <summary>
		/// Called with the result of sending a request. If more than one connection is open, the
		/// handler is replaced, which drops all pending callbacks, and C9999 is raised. A request
		/// that was sent sets Start so Update shows the overlay. A send failure maps Error and None
		/// to L0001 and ArgumentMismatch to S0001.
		/// </summary>
		public bool CheckRequestSuccess(NetworkCommand.RequestResult result)
		{
			// Only logs a warning; execution continues with the checks below.
			if(_status == GameNetworkStatus.Start)
			{
				Evlalin.Debug.LogWarning("２重に通信を実行しようとしています！");
			}

			if(NetworkManager.GetConnectionCount() > 1)
			{
				Evlalin.Debug.LogWarning("２重に通信を実行しようとしています！");
				_gameNetworkHandler = new GameNetworkHandler();
				// 中でエラー判定をしない、できない場合があるのでここで回収
				Error(StatusCode.BadRequest.ToString(), "C9999");
				// The second connection is not tracked, and the caller learns that it failed.
				return false;
			}

			if(result.success)
			{
				_status = GameNetworkStatus.Start;
				return true;
			}

			switch(result.errorCode)
			{
			case NetworkCommand.RequestError.None:
			case NetworkCommand.RequestError.Error:
				Error(StatusCode.BadRequest.ToString(), "L0001");
				break;

			case NetworkCommand.RequestError.ArgumentMismatch:
				Error(StatusCode.BadRequest.ToString(), "S0001");
				break;
			}
			
			return false;
		}
		
		/// <summary>
		/// Treats DateTime(0) as "no time" and ignores it. Only calendar days are compared: a
		/// response stamped 00:05 after one stamped 23:50 the day before sets the flag, while a
		/// later time on the same day does not. Once the flag is set it is not rechecked, but the
		/// sync point still moves forward.
		/// </summary>
		private void DateCheck(DateTime connectingTime)
		{
			if(connectingTime != DefaultDateTime)
			{
				if(!_dateChangeFlag && _lastConnectingTime != DefaultDateTime)
				{
					if(_lastConnectingTime.Date.CompareTo(connectingTime.Date) < 0)
					{
						_dateChangeFlag = true;
					}
				}

				// Each sync zeroes the offset and rebases both the real-time anchor and the pause
				// anchor, so GetNowTime restarts from the server's own time.
				_lastConnectingTime = connectingTime;
				_lastConnectingTimeNowTime = Time.realtimeSinceStartup;
				_offsetConnectingTime = 0;
				
				_pauseStartDateTime = DateTime.Now;
			}
		}
		
		/// <summary>
		/// Resets the per-day state in the same order as ClearDateChange, then reloads MainScene.
		/// The gacha check uses GetNowTime, which is built from the latest server time.
		/// </summary>
		private void ChangeMainScene()
		{
			// キャッシュデータのクリア
			ClearAllCacheData();
			
			// メインシーンにて受け取り可能かのフラグを初期化
			PlayData.MenuData.MainInfo mainInfo = PlayData.MenuData.GetMainInfo();
			mainInfo.isReceivedMainSceneTodaysOnceOnly = false;
			PlayData.MenuData.SetMainInfo(mainInfo);
			
			// ガチャデータの日替わり判定、切り替え
			PlayData.MenuData.GachaInfo gachaInfo = PlayData.MenuData.GetGachaInfo();
			gachaInfo.CheckDailyLimitedGacha(GetNowTime());
			PlayData.MenuData.SetGachaInfo(gachaInfo);

			// 豆単ダンジョン入場フラグをリセット
			PlayData.MenuData.SelectAreaDungeonInfo selectAreaDungeonInfo = PlayData.MenuData.GetSelectAreaDungeon();
			selectAreaDungeonInfo.SetOncedayDungeonPlay(false);
			PlayData.MenuData.SetSelectAreaDungeonInfo(selectAreaDungeonInfo);

			// Loads MainScene after the per-day data above has been reset.
			SceneManager.GetInstance().LoadNewSceneOnBaseLevel("MainScene", true, true);
		}
		
		public static void Initialize()
		{
			// Fetches the singleton instance and sets _isInitialize. Repeated calls change
			// nothing.
			GameNetworkManager instance = SingletonMonoBehaviour<GameNetworkManager>.Instance;
			
			if(!instance._isInitialize)
			{
				instance._isInitialize = true;
			}
		}
		
		//
		// ●ネットワークが動いているか
		//
		public static bool IsGameNetworkManagerActive()
		{
			GameNetworkManager instance = SingletonMonoBehaviour<GameNetworkManager>.Instance;
			
			// Any state except Idol counts as active, including an error window left open after
			// maintenance or a ban.
			return instance._status != GameNetworkStatus.Idol;
		}
		
		//
		// ●ネットワーク中
		//
		public static bool IsConnecting()
		{
			GameNetworkManager instance = SingletonMonoBehaviour<GameNetworkManager>.Instance;
			
			// True only in ConnectingWait. Start, before the overlay is up, and the closing steps
			// return false.
			return instance._status == GameNetworkStatus.ConnectingWait;
		}
		
		//
		// ●日付変わったウィンドウは出ているか
		//
		public static bool ShowDateChangeWindow()
		{
			// Shows the day-change window directly, bypassing Update and leaving _status
			// untouched. The flag is cleared at once, so a second call returns false.
			GameNetworkManager instance = SingletonMonoBehaviour<GameNetworkManager>.Instance;
			
			if(instance._dateChangeFlag)
			{
				instance.ErrorBehaviorDateChange();
				instance.ShowErrorWindow();
				instance._dateChangeFlag = false;
				return true;
			}
			
			return false;
		}
		
		//
		// ●日付変わったので捨てます
		//
		public static bool ClearDateChange()
		{
			// Does the same per-day reset as ChangeMainScene, without the window or the scene
			// load. It returns whether a day change was pending.
			GameNetworkManager instance = SingletonMonoBehaviour<GameNetworkManager>.Instance;
			
			if(instance._dateChangeFlag)
			{
				ClearAllCacheData();

				PlayData.MenuData.MainInfo mainInfo = PlayData.MenuData.GetMainInfo();
				mainInfo.isReceivedMainSceneTodaysOnceOnly = false;
				PlayData.MenuData.SetMainInfo(mainInfo);

				PlayData.MenuData.GachaInfo gachaInfo = PlayData.MenuData.GetGachaInfo();
				gachaInfo.CheckDailyLimitedGacha(GetNowTime());
				PlayData.MenuData.SetGachaInfo(gachaInfo);
				
				// 豆単ダンジョン入場フラグをリセット
				PlayData.MenuData.SelectAreaDungeonInfo selectAreaDungeonInfo = PlayData.MenuData.GetSelectAreaDungeon();
				selectAreaDungeonInfo.SetOncedayDungeonPlay(false);
				PlayData.MenuData.SetSelectAreaDungeonInfo(selectAreaDungeonInfo);

				instance._dateChangeFlag = false;

				return true;
			}
			
			return false;
		}
		
		public DateTime GetLastConnectingTime()
		{
			// Last server time received, or DateTime(0) before any has arrived.
			return _lastConnectingTime;
		}
		
		public static DateTime GetNowTime()
		{
			GameNetworkManager instance = SingletonMonoBehaviour<GameNetworkManager>.Instance;
			
			// Server time at the last sync, plus the pause-adjusted offset, plus the real time
			// since the base. For example, a sync at 12:00:00 with base realtime 50 s, offset 0
			// and realtime now 170 s gives 12:02:00. Before any sync it counts up from
			// DateTime(0).
			return instance._lastConnectingTime.AddSeconds(instance._offsetConnectingTime + (Time.realtimeSinceStartup - instance._lastConnectingTimeNowTime));
		}
		
		public static MinoType.WeekType GetNowWeekType()
		{
			int weekTypeInt = (int)GetNowTime().DayOfWeek;
			
			// DayOfWeek runs from Sunday = 0 to Saturday = 6, so WeekType receives 1 for Sunday
			// through 7 for Saturday.
			return (MinoType.WeekType)(weekTypeInt + 1);
		}
		
		public static void ClearAllCacheData()
		{
			// One static entry point, so the error behaviors and the day-change code clear the
			// same cache.
			GameNetworkCacheData.CacheClear();
		}

		public static void ShowConnectingWindowExternal()
		{
			GameNetworkManager instance = SingletonMonoBehaviour<GameNetworkManager>.Instance;
			
			// Also changes the overlay type for later requests to Mask.
			instance._connectingWindowType = ConnectingWindowType.Mask;
			instance.ShowConnectingWindow();
		}
		
		public static void CloseConnectingWindowExternal()
		{
			GameNetworkManager instance = SingletonMonoBehaviour<GameNetworkManager>.Instance;
			
			// Does nothing while a request is in progress, so an outside call cannot remove the
			// overlay that a running request is using.
			if(instance._status == GameNetworkStatus.Idol)
			{
				SceneManager.GetInstance().GetLoadingClass().CloseConnecting(LoadingAdditiveScene.DispType.Mask);
			}
		}

		/// <summary>
		/// Sets ResponseError before branching, so behaviors that need a different state can
		/// overwrite it: Login parks at ErrorWindowWait, and ServerSuccess replays a handler that
		/// sets ResponseSuccess.
		/// </summary>
		private void Error(string statusCode, string errorCode)
		{
			_status = GameNetworkStatus.ResponseError;
			ErrorBranch(statusCode, errorCode);
		}

		/// <summary>
		/// Returns true once the requested overlay is showing. With no overlay active, it opens one
		/// and returns true. With an overlay active, it returns true only if its DispType matches,
		/// and None always matches; otherwise it returns false and Update tries again next frame.
		/// </summary>
		private bool ShowConnectingWindow()
		{			
			if(!SceneManager.GetInstance().GetLoadingClass().IsConnectingWindowActive())
			{
				switch(_connectingWindowType)
				{
				case ConnectingWindowType.Mask:
					SceneManager.GetInstance().GetLoadingClass().ShowConnecting(LoadingAdditiveScene.DispType.Mask);
					break;
					
				case ConnectingWindowType.Plane:
					SceneManager.GetInstance().GetLoadingClass().ShowConnecting(LoadingAdditiveScene.DispType.Tips);
					break;
				
				case ConnectingWindowType.None:
					break;
				}
				return true;
			}
			else
			{
				switch(_connectingWindowType)
				{
				case ConnectingWindowType.Mask:
					if(SceneManager.GetInstance().GetLoadingClass().GetDispType() == LoadingAdditiveScene.DispType.Mask)
					{
						return true;
					}
					break;
					
				case ConnectingWindowType.Plane:
					if(SceneManager.GetInstance().GetLoadingClass().GetDispType() == LoadingAdditiveScene.DispType.Tips)
					{
						return true;
					}
					break;
					
				case ConnectingWindowType.None:
					return true;
				}
			}
			
			return false;
		}
		
		private bool CloseConnectingWindow()
		{			
			// Returns true in every case, so Update moves on in the same frame. The actual closing
			// is awaited by the IsConnectingWindowActive checks in ConnectingEnd and
			// ErrorWindowStart. With None, nothing is closed.
			if(_connectingWindowType != ConnectingWindowType.None)
			{
				switch(_connectingWindowType)
				{
				case ConnectingWindowType.Mask:
					SceneManager.GetInstance().GetLoadingClass().CloseConnecting(LoadingAdditiveScene.DispType.Mask);
					break;
					
				case ConnectingWindowType.Plane:
					SceneManager.GetInstance().GetLoadingClass().CloseConnecting(LoadingAdditiveScene.DispType.Tips);
					break;
				}
			}

			return true;
		}
		#region ■レスポンス
		
		public void ResponseServiceVersion(NetworkCommand.ResponseResult result, NetworkCommand.ResponseServiceVersion response)
		{
			// This pattern is shared by the handlers below. The && means int.Parse runs only after
			// success is true. On success, _status becomes ResponseSuccess before the callback
			// runs, so a caller that checks IsConnecting inside it already gets false.
			if(result.success && int.Parse(result.statusCode) == (int)StatusCode.OK)
			{
				_status = GameNetworkStatus.ResponseSuccess;
				
				if(_gameNetworkHandler._responseGetServiceVersionCallback != null) 
				{
					_gameNetworkHandler._responseGetServiceVersionCallback(new GameNetworkCommand.ResponseServiceVersion(response));
					// Cleared right after the call, so the callback fires once per request. A
					// callback that registers the same field for a follow-up request from inside
					// itself has it erased here.
					_gameNetworkHandler._responseGetServiceVersionCallback = null;
				}
			}
			else
			{
				Error(result.statusCode, result.errorCode);
			}

			// Runs after the callback, so a callback calling GetNowTime still sees the previous
			// sync. It also runs on failure, so an error response with a server time still moves
			// the clock.
			DateCheck(result.dateTime);
		}
		
		/*******************************************************************/
		// 初回API：レジュームなし
		/*******************************************************************/
		public void ResponseSessionCreate(NetworkCommand.ResponseResult result)
		{
			// First run of the login chain. Each step sends the next request itself instead of
			// finishing, and no callback fires until the last step.
			if(result.success && int.Parse(result.statusCode) == (int)StatusCode.Created)
			{
				NetworkCommand.RequestResult requestResult = Network.NetworkManager.RequestSessionGateway(Backup.BackupData.userInfo.GetUUID(), new Network.NetworkHandler.ResponseSessionGateway(ResponseSessionGateway));
				
				if(CheckRequestSuccess(requestResult))
				{
					// CheckRequestSuccess set Start. Overwriting it with ConnectingWait keeps
					// Update from opening the overlay again.
					_status = GameNetworkStatus.ConnectingWait;
				}
				
				// EntryRequest comes after the send, so _currentAPI names the step whose response
				// comes next, and a failure there retries through Reconnect's session cases.
				EntryRequest(NetworkAPI.SessionGateway);
			}
			else
			{
				Error(result.statusCode, result.errorCode);
			}

			DateCheck(result.dateTime);
		}
		
		private void ResponseSessionGateway(NetworkCommand.ResponseResult result)
		{
			if(result.success && int.Parse(result.statusCode) == (int)StatusCode.OK)
			{
				// The gateway succeeded (200), so the session refresh is sent the same way.
				NetworkCommand.RequestResult requestResult = Network.NetworkManager.RequestSessionUpdate(new Network.NetworkHandler.ResponseSessionUpdate(ResponseSessionUpdate));
				
				if(CheckRequestSuccess(requestResult))
				{
					_status = GameNetworkStatus.ConnectingWait;
				}
				
				EntryRequest(NetworkAPI.SessionUpdate);
			}
			else
			{
				Error(result.statusCode, result.errorCode);
			}

			DateCheck(result.dateTime);
		}
		
		private void ResponseSessionUpdate(NetworkCommand.ResponseResult result)
		{
			// Session refresh expects 202. Next comes the existence check, which decides between
			// login and registration.
			if(result.success && int.Parse(result.statusCode) == (int)StatusCode.Accepted)
			{
				NetworkCommand.RequestResult requestResult = Network.NetworkManager.RequestUserSystemExist(new Network.NetworkHandler.ResponseUserSystemExist(ResponseUserSystemExist));
				
				if(CheckRequestSuccess(requestResult))
				{
					_status = GameNetworkStatus.ConnectingWait;
				}
				
				EntryRequest(NetworkAPI.UserSystemExist);
			}
			else
			{
				Error(result.statusCode, result.errorCode);
			}

			DateCheck(result.dateTime);
		}
		
		public void ResponseUserSystemExist(NetworkCommand.ResponseResult result)
		{
			if(result.success)
			{
				if(int.Parse(result.statusCode) == (int)StatusCode.OK)
				{
					NetworkCommand.RequestResult requestResult = Network.NetworkManager.RequestUserSystemLogin(new Network.NetworkHandler.ResponseUserSystemLogin(ResponseUserSystemLogin));
					
					if(CheckRequestSuccess(requestResult))
					{
						_status = GameNetworkStatus.ConnectingWait;
					}
					
					EntryRequest(NetworkAPI.UserSystemLogin);
				}
				
				else if(int.Parse(result.statusCode) == 204)
				{
					// 204 means no account exists yet. The chain ends with UserUnRegistered
					// instead of a login, and the success path closes the overlay.
					_status = GameNetworkStatus.ResponseSuccess;
					
					if(_gameNetworkHandler._responseLoginCallback != null) 
					{
						_gameNetworkHandler._responseLoginCallback(LoginStatus.UserUnRegistered);
						_gameNetworkHandler._responseLoginCallback = null;
					}
				}
				else
				{
					// A success status other than 200 or 204 is handled as an error.
					Error(result.statusCode, result.errorCode);
				}
			}
			else
			{
				Error(result.statusCode, result.errorCode);
			}

			DateCheck(result.dateTime);
		}
		
		public void ResponseUserSystemLogin(NetworkCommand.ResponseResult result)
		{
			// Ends the chain with LoginSuccess. The notifications are re-registered after the
			// callback runs.
			if(result.success && int.Parse(result.statusCode) == (int)StatusCode.OK)
			{
				_status = GameNetworkStatus.ResponseSuccess;
				
				if(_gameNetworkHandler._responseLoginCallback != null) 
				{
					_gameNetworkHandler._responseLoginCallback(LoginStatus.LoginSuccess);
					_gameNetworkHandler._responseLoginCallback = null;
				}

				// ローカルのプッシュ通知を設定し直し
				Game.Utility.Plugin.SetLocalNotification(MinoType.LocalNotificationType.Logout3Days);
				Game.Utility.Plugin.SetLocalNotification(MinoType.LocalNotificationType.Logout7Days);
				Game.Utility.Plugin.SetLocalNotification(MinoType.LocalNotificationType.Logout14Days);
			}
			else
			{
				Error(result.statusCode, result.errorCode);
			}
			DateCheck(result.dateTime);
		}
		
		public void ResponseAssetVersion(NetworkCommand.ResponseResult result, NetworkCommand.ResponseAssetVersion response)
		{
			if(result.success && int.Parse(result.statusCode) == (int)StatusCode.OK)
			{
				_status = GameNetworkStatus.ResponseSuccess;
				
				if(_gameNetworkHandler._responseGetAssetVersionCallback != null) 
				{
					_gameNetworkHandler._responseGetAssetVersionCallback(new GameNetworkCommand.ResponseAssetVersion(response));
					_gameNetworkHandler._responseGetAssetVersionCallback = null;
				}
			}
			else
			{
				Error(result.statusCode, result.errorCode);
			}

			DateCheck(result.dateTime);
		}
		
		public void ResponseUserSystemCreate(NetworkCommand.ResponseResult result)
		{
			// After the account is created (201), the login request follows directly. The callers
			// get a single LoginSuccess from ResponseUserSystemLogin.
			if(result.success && int.Parse(result.statusCode) == (int)StatusCode.Created)
			{				
				NetworkCommand.RequestResult requestResult = Network.NetworkManager.RequestUserSystemLogin(new Network.NetworkHandler.ResponseUserSystemLogin(ResponseUserSystemLogin));
				
				if(CheckRequestSuccess(requestResult))
				{
					_status = GameNetworkStatus.ConnectingWait;
				}
				
				EntryRequest(NetworkAPI.UserSystemLogin);
			}
			else
			{
				Error(result.statusCode, result.errorCode);
			}

			DateCheck(result.dateTime);
		}
		
		public void ResponseUserSystemBirth(NetworkCommand.ResponseResult result)
		{
			// Write APIs answer 202 Accepted. The saved retry arguments are cleared only on
			// success, so a resend after a failure can still use them.
			if(result.success && int.Parse(result.statusCode) == (int)StatusCode.Accepted)
			{
				_status = GameNetworkStatus.ResponseSuccess;
				
				if(_gameNetworkHandler._responseIsSuccessCallback != null) 
				{
					_gameNetworkHandler._responseIsSuccessCallback(true);
					_gameNetworkHandler._responseIsSuccessCallback = null;
				}
				
				// 再接続用データクリア
				_reconnectData._requestUserSystemBirth.Clear();
			}
			else
			{
				Error(result.statusCode, result.errorCode);
			}

			DateCheck(result.dateTime);
		}
		
		public void ResponseUserSystemDevice(NetworkCommand.ResponseResult result)
		{
			// Same 202 pattern as UserSystemBirth; the saved device arguments are cleared on
			// success.
			if(result.success && int.Parse(result.statusCode) == (int)StatusCode.Accepted)
			{
				_status = GameNetworkStatus.ResponseSuccess;
				
				if(_gameNetworkHandler._responseIsSuccessCallback != null) 
				{
					_gameNetworkHandler._responseIsSuccessCallback(true);
					_gameNetworkHandler._responseIsSuccessCallback = null;
				}
				
				// 再接続用データクリア
				_reconnectData._requestUserSystemDevice.Clear();
			}
			else
			{
				Error(result.statusCode, result.errorCode);
			}

			DateCheck(result.dateTime);
		}
		
		public void ResponseUserInfoUpdate(NetworkCommand.ResponseResult result)
		{
			// Same 202 pattern for the user info update.
			if(result.success && int.Parse(result.statusCode) == (int)StatusCode.Accepted)
			{
				_status = GameNetworkStatus.ResponseSuccess;
				
				if(_gameNetworkHandler._responseIsSuccessCallback != null) 
				{
					_gameNetworkHandler._responseIsSuccessCallback(true);
					_gameNetworkHandler._responseIsSuccessCallback = null;
				}
				
				// 再接続用データクリア
				_reconnectData._requestUserInfoUpdate.Clear();
			}
			else
			{
				Error(result.statusCode, result.errorCode);
			}

			DateCheck(result.dateTime);
		}
		
		public void ResponseUserProfileSolcheUpdate(NetworkCommand.ResponseResult result)
		{
			// Same 202 pattern for the profile update.
			if(result.success && int.Parse(result.statusCode) == (int)StatusCode.Accepted)
			{
				_status = GameNetworkStatus.ResponseSuccess;
				
				if(_gameNetworkHandler._responseIsSuccessCallback != null) 
				{
					_gameNetworkHandler._responseIsSuccessCallback(true);
					_gameNetworkHandler._responseIsSuccessCallback = null;
				}
				
				// 再接続用データクリア
				_reconnectData._requestUserProfileSolcheUpdate.Clear();
			}
			else
			{
				Error(result.statusCode, result.errorCode);
			}

			DateCheck(result.dateTime);
		}
		
		public void ResponseUserPartyList(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserPartyList userPartyList)
		{
			// The callback and the cache each get their own wrapper built from the same response.
			if(result.success && int.Parse(result.statusCode) == (int)StatusCode.OK)
			{
				_status = GameNetworkStatus.ResponseSuccess;
				
				if(_gameNetworkHandler._responseGetPartyDataCallback != null) 
				{
					_gameNetworkHandler._responseGetPartyDataCallback(new GameNetworkCommand.ResponseUserPartyList(userPartyList));
					_gameNetworkHandler._responseGetPartyDataCallback = null;
				}
				
				GameNetworkCacheData._getPartyDataCache.Set(new GameNetworkCommand.ResponseUserPartyList(userPartyList));
			}
			else
			{
				Error(result.statusCode, result.errorCode);
			}

			DateCheck(result.dateTime);
		}
		
		public void ResponseUserAreaList(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserAreaList response)
		{
			// The area list is cached on success, so later reads can be answered from
			// GameNetworkCacheData.
			if(result.success && int.Parse(result.statusCode) == (int)StatusCode.OK)
			{
				_status = GameNetworkStatus.ResponseSuccess;
				
				if(_gameNetworkHandler._responseGetAreaListCallback != null) 
				{
					_gameNetworkHandler._responseGetAreaListCallback(new GameNetworkCommand.ResponseUserAreaList(response));
					_gameNetworkHandler._responseGetAreaListCallback = null;
				}
				
				// GetAreaDataキャッシュに残す
				GameNetworkCacheData._getAreaDataCache.Set(new GameNetworkCommand.ResponseUserAreaList(response));
			}
			else
			{
				Error(result.statusCode, result.errorCode);
			}

			DateCheck(result.dateTime);
		}
		
		public void ResponseUserDungeonList(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserDungeonList response)
		{
			// The dungeon list cache is keyed by the request that produced it.
			if(result.success && int.Parse(result.statusCode) == (int)StatusCode.OK)
			{
				_status = GameNetworkStatus.ResponseSuccess;
				
				if(_gameNetworkHandler._responseGetDungeonListCallback != null) 
				{
					_gameNetworkHandler._responseGetDungeonListCallback(new GameNetworkCommand.ResponseUserDungeonList(response));
					_gameNetworkHandler._responseGetDungeonListCallback = null;
				}
				
				// 渡された情報からリレーションのキャッシュを作る
				GameNetworkCacheData.CreateGetDungeonDataCache(_reconnectData._requestUserDungeonList.Get(), new GameNetworkCommand.ResponseUserDungeonList(response));
				
				_reconnectData._requestUserDungeonList.Clear();
			}
			else
			{
				Error(result.statusCode, result.errorCode);
			}

			DateCheck(result.dateTime);
		}
		
		public void ResponseUserDungeonStart(NetworkCommand.ResponseResult result)
		{
			// Dungeon start expects 202. It reports only a success flag and clears its saved
			// arguments.
			if(result.success && int.Parse(result.statusCode) == (int)StatusCode.Accepted)
			{
				_status = GameNetworkStatus.ResponseSuccess;
				
				if(_gameNetworkHandler._responseIsSuccessCallback != null) 
				{
					_gameNetworkHandler._responseIsSuccessCallback(true);
					_gameNetworkHandler._responseIsSuccessCallback = null;
				}
				
				// 再接続用データクリア
				_reconnectData._requestUserDungeonStart.Clear();
			}
			else
			{
				Error(result.statusCode, result.errorCode);
			}

			DateCheck(result.dateTime);
		}
		
		public void ResponseUserProfile(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserProfile UserProfile)
		{
			// The profile is cached after the callback runs.
			if(result.success && int.Parse(result.statusCode) == (int)StatusCode.OK)
			{
				_status = GameNetworkStatus.ResponseSuccess;
				
				if(_gameNetworkHandler._responseGetProfileDataCallback != null) 
				{
					_gameNetworkHandler._responseGetProfileDataCallback(new GameNetworkCommand.ResponseUserProfile(UserProfile));
					_gameNetworkHandler._responseGetProfileDataCallback = null;
				}
				
				// GetProfileDataキャッシュに残す
				GameNetworkCacheData._getProfileDataCache.Set(new GameNetworkCommand.ResponseUserProfile(UserProfile));
			}
			else
			{
				Error(result.statusCode, result.errorCode);
			}

			DateCheck(result.dateTime);
		}
		
		public void ResponseUserHelperList(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserHelperList userHelperList)
		{
			// The helper list is cached, and its saved request arguments are cleared afterwards.
			if(result.success && int.Parse(result.statusCode) == (int)StatusCode.OK)
			{
				_status = GameNetworkStatus.ResponseSuccess;
				
				if(_gameNetworkHandler._responseGetHelperDataCallback != null) 
				{
					_gameNetworkHandler._responseGetHelperDataCallback(new GameNetworkCommand.ResponseUserHelperList(userHelperList));
					_gameNetworkHandler._responseGetHelperDataCallback = null;
				}
				
				// GetHelperDataキャッシュに残す
				GameNetworkCacheData._getHelperDataCache.Set(new GameNetworkCommand.ResponseUserHelperList(userHelperList));
				
				_reconnectData._requestUserHelperList.Clear();
			}
			else
			{
				Error(result.statusCode, result.errorCode);
			}

			DateCheck(result.dateTime);
		}
		
		public void ResponseUserPartyListUpdate(NetworkCommand.ResponseResult result)
		{
			// After a write, caches that might hold stale data are dropped rather than updated.
			if(result.success && int.Parse(result.statusCode) == (int)StatusCode.Accepted)
			{
				_status = GameNetworkStatus.ResponseSuccess;
				
				if(_gameNetworkHandler._responseIsSuccessCallback != null) 
				{
					_gameNetworkHandler._responseIsSuccessCallback(true);
					_gameNetworkHandler._responseIsSuccessCallback = null;
				}
				
				// SetPartyDataに関係あるキャッシュを削除
				GameNetworkCacheData.ClearSetPartyDataRelationCache();
				
				_reconnectData._requestUserPartyListUpdate.Clear();
			}
			else
			{
				Error(result.statusCode, result.errorCode);
			}

			DateCheck(result.dateTime);
		}
		
		public void ResponseUserProfileCharaUpdate(NetworkCommand.ResponseResult result)
		{
			// Updating profile charas drops the caches related to the profile.
			if(result.success && int.Parse(result.statusCode) == (int)StatusCode.Accepted)
			{
				_status = GameNetworkStatus.ResponseSuccess;
				
				if(_gameNetworkHandler._responseIsSuccessCallback != null) 
				{
					_gameNetworkHandler._responseIsSuccessCallback(true);
					_gameNetworkHandler._responseIsSuccessCallback = null;
				}
				
				// SetProfileDataに関係あるキャッシュを削除
				GameNetworkCacheData.ClearSetProfileDataRelationCache();
				
				_reconnectData._requestUserProfileCharaUpdate.Clear();
			}
			else
			{
				Error(result.statusCode, result.errorCode);
			}

			DateCheck(result.dateTime);
		}
		
		public void ResponseUserCharaLock(NetworkCommand.ResponseResult result)
		{
			// A chara lock reports only a flag. No cache is touched here.
			if(result.success && int.Parse(result.statusCode) == (int)StatusCode.Accepted)
			{
				_status = GameNetworkStatus.ResponseSuccess;
				
				if(_gameNetworkHandler._responseIsSuccessCallback != null) 
				{
					_gameNetworkHandler._responseIsSuccessCallback(true);
					_gameNetworkHandler._responseIsSuccessCallback = null;
				}
				
				_reconnectData._requestUserCharaLock.Clear();
			}
			else
			{
				Error(result.statusCode, result.errorCode);
			}

			DateCheck(result.dateTime);
		}
		
		public void ResponseUserEquipmentLock(NetworkCommand.ResponseResult result)
		{
			// Equipment lock follows the same flag-only pattern.
			if(result.success && int.Parse(result.statusCode) == (int)StatusCode.Accepted)
			{
				_status = GameNetworkStatus.ResponseSuccess;
				
				if(_gameNetworkHandler._responseIsSuccessCallback != null) 
				{
					_gameNetworkHandler._responseIsSuccessCallback(true);
					_gameNetworkHandler._responseIsSuccessCallback = null;
				}
				
				_reconnectData._requestUserEquipmentLock.Clear();
			}
			else
			{
				Error(result.statusCode, result.errorCode);
			}

			DateCheck(result.dateTime);
		}

		public void ResponseUserCharaSale(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserCharaSale response)
		{
			// The sale answers 202 and still returns data, unlike most 202 writes, which report
			// only a flag.
			if(result.success && int.Parse(result.statusCode) == (int)StatusCode.Accepted)
			{
				_status = GameNetworkStatus.ResponseSuccess;
				
				if(_gameNetworkHandler._responseSalePossessionsCallback != null) 
				{
					_gameNetworkHandler._responseSalePossessionsCallback(new GameNetworkCommand.ResponseUserCharaSale(response));
					_gameNetworkHandler._responseSalePossessionsCallback = null;
				}
				
				GameNetworkCacheData.ClearSalePossessionsRelationCache();
				
				_reconnectData._requestUserCharaSale.Clear();
			}
			else
			{
				Error(result.statusCode, result.errorCode);
			}
			
			DateCheck(result.dateTime);
		}

		public void ResponseUserFollowAdd(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserFollowAdd response)
		{
			// Adding a follow answers 202 with data and drops the caches related to follows.
			if(result.success && int.Parse(result.statusCode) == (int)StatusCode.Accepted)
			{
				_status = GameNetworkStatus.ResponseSuccess;
				
				if(_gameNetworkHandler._responseRegisterFollowCallback != null) 
				{
					_gameNetworkHandler._responseRegisterFollowCallback(new GameNetworkCommand.ResponseUserFollowAdd(response));
					_gameNetworkHandler._responseRegisterFollowCallback = null;
				}
				
				GameNetworkCacheData.ClearRegisterFollowRelationCache();
				
				_reconnectData._requestUserFollowAdd.Clear();
			}
			else
			{
				Error(result.statusCode, result.errorCode);
			}
			
			DateCheck(result.dateTime);
		}
		
		public void ResponseUserFollowDelete(NetworkCommand.ResponseResult result)
		{
			// Also the target of ServerSuccess, which replays it with a synthetic 202 result.
			if(result.success && int.Parse(result.statusCode) == (int)StatusCode.Accepted)
			{
				_status = GameNetworkStatus.ResponseSuccess;
				
				if(_gameNetworkHandler._responseIsSuccessCallback != null) 
				{
					_gameNetworkHandler._responseIsSuccessCallback(true);
					_gameNetworkHandler._responseIsSuccessCallback = null;
				}
				
				GameNetworkCacheData.ClearCancellFollowRelationCache();
				
				_reconnectData._requestUserFollowDelete.Clear();
			}
			else
			{
				Error(result.statusCode, result.errorCode);
			}
			
			DateCheck(result.dateTime);
		}
		
		public void ResponseUserPlayer(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserPlayer response)
		{
			if(result.success && int.Parse(result.statusCode) == (int)StatusCode.OK)
			{
				_status = GameNetworkStatus.ResponseSuccess;
				
				if(_gameNetworkHandler._responseGetPlayerDataCallback != null) 
				{
					_gameNetworkHandler._responseGetPlayerDataCallback(new GameNetworkCommand.ResponseUserPlayer(response));
					_gameNetworkHandler._responseGetPlayerDataCallback = null;
				}
				
				// 0, EntryRequest's default, selects the per-user cache keyed by the saved
				// request. Any other value stores the player's own data.
				if(_currentAPIInfo == 0)
				{
					// 他人
					GameNetworkCacheData.CreateGetDesignationUserDataCache(_reconnectData._requestUserPlayer.Get(), new GameNetworkCommand.ResponseUserPlayer(response));
				}
				else
				{
					// 自分
					GameNetworkCacheData._getMyUserDataCache.Set(new GameNetworkCommand.ResponseUserPlayer(response));
				}

				// Cleared only after the cache above has used the request as its key.
				_reconnectData._requestUserPlayer.Clear();
			}
			else
			{
				Error(result.statusCode, result.errorCode);
			}
			
			DateCheck(result.dateTime);
		}
		
		public void ResponseUserFollowList(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserFollowList response)
		{
			if(result.success && int.Parse(result.statusCode) == (int)StatusCode.OK)
			{
				// The follow list is cached on success.
				_status = GameNetworkStatus.ResponseSuccess;
				
				if(_gameNetworkHandler._responseGetFollowListCallback != null) 
				{
					_gameNetworkHandler._responseGetFollowListCallback(new GameNetworkCommand.ResponseUserFollowList(response));
					_gameNetworkHandler._responseGetFollowListCallback = null;
				}
				
				// GetFollowListキャッシュに残す
				GameNetworkCacheData._getFollowListCache.Set(new GameNetworkCommand.ResponseUserFollowList(response));
			}
			else
			{
				Error(result.statusCode, result.errorCode);
			}
			
			DateCheck(result.dateTime);
		}

		public void ResponseUserFollowerList(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserFollowerList response)
		{
			if(result.success && int.Parse(result.statusCode) == (int)StatusCode.OK)
			{
				// The follower list is cached, and its saved request arguments are cleared
				// afterwards.
				_status = GameNetworkStatus.ResponseSuccess;
				
				if(_gameNetworkHandler._responseGetFollowerListCallback != null) 
				{
					_gameNetworkHandler._responseGetFollowerListCallback(new GameNetworkCommand.ResponseUserFollowerList(response));
					_gameNetworkHandler._responseGetFollowerListCallback = null;
				}
				
				// GetFollowerListキャッシュに残す
				GameNetworkCacheData._getFollowerListCache.Set(new GameNetworkCommand.ResponseUserFollowerList(response));
				
				_reconnectData._requestUserFollowerList.Clear();
			}
			else
			{
				Error(result.statusCode, result.errorCode);
			}
			
			DateCheck(result.dateTime);
		}
		
		public void ResponseUserDungeonHierarchy(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserDungeonHierarchy response)
		{
			if(result.success && int.Parse(result.statusCode) == (int)StatusCode.OK)
			{
				_status = GameNetworkStatus.ResponseSuccess;
				
				if(_gameNetworkHandler._responseGetHierarchyDataCallback != null) 
				{
					_gameNetworkHandler._responseGetHierarchyDataCallback(new GameNetworkCommand.ResponseUserDungeonHierarchy(response));
					_gameNetworkHandler._responseGetHierarchyDataCallback = null;
				}
				
				_reconnectData._requestUserDungeonHierarchy.Clear();
			}
			else
			{
				// Counts the failure in backup data and saves it before the error is handled. The
				// clamp keeps the value within 0..10, so an eleventh failure leaves 10.
				Backup.BackupData.userInfo.SetDungeonErrorCount(Evlalin.Parameter.MinMax(Backup.BackupData.userInfo.GetDungeonErrorCount() + 1, 0, DungeonErrorCountMax));
				Backup.BackupData.userInfo.Save();
				Error(result.statusCode, result.errorCode);
			}
			
			DateCheck(result.dateTime);
		}
		
		public void ResponseUserRestaurantUpdate(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserRestaurantUpdate response)
		{
			if(result.success && int.Parse(result.statusCode) == (int)StatusCode.OK)
			{
				_status = GameNetworkStatus.ResponseSuccess;
				
				// 精算完了時間
				PlayData.MenuData.RestaurantInfo restaurantInfo = PlayData.MenuData.GetRestaurantInfo();
				// The time at which sales fill up is derived from the current earnings gold.
				// GetLocalPushDateTime does that arithmetic.
				restaurantInfo.SetSalesFullTime(Game.Utility.RestaurantCalculate.GetLocalPushDateTime(response.earningsGold));
				PlayData.MenuData.SetRestaurantInfo(restaurantInfo);
				
				if(_gameNetworkHandler._responseGetRestaurantEarningsCallback != null) 
				{
					_gameNetworkHandler._responseGetRestaurantEarningsCallback(new GameNetworkCommand.ResponseUserRestaurantUpdate(response));
					_gameNetworkHandler._responseGetRestaurantEarningsCallback = null;
				}
				
				// キャッシュに自分のレストランデータ
				GameNetworkCacheData._getRestaurantDataCache.Set(new GameNetworkCommand.ResponseUserRestaurantUpdate(response));
			}
			else
			{
				Error(result.statusCode, result.errorCode);
			}
			
			DateCheck(result.dateTime);
		}
		
		public void ResponseUserRestaurantReward(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserRestaurantReward response)
		{
			// The reward answers 202. The fill-up time is then recomputed from zero earnings.
			if(result.success && int.Parse(result.statusCode) == (int)StatusCode.Accepted)
			{
				_status = GameNetworkStatus.ResponseSuccess;
				
				// 精算完了時間の整理
				PlayData.MenuData.RestaurantInfo restaurantInfo = PlayData.MenuData.GetRestaurantInfo();
				restaurantInfo.SetSalesFullTime(Game.Utility.RestaurantCalculate.GetLocalPushDateTime(0));
				PlayData.MenuData.SetRestaurantInfo(restaurantInfo);
				
				if(_gameNetworkHandler._responseReceiveRestaurantEarningsCallback != null) 
				{
					_gameNetworkHandler._responseReceiveRestaurantEarningsCallback(new GameNetworkCommand.ResponseUserRestaurantReward(response));
					_gameNetworkHandler._responseReceiveRestaurantEarningsCallback = null;
				}
				
				// ResponseUserRestaurantRewardに関係あるキャッシュを削除
				GameNetworkCacheData.ClearReceiveRestaurantEarningsRelationCache();
			}
			else
			{
				Error(result.statusCode, result.errorCode);
			}
			
			DateCheck(result.dateTime);
		}
		
		public void ResponseUserIngredientHarvestUpdate(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserIngredientHarvestUpdate response)
		{
			if(result.success && int.Parse(result.statusCode) == (int)StatusCode.OK)
			{
				_status = GameNetworkStatus.ResponseSuccess;
				
				GameNetworkCommand.ResponseUserIngredientHarvestUpdate responseIngredientHarvest = new GameNetworkCommand.ResponseUserIngredientHarvestUpdate(response);

				// Counts the ingredient slots with a positive quantity.
				int quantityNum = 0;
				for(int i = 0; i < responseIngredientHarvest._ingredientDatas.Length; i++)
				{
					if(responseIngredientHarvest._ingredientDatas[i]._quantity.value > 0)
					{
						quantityNum ++;
					}
				}

				//時間更新
				PlayData.MenuData.RestaurantInfo restaurantInfo = PlayData.MenuData.GetRestaurantInfo();
				// Six filled slots set the full time to the response time. Otherwise it is the
				// next harvest time plus (6 − n − 1) hours, clamped to 0..6. For example, 2 filled
				// gives +3 h, 5 filled gives +0 h and 0 filled gives +5 h.
				if(quantityNum == 6)
				{
					restaurantInfo.SetIngredientFullTime(result.dateTime);
				}
				else
				{
					restaurantInfo.SetIngredientFullTime(responseIngredientHarvest._nextHarvestTime.AddHours(Evlalin.Parameter.MinMax(6 - quantityNum - 1, 0, 6)));
				}
				PlayData.MenuData.SetRestaurantInfo(restaurantInfo);
				
				if(_gameNetworkHandler._responseGetHarvestIngredientListCallback != null) 
				{
					_gameNetworkHandler._responseGetHarvestIngredientListCallback(new GameNetworkCommand.ResponseUserIngredientHarvestUpdate(response));
					_gameNetworkHandler._responseGetHarvestIngredientListCallback = null;
				}
				
				GameNetworkCacheData._getHarvestIngredientListCache.Set(new GameNetworkCommand.ResponseUserIngredientHarvestUpdate(response));
			}
			else
			{
				Error(result.statusCode, result.errorCode);
			}
			
			DateCheck(result.dateTime);
		}
		
		public void ResponseUserShareFoodList(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserShareFoodList response)
		{
			// The share food list of other players is cached on success.
			if(result.success && int.Parse(result.statusCode) == (int)StatusCode.OK)
			{
				_status = GameNetworkStatus.ResponseSuccess;
				
				if(_gameNetworkHandler._responseGetOtherShareFoodListCallback != null) 
				{
					_gameNetworkHandler._responseGetOtherShareFoodListCallback(new GameNetworkCommand.ResponseUserShareFoodList(response));
					_gameNetworkHandler._responseGetOtherShareFoodListCallback = null;
				}
				
				GameNetworkCacheData._getOtherShareFoodListCache.Set(new GameNetworkCommand.ResponseUserShareFoodList(response));
			}
			else
			{
				Error(result.statusCode, result.errorCode);
			}
			
			DateCheck(result.dateTime);
		}

		public void ResponseUserIngredientHarvestReward(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserIngredientHarvestReward response)
		{
			if(result.success && int.Parse(result.statusCode) == (int)StatusCode.Accepted)
			{
				_status = GameNetworkStatus.ResponseSuccess;
				
				//時間更新
				PlayData.MenuData.RestaurantInfo restaurantInfo = PlayData.MenuData.GetRestaurantInfo();
				// The full time is set to the response time plus 6 hours.
				restaurantInfo.SetIngredientFullTime(result.dateTime.AddHours(6));
				PlayData.MenuData.SetRestaurantInfo(restaurantInfo);
				
				if(_gameNetworkHandler._responseReceiveHarvestIngredientCallback != null) 
				{
					_gameNetworkHandler._responseReceiveHarvestIngredientCallback(new GameNetworkCommand.ResponseUserIngredientHarvestReward(response));
					_gameNetworkHandler._responseReceiveHarvestIngredientCallback = null;
				}
				
				// ResponseUserIngredientHarvestRewardに関係あるキャッシュを削除
				GameNetworkCacheData.ClearReceiveHarvestIngredientRelationCache();
				
				_reconnectData._requestUserIngredientHarvestReward.Clear();
			}
			else
			{
				Error(result.statusCode, result.errorCode);
			}
			
			DateCheck(result.dateTime);
		}
		
		public void ResponseUserMyshareFoodList(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserMyshareFoodList response)
		{
			if(result.success && int.Parse(result.statusCode) == (int)StatusCode.OK)
			{
				_status = GameNetworkStatus.ResponseSuccess;
				
				if(_gameNetworkHandler._responseGetMyshareFoodDataCallback != null) 
				{
					_gameNetworkHandler._responseGetMyshareFoodDataCallback(new GameNetworkCommand.ResponseUserMyshareFoodList(response));
					_gameNetworkHandler._responseGetMyshareFoodDataCallback = null;
				}
				
				// Which cache is written depends on the info value passed to EntryRequest for this
				// request, not on the response.
				if(_currentAPIInfo == 0)
				{
					// 分け合い用の情報
					GameNetworkCacheData._getMyshareFoodDataCache.Set(new GameNetworkCommand.ResponseUserMyshareFoodList(response));
				}
				else
				{
					// リザルト用の情報
					GameNetworkCacheData._getMyshareFoodDataPortionCache.Set(new GameNetworkCommand.ResponseUserMyshareFoodList(response));
				}
				
				_reconnectData._requestUserMyshareFoodList.Clear();
			}
			else
			{
				Error(result.statusCode, result.errorCode);
			}

			DateCheck(result.dateTime);
		}
		
		public void ResponseUserTutorialProgressUpdate(NetworkCommand.ResponseResult result)
		{
			// Tutorial progress reports a flag and clears its saved arguments.
			if(result.success && int.Parse(result.statusCode) == (int)StatusCode.Accepted)
			{
				_status = GameNetworkStatus.ResponseSuccess;
				
				if(_gameNetworkHandler._responseIsSuccessCallback != null) 
				{
					_gameNetworkHandler._responseIsSuccessCallback(true);
					_gameNetworkHandler._responseIsSuccessCallback = null;
				}
				
				_reconnectData._requestUserTutorialProgressUpdate.Clear();
			}
			else
			{
				Error(result.statusCode, result.errorCode);
			}
			
			DateCheck(result.dateTime);
		}
		
		public void ResponseUserMyshareFoodReward(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserMyshareFoodReward response)
		{
			// Receiving the share food reward drops the related caches.
			if(result.success && int.Parse(result.statusCode) == (int)StatusCode.Accepted)
			{
				_status = GameNetworkStatus.ResponseSuccess;
				
				if(_gameNetworkHandler._responseReceiveShareFoodRewardCallback != null) 
				{
					_gameNetworkHandler._responseReceiveShareFoodRewardCallback(new GameNetworkCommand.ResponseUserMyshareFoodReward(response));
					_gameNetworkHandler._responseReceiveShareFoodRewardCallback = null;
				}
				
				// ResponseUserMyshareFoodRewardに関係あるキャッシュを削除
				GameNetworkCacheData.ClearReceiveShareFoodRewardRelationCache();
				
				_reconnectData._requestUserMyshareFoodReward.Clear();
			}
			else
			{
				Error(result.statusCode, result.errorCode);
			}

			DateCheck(result.dateTime);
		}
		
		public void ResponseUserGachaList(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserGachaList response)
		{
			// The gacha list is cached on success. Draws clear it through the relation caches
			// below.
			if(result.success && int.Parse(result.statusCode) == (int)StatusCode.OK)
			{
				_status = GameNetworkStatus.ResponseSuccess;
				
				if(_gameNetworkHandler._responseGetGachaListCallback != null) 
				{
					_gameNetworkHandler._responseGetGachaListCallback(new GameNetworkCommand.ResponseUserGachaList(response));
					_gameNetworkHandler._responseGetGachaListCallback = null;
				}
				
				GameNetworkCacheData._getGachaListCache.Set(new GameNetworkCommand.ResponseUserGachaList(response));
			}
			else
			{
				Error(result.statusCode, result.errorCode);
			}

			DateCheck(result.dateTime);
		}

		public void ResponseUserAreaPrologueUpdate(NetworkCommand.ResponseResult result)
		{
			// Finishing an area prologue drops the caches related to it.
			if(result.success && int.Parse(result.statusCode) == (int)StatusCode.Accepted)
			{
				_status = GameNetworkStatus.ResponseSuccess;
				
				if(_gameNetworkHandler._responseIsSuccessCallback != null) 
				{
					_gameNetworkHandler._responseIsSuccessCallback(true);
					_gameNetworkHandler._responseIsSuccessCallback = null;
				}
				
				GameNetworkCacheData.ClearEndAreaPrologueRelationCache();
				
				_reconnectData._requestUserAreaPrologueUpdate.Clear();
			}
			else
			{
				Error(result.statusCode, result.errorCode);
			}
			
			DateCheck(result.dateTime);
		}

		public void ResponseUserGachaGemTry(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserGachaGemTry response)
		{
			// Also reached from ResponseCheckConsistencyGacha after a resend that passed the
			// consistency check.
			if(result.success && int.Parse(result.statusCode) == (int)StatusCode.Accepted)
			{
				_status = GameNetworkStatus.ResponseSuccess;
				
				if(_gameNetworkHandler._responseTryGachaGemCallback != null) 
				{
					_gameNetworkHandler._responseTryGachaGemCallback(new GameNetworkCommand.ResponseUserGachaGemTry(response));
					_gameNetworkHandler._responseTryGachaGemCallback = null;
				}
				
				// ResponseUserGachaGemTryに関係あるキャッシュを削除
				GameNetworkCacheData.ClearTryGachaGemRelationCache();
				
				_reconnectData._requestUserGachaGemTry.Clear();
			}
			else
			{
				Error(result.statusCode, result.errorCode);
			}

			DateCheck(result.dateTime);
		}
		
		public void ResponseUserGachaTicketTry(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserGachaTicketTry response)
		{
			// Ticket draw, same path as the gem draw, with its own cache clear.
			if(result.success && int.Parse(result.statusCode) == (int)StatusCode.Accepted)
			{
				_status = GameNetworkStatus.ResponseSuccess;
				
				if(_gameNetworkHandler._responseTryGachaTicketCallback != null) 
				{
					_gameNetworkHandler._responseTryGachaTicketCallback(new GameNetworkCommand.ResponseUserGachaTicketTry(response));
					_gameNetworkHandler._responseTryGachaTicketCallback = null;
				}
				
				// ResponseUserGachaTicketTryに関係あるキャッシュを削除
				GameNetworkCacheData.ClearTryGachaTicketRelationCache();
				
				_reconnectData._requestUserGachaTicketTry.Clear();
			}
			else
			{
				Error(result.statusCode, result.errorCode);
			}

			DateCheck(result.dateTime);
		}
		
		public void ResponseUserIngredientSale(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserIngredientSale response)
		{
			// Ingredient sale answers 202 with data and clears its saved arguments. No cache is
			// touched.
			if(result.success && int.Parse(result.statusCode) == (int)StatusCode.Accepted)
			{
				_status = GameNetworkStatus.ResponseSuccess;
				
				if(_gameNetworkHandler._responseSaleIngredientCallback != null) 
				{
					_gameNetworkHandler._responseSaleIngredientCallback(new GameNetworkCommand.ResponseUserIngredientSale(response));
					_gameNetworkHandler._responseSaleIngredientCallback = null;
				}
				
				_reconnectData._requestUserIngredientSale.Clear();
			}
			else
			{
				Error(result.statusCode, result.errorCode);
			}

			DateCheck(result.dateTime);
		}
		
		public void ResponseUserRestaurantAutoskillUpdate(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserRestaurantAutoskillUpdate response)
		{
			// Autoskill update answers 202 with data. No cache is touched.
			if(result.success && int.Parse(result.statusCode) == (int)StatusCode.Accepted)
			{
				_status = GameNetworkStatus.ResponseSuccess;
				
				if(_gameNetworkHandler._responseUpdateCharaAutoskillCallback != null) 
				{
					_gameNetworkHandler._responseUpdateCharaAutoskillCallback(new GameNetworkCommand.ResponseUserRestaurantAutoskillUpdate(response));
					_gameNetworkHandler._responseUpdateCharaAutoskillCallback = null;
				}
				
				_reconnectData._requestUserRestaurantAutoskillUpdate.Clear();
			}
			else
			{
				Error(result.statusCode, result.errorCode);
			}
			
			DateCheck(result.dateTime);
		}
		
		public void ResponseUserRestaurantPermitfoodEat(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserRestaurantPermitfoodEat response)
		{
			// Cooking permit food drops the caches related to it.
			if(result.success && int.Parse(result.statusCode) == (int)StatusCode.Accepted)
			{
				_status = GameNetworkStatus.ResponseSuccess;
				
				if(_gameNetworkHandler._responseCookingPermitFoodCallback != null) 
				{
					_gameNetworkHandler._responseCookingPermitFoodCallback(new GameNetworkCommand.ResponseUserRestaurantPermitfoodEat(response));
					_gameNetworkHandler._responseCookingPermitFoodCallback = null;
				}
				
				GameNetworkCacheData.ClearCookingPermitFoodRelationCache();
				
				_reconnectData._requestUserRestaurantPermitfoodEat.Clear();
			}
			else
			{
				Error(result.statusCode, result.errorCode);
			}
			
			DateCheck(result.dateTime);
		}
		
		public void ResponseUserRestaurantFoodEat(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserRestaurantFoodEat response)
		{
			// Cooking normal food drops the caches related to it.
			if(result.success && int.Parse(result.statusCode) == (int)StatusCode.Accepted)
			{
				_status = GameNetworkStatus.ResponseSuccess;
				
				if(_gameNetworkHandler._responseCookingNormalFoodCallback != null) 
				{
					_gameNetworkHandler._responseCookingNormalFoodCallback(new GameNetworkCommand.ResponseUserRestaurantFoodEat(response));
					_gameNetworkHandler._responseCookingNormalFoodCallback = null;
				}
				
				GameNetworkCacheData.ClearCookingNormalFoodRelationCache();
				
				_reconnectData._requestUserRestaurantFoodEat.Clear();
			}
			else
			{
				Error(result.statusCode, result.errorCode);
			}
			
			DateCheck(result.dateTime);
		}
		
		public void ResponseUserDungeonExit(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserDungeonExit response)
		{
			if(result.success && int.Parse(result.statusCode) == (int)StatusCode.Accepted)
			{
				_status = GameNetworkStatus.ResponseSuccess;
				
				// A successful exit resets the dungeon error counter and saves it before the
				// callers run.
				Backup.BackupData.userInfo.SetDungeonErrorCount(0);
				Backup.BackupData.userInfo.Save();
				
				if(_gameNetworkHandler._responseExitDungeonCallback != null) 
				{
					_gameNetworkHandler._responseExitDungeonCallback(new GameNetworkCommand.ResponseUserDungeonExit(response));
					_gameNetworkHandler._responseExitDungeonCallback = null;
				}
				
				GameNetworkCacheData.ClearExitDungeonRelationCache();
				
				_reconnectData._requestUserDungeonExit.Clear();
			}
			else
			{
				// Counted like the other dungeon failures, clamped to at most 10.
				Backup.BackupData.userInfo.SetDungeonErrorCount(Evlalin.Parameter.MinMax(Backup.BackupData.userInfo.GetDungeonErrorCount() + 1, 0, DungeonErrorCountMax));
				Backup.BackupData.userInfo.Save();
				Error(result.statusCode, result.errorCode);
			}
			
			DateCheck(result.dateTime);
		}
		
		public void ResponseUserInfo(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserInfo response)
		{
			// Plain read with no cache and no saved arguments.
			if(result.success && int.Parse(result.statusCode) == (int)StatusCode.OK)
			{
				_status = GameNetworkStatus.ResponseSuccess;
				
				if(_gameNetworkHandler._responseGetUserInfoCallback != null) 
				{
					_gameNetworkHandler._responseGetUserInfoCallback(new GameNetworkCommand.ResponseUserInfo(response));
					_gameNetworkHandler._responseGetUserInfoCallback = null;
				}
			}
			else
			{
				Error(result.statusCode, result.errorCode);
			}
			
			DateCheck(result.dateTime);
		}
		
		public void ResponseUserAccount(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserAccount response)
		{
			if(result.success && int.Parse(result.statusCode) == (int)StatusCode.OK)
			{
				_status = GameNetworkStatus.ResponseSuccess;
				
				if(_gameNetworkHandler._responseGetAccountDataCallback != null) 
				{
					_gameNetworkHandler._responseGetAccountDataCallback(new GameNetworkCommand.ResponseUserAccount(response));
					_gameNetworkHandler._responseGetAccountDataCallback = null;
				}
			}
			else
			{
				Error(result.statusCode, result.errorCode);
			}
			
			DateCheck(result.dateTime);
		}
		
		public void ResponseUserShareFoodEat(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserShareFoodEat response)
		{
			// Eating share food drops the caches related to it.
			if(result.success && int.Parse(result.statusCode) == (int)StatusCode.Accepted)
			{
				_status = GameNetworkStatus.ResponseSuccess;
				
				if(_gameNetworkHandler._responseEatShareFoodCallback != null) 
				{
					_gameNetworkHandler._responseEatShareFoodCallback(new GameNetworkCommand.ResponseUserShareFoodEat(response));
					_gameNetworkHandler._responseEatShareFoodCallback = null;
				}
				
				GameNetworkCacheData.ClearEatShareFoodRelationCache();
				
				_reconnectData._requestUserShareFoodEat.Clear();
			}
			else
			{
				Error(result.statusCode, result.errorCode);
			}
			
			DateCheck(result.dateTime);
		}
		
		public void ResponseUserRestaurantMyshareFoodUpdate(NetworkCommand.ResponseResult result)
		{
			// This update has no saved arguments. It is also a ServerSuccess target.
			if(result.success && int.Parse(result.statusCode) == (int)StatusCode.Accepted)
			{
				_status = GameNetworkStatus.ResponseSuccess;
				
				if(_gameNetworkHandler._responseIsSuccessCallback != null) 
				{
					_gameNetworkHandler._responseIsSuccessCallback(true);
					_gameNetworkHandler._responseIsSuccessCallback = null;
				}
				
				GameNetworkCacheData.ClearUpdateShareFoodRelationCache();
			}
			else
			{
				Error(result.statusCode, result.errorCode);
			}
			
			DateCheck(result.dateTime);
		}
		
		public void ResponseTableLuckyBonus(NetworkCommand.ResponseResult result, NetworkCommand.ResponseTableLuckyBonus response)
		{
			// Plain read of the lucky bonus table.
			if(result.success && int.Parse(result.statusCode) == (int)StatusCode.OK)
			{
				_status = GameNetworkStatus.ResponseSuccess;
				
				if(_gameNetworkHandler._responseGetLuckyBonusDataCallback != null) 
				{
					_gameNetworkHandler._responseGetLuckyBonusDataCallback(new GameNetworkCommand.ResponseTableLuckyBonus(response));
					_gameNetworkHandler._responseGetLuckyBonusDataCallback = null;
				}
			}
			else
			{
				Error(result.statusCode, result.errorCode);
			}
			
			DateCheck(result.dateTime);
		}
		
		public void ResponseInfoList(NetworkCommand.ResponseResult result, NetworkCommand.ResponseInfoList response)
		{
			if(result.success && int.Parse(result.statusCode) == (int)StatusCode.OK)
			{
				_status = GameNetworkStatus.ResponseSuccess;
				
				if(_gameNetworkHandler._responseGetInfoListCallback != null) 
				{
					_gameNetworkHandler._responseGetInfoListCallback(new GameNetworkCommand.ResponseInfoList(response));
					_gameNetworkHandler._responseGetInfoListCallback = null;
				}
				
				// The cache is built from the saved request before that request is cleared below.
				GameNetworkCacheData.CreateGetInfoListCache(_reconnectData._requestInfoList.Get(), new GameNetworkCommand.ResponseInfoList(response));
				GameNetworkCacheData.ClearGetInfoListRelationCache();
				
				_reconnectData._requestInfoList.Clear();
			}
			else if(result.errorCode == "E1001")
			{
				_status = GameNetworkStatus.ResponseSuccess;

				NetworkCommand.ResponseInfoList emptyResponseInfoList = new NetworkCommand.ResponseInfoList();
				emptyResponseInfoList.entry = new NetworkCommand.ResponseInfoListEntry[0];
				emptyResponseInfoList.startIndex = 0;
				emptyResponseInfoList.totalResults = "0";
				emptyResponseInfoList.itemsPerPage = 0;

				if(_gameNetworkHandler._responseGetInfoListCallback != null)
				{
					_gameNetworkHandler._responseGetInfoListCallback(new GameNetworkCommand.ResponseInfoList(emptyResponseInfoList));
					_gameNetworkHandler._responseGetInfoListCallback = null;
				}
				
				GameNetworkCacheData.ClearGetInfoListRelationCache();
				
				_reconnectData._requestInfoList.Clear();
			}
			else
			{
				Error(result.statusCode, result.errorCode);
			}
			
			DateCheck(result.dateTime);
		}
		
		public void ResponseInfoDetail(NetworkCommand.ResponseResult result, NetworkCommand.ResponseInfoDetail response)
		{
			if(result.success && int.Parse(result.statusCode) == (int)StatusCode.OK)
			{
				_status = GameNetworkStatus.ResponseSuccess;
				
				if(_gameNetworkHandler._responseGetInfoDetailCallback != null) 
				{
					_gameNetworkHandler._responseGetInfoDetailCallback(new GameNetworkCommand.ResponseInfoDetail(response));
					_gameNetworkHandler._responseGetInfoDetailCallback = null;
				}
				
				// Cached by request, so the saved request is read before it is cleared.
				GameNetworkCacheData.CreateGetInfoDetailCache(_reconnectData._requestInfoDetail.Get(), new GameNetworkCommand.ResponseInfoDetail(response));
				
				_reconnectData._requestInfoDetail.Clear();
			}
			else
			{
				Error(result.statusCode, result.errorCode);
			}
			
			DateCheck(result.dateTime);
		}
		
		public void ResponseUserDungeonRetry(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserDungeonRetry response)
		{
			if(result.success && int.Parse(result.statusCode) == (int)StatusCode.Accepted)
			{
				// Dungeon retry answers 202. Its failure path adds to the dungeon error counter.
				_status = GameNetworkStatus.ResponseSuccess;
				
				if(_gameNetworkHandler._responseRetryDungeonCallback != null) 
				{
					_gameNetworkHandler._responseRetryDungeonCallback(new GameNetworkCommand.ResponseUserDungeonRetry(response));
					_gameNetworkHandler._responseRetryDungeonCallback = null;
				}
			}
			else
			{
				Backup.BackupData.userInfo.SetDungeonErrorCount(Evlalin.Parameter.MinMax(Backup.BackupData.userInfo.GetDungeonErrorCount() + 1, 0, DungeonErrorCountMax));
				Backup.BackupData.userInfo.Save();
				Error(result.statusCode, result.errorCode);
			}
			DateCheck(result.dateTime);
		}
		
		public void ResponseUserBonusLogin(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserBonusLogin response)
		{
			if(result.success && int.Parse(result.statusCode) == (int)StatusCode.OK)
			{
				// Login bonus read, passed to the callback only.
				_status = GameNetworkStatus.ResponseSuccess;
				
				if(_gameNetworkHandler._responseReceiveLoginBonusCallback != null) 
				{
					_gameNetworkHandler._responseReceiveLoginBonusCallback(new GameNetworkCommand.ResponseUserBonusLogin(response));
					_gameNetworkHandler._responseReceiveLoginBonusCallback = null;
				}
			}
			else
			{
				Error(result.statusCode, result.errorCode);
			}
			
			DateCheck(result.dateTime);
		}
		
		public void ResponseUserFollowLocationRegist(NetworkCommand.ResponseResult result)
		{
			// Location registration reports a flag and clears its saved arguments.
			if(result.success && int.Parse(result.statusCode) == (int)StatusCode.Accepted)
			{
				_status = GameNetworkStatus.ResponseSuccess;
				
				if(_gameNetworkHandler._responseIsSuccessCallback != null) 
				{
					_gameNetworkHandler._responseIsSuccessCallback(true);
					_gameNetworkHandler._responseIsSuccessCallback = null;
				}
				
				_reconnectData._requestUserFollowLocationRegist.Clear();
			}
			else
			{
				Error(result.statusCode, result.errorCode);
			}
			
			DateCheck(result.dateTime);
		}
		
		public void ResponseUserFollowLocationSearch(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserFollowLocationSearch response)
		{
			// The location search result goes to the callback only and is not cached.
			if(result.success && int.Parse(result.statusCode) == (int)StatusCode.OK)
			{
				_status = GameNetworkStatus.ResponseSuccess;
				
				if(_gameNetworkHandler._responseSearchGPSCallback != null) 
				{
					_gameNetworkHandler._responseSearchGPSCallback(new GameNetworkCommand.ResponseUserFollowLocationSearch(response));
					_gameNetworkHandler._responseSearchGPSCallback = null;
				}
				
				_reconnectData._requestUserFollowLocationSearch.Clear();
			}
			else
			{
				Error(result.statusCode, result.errorCode);
			}
			
			DateCheck(result.dateTime);
		}
		
		public void ResponseUserCharaList(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserCharaList response)
		{
			// Also used by the gacha consistency check, which routes its response to
			// ResponseCheckConsistencyGacha instead of here.
			if(result.success && int.Parse(result.statusCode) == (int)StatusCode.OK)
			{
				_status = GameNetworkStatus.ResponseSuccess;
				
				if(_gameNetworkHandler._responseGetCharaListCallback != null) 
				{
					_gameNetworkHandler._responseGetCharaListCallback(new GameNetworkCommand.ResponseUserCharaList(response));
					_gameNetworkHandler._responseGetCharaListCallback = null;
				}
			}
			else
			{
				Error(result.statusCode, result.errorCode);
			}
			
			DateCheck(result.dateTime);
		}
		
		public void ResponseUserCharaListDetail(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserCharaListDetail response)
		{
			if(result.success && int.Parse(result.statusCode) == (int)StatusCode.OK)
			{
				_status = GameNetworkStatus.ResponseSuccess;
				
				if(_gameNetworkHandler._responseGetCharaDetailCallback != null) 
				{
					_gameNetworkHandler._responseGetCharaDetailCallback(new GameNetworkCommand.ResponseUserCharaListDetail(response));
					_gameNetworkHandler._responseGetCharaDetailCallback = null;
				}
				
				_reconnectData._requestUserCharaListDetail.Clear();
			}
			else
			{
				Error(result.statusCode, result.errorCode);
			}
			
			DateCheck(result.dateTime);
		}
		
		public void ResponseUserEquipmentList(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserEquipmentList response)
		{
			// Plain read; the equipment list is not cached here.
			if(result.success && int.Parse(result.statusCode) == (int)StatusCode.OK)
			{
				_status = GameNetworkStatus.ResponseSuccess;
				
				if(_gameNetworkHandler._responseGetEquipmentListCallback != null) 
				{
					_gameNetworkHandler._responseGetEquipmentListCallback(new GameNetworkCommand.ResponseUserEquipmentList(response));
					_gameNetworkHandler._responseGetEquipmentListCallback = null;
				}
			}
			else
			{
				Error(result.statusCode, result.errorCode);
			}
			
			DateCheck(result.dateTime);
		}
		
		public void ResponseUserEquipmentListDetail(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserEquipmentListDetail response)
		{
			if(result.success && int.Parse(result.statusCode) == (int)StatusCode.OK)
			{
				_status = GameNetworkStatus.ResponseSuccess;
				
				if(_gameNetworkHandler._responseGetEquipmentDetailCallback != null) 
				{
					_gameNetworkHandler._responseGetEquipmentDetailCallback(new GameNetworkCommand.ResponseUserEquipmentListDetail(response));
					_gameNetworkHandler._responseGetEquipmentDetailCallback = null;
				}
				
				_reconnectData._requestUserEquipmentListDetail.Clear();
			}
			else
			{
				Error(result.statusCode, result.errorCode);
			}
			
			DateCheck(result.dateTime);
		}
		
		public void ResponseUserIngredientList(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserIngredientList response)
		{
			if(result.success && int.Parse(result.statusCode) == (int)StatusCode.OK)
			{
				_status = GameNetworkStatus.ResponseSuccess;
				
				if(_gameNetworkHandler._responseGetIngredientListCallback != null) 
				{
					_gameNetworkHandler._responseGetIngredientListCallback(new GameNetworkCommand.ResponseUserIngredientList(response));
					_gameNetworkHandler._responseGetIngredientListCallback = null;
				}
			}
			else
			{
				Error(result.statusCode, result.errorCode);
			}
			
			DateCheck(result.dateTime);
		}
		
		public void ResponseUserCookwareList(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserCookwareList response)
		{
			if(result.success && int.Parse(result.statusCode) == (int)StatusCode.OK)
			{
				_status = GameNetworkStatus.ResponseSuccess;
				
				if(_gameNetworkHandler._responseGetCookwareListCallback != null) 
				{
					_gameNetworkHandler._responseGetCookwareListCallback(new GameNetworkCommand.ResponseUserCookwareList(response));
					_gameNetworkHandler._responseGetCookwareListCallback = null;
				}
			}
			else
			{
				Error(result.statusCode, result.errorCode);
			}
			
			DateCheck(result.dateTime);
		}
		
		public void ResponseUserGoodsList(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserGoodsList response)
		{
			// Also used by the goods consistency check, which routes its response to
			// ResponseCheckConsistencyGoods.
			if(result.success && int.Parse(result.statusCode) == (int)StatusCode.OK)
			{
				_status = GameNetworkStatus.ResponseSuccess;
				
				if(_gameNetworkHandler._responseGetGoodsListCallback != null) 
				{
					_gameNetworkHandler._responseGetGoodsListCallback(new GameNetworkCommand.ResponseUserGoodsList(response));
					_gameNetworkHandler._responseGetGoodsListCallback = null;
				}
			}
			else
			{
				Error(result.statusCode, result.errorCode);
			}
			
			DateCheck(result.dateTime);
		}
		
		public void ResponseUserRestaurant(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserRestaurant response)
		{
			if(result.success && int.Parse(result.statusCode) == (int)StatusCode.OK)
			{
				_status = GameNetworkStatus.ResponseSuccess;
				
				if(_gameNetworkHandler._responseGetRestaurantDataCallback != null) 
				{
					_gameNetworkHandler._responseGetRestaurantDataCallback(new GameNetworkCommand.ResponseUserRestaurant(response));
					_gameNetworkHandler._responseGetRestaurantDataCallback = null;
				}
			}
			else
			{
				Error(result.statusCode, result.errorCode);
			}
			
			DateCheck(result.dateTime);
		}
		
		public void ResponseUserPresentBoxList(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserPresentBoxList response)
		{
			if(result.success && int.Parse(result.statusCode) == (int)StatusCode.OK)
			{
				// The present box list is cached. Each present receive below drops its related
				// caches.
				_status = GameNetworkStatus.ResponseSuccess;
				
				if(_gameNetworkHandler._responseGetPresentDataCallback != null) 
				{
					_gameNetworkHandler._responseGetPresentDataCallback(new GameNetworkCommand.ResponseUserPresentBoxList(response));
					_gameNetworkHandler._responseGetPresentDataCallback = null;
				}
				
				GameNetworkCacheData._getPresentDataCache.Set(new GameNetworkCommand.ResponseUserPresentBoxList(response));
			}
			else
			{
				Error(result.statusCode, result.errorCode);
			}
			
			DateCheck(result.dateTime);
		}
		
		public void ResponseUserPresentBoxGold(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserPresentBoxGold response)
		{
			// Each present receive answers 202, drops its own related caches and clears its saved
			// arguments.
			if(result.success && int.Parse(result.statusCode) == (int)StatusCode.Accepted)
			{
				_status = GameNetworkStatus.ResponseSuccess;
				
				if(_gameNetworkHandler._responseReceivePresentGoldCallback != null) 
				{
					_gameNetworkHandler._responseReceivePresentGoldCallback(new GameNetworkCommand.ResponseUserPresentBoxGold(response));
					_gameNetworkHandler._responseReceivePresentGoldCallback = null;
				}
				
				// ResponseUserPresentBoxGoldに関係あるキャッシュを削除
				GameNetworkCacheData.ClearReceivePresentGoldRelationCache();
				
				_reconnectData._requestUserPresentBoxGold.Clear();
			}
			else
			{
				Error(result.statusCode, result.errorCode);
			}
			
			DateCheck(result.dateTime);
		}
		
		public void ResponseUserPresentBoxGem(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserPresentBoxGem response)
		{
			if(result.success && int.Parse(result.statusCode) == (int)StatusCode.Accepted)
			{
				_status = GameNetworkStatus.ResponseSuccess;
				
				if(_gameNetworkHandler._responseReceivePresentGemCallback != null) 
				{
					_gameNetworkHandler._responseReceivePresentGemCallback(new GameNetworkCommand.ResponseUserPresentBoxGem(response));
					_gameNetworkHandler._responseReceivePresentGemCallback = null;
				}
				
				// ResponseUserPresentBoxGemに関係あるキャッシュを削除
				GameNetworkCacheData.ClearReceivePresentGemRelationCache();
				
				_reconnectData._requestUserPresentBoxGem.Clear();
			}
			else
			{
				Error(result.statusCode, result.errorCode);
			}
			
			DateCheck(result.dateTime);
		}
		
		public void ResponseUserPresentBoxGoods(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserPresentBoxGoods response)
		{
			if(result.success && int.Parse(result.statusCode) == (int)StatusCode.Accepted)
			{
				_status = GameNetworkStatus.ResponseSuccess;
				
				if(_gameNetworkHandler._responseReceivePresentGoodsCallback != null) 
				{
					_gameNetworkHandler._responseReceivePresentGoodsCallback(new GameNetworkCommand.ResponseUserPresentBoxGoods(response));
					_gameNetworkHandler._responseReceivePresentGoodsCallback = null;
				}
				
				// ResponseUserPresentBoxGoodsに関係あるキャッシュを削除
				GameNetworkCacheData.ClearReceivePresentGoodsRelationCache();
				
				_reconnectData._requestUserPresentBoxGoods.Clear();
			}
			else
			{
				Error(result.statusCode, result.errorCode);
			}
			
			DateCheck(result.dateTime);
		}
		
		public void ResponseUserPresentBoxChara(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserPresentBoxChara response)
		{
			if(result.success && int.Parse(result.statusCode) == (int)StatusCode.Accepted)
			{
				_status = GameNetworkStatus.ResponseSuccess;
				
				if(_gameNetworkHandler._responseReceivePresentCharaCallback != null) 
				{
					_gameNetworkHandler._responseReceivePresentCharaCallback(new GameNetworkCommand.ResponseUserPresentBoxChara(response));
					_gameNetworkHandler._responseReceivePresentCharaCallback = null;
				}
				
				// ResponseUserPresentBoxCharaに関係あるキャッシュを削除
				GameNetworkCacheData.ClearReceivePresentCharaRelationCache();
				
				_reconnectData._requestUserPresentBoxChara.Clear();
			}
			else
			{
				Error(result.statusCode, result.errorCode);
			}
			
			DateCheck(result.dateTime);
		}
		
		public void ResponseUserPresentBoxEquipment(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserPresentBoxEquipment response)
		{
			if(result.success && int.Parse(result.statusCode) == (int)StatusCode.Accepted)
			{
				_status = GameNetworkStatus.ResponseSuccess;
				
				if(_gameNetworkHandler._responseReceivePresentEquipmentCallback != null) 
				{
					_gameNetworkHandler._responseReceivePresentEquipmentCallback(new GameNetworkCommand.ResponseUserPresentBoxEquipment(response));
					_gameNetworkHandler._responseReceivePresentEquipmentCallback = null;
				}
				
				// ResponseUserPresentBoxEquipmentに関係あるキャッシュを削除
				GameNetworkCacheData.ClearReceivePresentEquipmentRelationCache();
				
				_reconnectData._requestUserPresentBoxEquipment.Clear();
			}
			else
			{
				Error(result.statusCode, result.errorCode);
			}
			
			DateCheck(result.dateTime);
		}
		
		public void ResponseUserPresentBoxIngredient(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserPresentBoxIngredient response)
		{
			if(result.success && int.Parse(result.statusCode) == (int)StatusCode.Accepted)
			{
				_status = GameNetworkStatus.ResponseSuccess;
				
				if(_gameNetworkHandler._responseReceivePresentIngredientCallback != null) 
				{
					_gameNetworkHandler._responseReceivePresentIngredientCallback(new GameNetworkCommand.ResponseUserPresentBoxIngredient(response));
					_gameNetworkHandler._responseReceivePresentIngredientCallback = null;
				}
				
				// ResponseUserPresentBoxIngredientに関係あるキャッシュを削除
				GameNetworkCacheData.ClearReceivePresentIngredientRelationCache();
				
				_reconnectData._requestUserPresentBoxIngredient.Clear();
			}
			else
			{
				Error(result.statusCode, result.errorCode);
			}
			
			DateCheck(result.dateTime);
		}

		public void ResponseUserPresentBoxCookware(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserPresentBoxCookware response)
		{
			if(result.success && int.Parse(result.statusCode) == (int)StatusCode.Accepted)
			{
				_status = GameNetworkStatus.ResponseSuccess;

				if(_gameNetworkHandler._responseReceivePresentCookwareCallback != null) 
				{
					_gameNetworkHandler._responseReceivePresentCookwareCallback(new GameNetworkCommand.ResponseUserPresentBoxCookware(response));
					_gameNetworkHandler._responseReceivePresentCookwareCallback = null;
				}
				
				// ResponseUserPresentBoxCookwareに関係あるキャッシュを削除
				GameNetworkCacheData.ClearReceivePresentCookwareRelationCache();

				_reconnectData._requestUserPresentBoxCookware.Clear();
			}
			else
			{
				Error(result.statusCode, result.errorCode);
			}
			
			DateCheck(result.dateTime);
		}
		
		public void ResponseUserPresentBoxFoodEat(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserPresentBoxFoodEat response)
		{
			if(result.success && int.Parse(result.statusCode) == (int)StatusCode.Accepted)
			{
				_status = GameNetworkStatus.ResponseSuccess;
				
				if(_gameNetworkHandler._responseReceivePresentFoodEatCallback != null) 
				{
					_gameNetworkHandler._responseReceivePresentFoodEatCallback(new GameNetworkCommand.ResponseUserPresentBoxFoodEat(response));
					_gameNetworkHandler._responseReceivePresentFoodEatCallback = null;
				}
				
				// ResponseUserPresentBoxFoodEatに関係あるキャッシュを削除
				GameNetworkCacheData.ClearReceivePresentFoodEatRelationCache();
				
				_reconnectData._requestUserPresentBoxFoodEat.Clear();
			}
			else
			{
				Error(result.statusCode, result.errorCode);
			}
			
			DateCheck(result.dateTime);
		}
		
		public void ResponseCoinGet(NetworkCommand.ResponseResult result, NetworkCommand.ResponseCoinGet response)
		{
			// Plain read of gem data.
			if(result.success && int.Parse(result.statusCode) == (int)StatusCode.OK)
			{
				_status = GameNetworkStatus.ResponseSuccess;
				
				if(_gameNetworkHandler._responseGetGemDataCallback != null) 
				{
					_gameNetworkHandler._responseGetGemDataCallback(new GameNetworkCommand.ResponseCoinGet(response));
					_gameNetworkHandler._responseGetGemDataCallback = null;
				}
			}
			else
			{
				Error(result.statusCode, result.errorCode);
			}
			
			DateCheck(result.dateTime);
		}
		
		public void ResponseCoinSummary(NetworkCommand.ResponseResult result, NetworkCommand.ResponseCoinSummary response)
		{
			if(result.success && int.Parse(result.statusCode) == (int)StatusCode.OK)
			{
				_status = GameNetworkStatus.ResponseSuccess;
				
				if(_gameNetworkHandler._responseGetGemSummaryCallback != null) 
				{
					_gameNetworkHandler._responseGetGemSummaryCallback(new GameNetworkCommand.ResponseCoinSummary(response));
					_gameNetworkHandler._responseGetGemSummaryCallback = null;
				}
			}
			else
			{
				Error(result.statusCode, result.errorCode);
			}
			
			DateCheck(result.dateTime);
		}
		
		public void ResponseCoinCesalimit(NetworkCommand.ResponseResult result, NetworkCommand.ResponseCoinCesalimit response)
		{
			if(result.success && int.Parse(result.statusCode) == (int)StatusCode.OK)
			{
				_status = GameNetworkStatus.ResponseSuccess;
				
				if(_gameNetworkHandler._responseGetCesaLimitCallback != null) 
				{
					_gameNetworkHandler._responseGetCesaLimitCallback(new GameNetworkCommand.ResponseCoinCesalimit(response));
					_gameNetworkHandler._responseGetCesaLimitCallback = null;
				}
			}
			else
			{
				Error(result.statusCode, result.errorCode);
			}
			
			DateCheck(result.dateTime);
		}
		
		public void ResponseCoinCreate(NetworkCommand.ResponseResult result, NetworkCommand.ResponseCoinCreate response)
		{
			// Purchase creation expects 201 Created.
			if(result.success && int.Parse(result.statusCode) == (int)StatusCode.Created)
			{
				_status = GameNetworkStatus.ResponseSuccess;
				
				if(_gameNetworkHandler._responseCreateGemPurchaseCallback != null) 
				{
					_gameNetworkHandler._responseCreateGemPurchaseCallback(new GameNetworkCommand.ResponseCoinCreate(response));
					_gameNetworkHandler._responseCreateGemPurchaseCallback = null;
				}
				
				_reconnectData._requestCoinCreate.Clear();
			}
			else if(result.errorCode == "E0301")
			{
				_gameNetworkHandler._responseCreateGemPurchaseCallback(null);
				_gameNetworkHandler._responseCreateGemPurchaseCallback = null;
			}
			else
			{
				Error(result.statusCode, result.errorCode);
			}
			
			DateCheck(result.dateTime);
		}
		
		public void ResponseCoinUpdateIos(NetworkCommand.ResponseResult result, NetworkCommand.ResponseCoinUpdateIos response)
		{		
			// The iOS purchase update answers 202 with data.
			if(result.success && int.Parse(result.statusCode) == (int)StatusCode.Accepted)
			{
				_status = GameNetworkStatus.ResponseSuccess;
				
				if(_gameNetworkHandler._responseUpdateGemPurchaseIosCallback != null) 
				{
					_gameNetworkHandler._responseUpdateGemPurchaseIosCallback(new GameNetworkCommand.ResponseCoinUpdateIos(response));
					_gameNetworkHandler._responseUpdateGemPurchaseIosCallback = null;
				}
				
				_reconnectData._requestCoinUpdateIos.Clear();
			}
			else
			{
				Error(result.statusCode, result.errorCode);
			}
			
			DateCheck(result.dateTime);
		}
		
		public void ResponseCoinUpdateAndroid(NetworkCommand.ResponseResult result)
		{			
			// The Android purchase update reports only a flag.
			if(result.success && int.Parse(result.statusCode) == (int)StatusCode.Accepted)
			{
				_status = GameNetworkStatus.ResponseSuccess;
				
				if(_gameNetworkHandler._responseIsSuccessCallback != null) 
				{
					_gameNetworkHandler._responseIsSuccessCallback(true);
					_gameNetworkHandler._responseIsSuccessCallback = null;
				}

				_reconnectData._requestCoinUpdateAndroid.Clear();
			}			
			else
			{
				Error(result.statusCode, result.errorCode);
			}
			
			DateCheck(result.dateTime);
		}
		
		public void ResponseUserPremiumPointList(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserPremiumPointList response)
		{
			// This list call expects 202 Accepted rather than 200, and caches the prize list on
			// success.
			if(result.success && int.Parse(result.statusCode) == (int)StatusCode.Accepted)
			{
				_status = GameNetworkStatus.ResponseSuccess;
				
				if(_gameNetworkHandler._responseGetPremiumPointPrizeListCallback != null) 
				{
					_gameNetworkHandler._responseGetPremiumPointPrizeListCallback(new GameNetworkCommand.ResponseUserPremiumPointList(response));
					_gameNetworkHandler._responseGetPremiumPointPrizeListCallback = null;
				}
				
				GameNetworkCacheData._getPremiumPointPrizeListCache.Set(new GameNetworkCommand.ResponseUserPremiumPointList(response));
			}
			else
			{
				Error(result.statusCode, result.errorCode);
			}
			
			DateCheck(result.dateTime);
		}
		
		public void ResponseUserPremiumPointExchange(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserPremiumPointExchange response)
		{
			// An exchange drops the caches related to premium point prizes.
			if(result.success && int.Parse(result.statusCode) == (int)StatusCode.Accepted)
			{
				_status = GameNetworkStatus.ResponseSuccess;
				
				if(_gameNetworkHandler._responseExchangePremiumPointPrizeCallback != null) 
				{
					_gameNetworkHandler._responseExchangePremiumPointPrizeCallback(new GameNetworkCommand.ResponseUserPremiumPointExchange(response));
					_gameNetworkHandler._responseExchangePremiumPointPrizeCallback = null;
				}

				GameNetworkCacheData.ClearExchangePremiumPointPrizeRelationCache();
				
				_reconnectData._requestUserPremiumPointExchange.Clear();
			}
			else
			{
				Error(result.statusCode, result.errorCode);
			}

			DateCheck(result.dateTime);
		}
		
		public void ResponseUserRestaurantStart(NetworkCommand.ResponseResult result)
		{			
			// Has no saved arguments to clear, because the request takes none.
			if(result.success && int.Parse(result.statusCode) == (int)StatusCode.Accepted)
			{
				_status = GameNetworkStatus.ResponseSuccess;
				
				if(_gameNetworkHandler._responseIsSuccessCallback != null) 
				{
					_gameNetworkHandler._responseIsSuccessCallback(true);
					_gameNetworkHandler._responseIsSuccessCallback = null;
				}
			}
			else
			{
				Error(result.statusCode, result.errorCode);
			}
			
			DateCheck(result.dateTime);
		}
		
		public void ResponseUserSystemGet(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserSystemGet response)
		{
			// Clears its saved arguments after the callback.
			if(result.success && int.Parse(result.statusCode) == (int)StatusCode.OK)
			{
				_status = GameNetworkStatus.ResponseSuccess;
				
				if(_gameNetworkHandler._responseGetUserDataCallback != null) 
				{
					_gameNetworkHandler._responseGetUserDataCallback(new GameNetworkCommand.ResponseUserSystemGet(response));
					_gameNetworkHandler._responseGetUserDataCallback = null;
				}
				
				// 再接続用データクリア
				_reconnectData._requestUserSystemGet.Clear();
			}
			else
			{
				Error(result.statusCode, result.errorCode);
			}
			
			DateCheck(result.dateTime);
		}
		
		public void ResponseUserTutorial(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserTutorial response)
		{
			if(result.success && int.Parse(result.statusCode) == (int)StatusCode.OK)
			{
				_status = GameNetworkStatus.ResponseSuccess;
				
				if(_gameNetworkHandler._responseGetTutorialDataCallback != null) 
				{
					_gameNetworkHandler._responseGetTutorialDataCallback(new GameNetworkCommand.ResponseUserTutorial(response));
					_gameNetworkHandler._responseGetTutorialDataCallback = null;
				}
			}
			else
			{
				Error(result.statusCode, result.errorCode);
			}
			
			DateCheck(result.dateTime);
		}
		
		public void ResponseUserTutorialEndflagUpdate(NetworkCommand.ResponseResult result)
		{
			if(result.success && int.Parse(result.statusCode) == (int)StatusCode.Accepted)
			{
				_status = GameNetworkStatus.ResponseSuccess;
				
				if(_gameNetworkHandler._responseIsSuccessCallback != null) 
				{
					_gameNetworkHandler._responseIsSuccessCallback(true);
					_gameNetworkHandler._responseIsSuccessCallback = null;
				}
				
				_reconnectData._requestUserTutorialEndflagUpdate.Clear();
			}
			else
			{
				Error(result.statusCode, result.errorCode);
			}
			
			DateCheck(result.dateTime);
		}
		
		public void ResponseUserSolcheRequestList(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserSolcheRequestList response)
		{
			// This list call also expects 202 Accepted, and it caches the request data.
			if(result.success && int.Parse(result.statusCode) == (int)StatusCode.Accepted)
			{
				_status = GameNetworkStatus.ResponseSuccess;
				
				if(_gameNetworkHandler._responseGetSolcheRequestDataCallback != null) 
				{
					_gameNetworkHandler._responseGetSolcheRequestDataCallback(new GameNetworkCommand.ResponseUserSolcheRequestList(response));
					_gameNetworkHandler._responseGetSolcheRequestDataCallback = null;
				}
				
				GameNetworkCacheData._getSolcheRequestDataCache.Set(new GameNetworkCommand.ResponseUserSolcheRequestList(response));
			}
			else
			{
				Error(result.statusCode, result.errorCode);
			}
			
			DateCheck(result.dateTime);
		}
		
		public void ResponseUserSolcheRequestReward(NetworkCommand.ResponseResult result)
		{			
			// Also a ServerSuccess target. Replayed with a synthetic 202, it clears the same
			// caches as a real success.
			if(result.success && int.Parse(result.statusCode) == (int)StatusCode.Accepted)
			{
				_status = GameNetworkStatus.ResponseSuccess;
				
				if(_gameNetworkHandler._responseIsSuccessCallback != null) 
				{
					_gameNetworkHandler._responseIsSuccessCallback(true);
					_gameNetworkHandler._responseIsSuccessCallback = null;
				}
				
				GameNetworkCacheData.ClearReciveSolcheRequestRelationCache();
				
				_reconnectData._requestUserSolcheRequestReward.Clear();
			}
			else
			{
				Error(result.statusCode, result.errorCode);
			}
			
			DateCheck(result.dateTime);
		}
		
		public void ResponseUserSolcheRequestCancel(NetworkCommand.ResponseResult result)
		{			
			// A cancel drops the caches related to requests.
			if(result.success && int.Parse(result.statusCode) == (int)StatusCode.Accepted)
			{
				_status = GameNetworkStatus.ResponseSuccess;
				
				if(_gameNetworkHandler._responseIsSuccessCallback != null) 
				{
					_gameNetworkHandler._responseIsSuccessCallback(true);
					_gameNetworkHandler._responseIsSuccessCallback = null;
				}
				
				GameNetworkCacheData.ClearCancelSolcheRequestRelationCache();
				
				_reconnectData._requestUserSolcheRequestCancel.Clear();
			}
			else
			{
				Error(result.statusCode, result.errorCode);
			}
			
			DateCheck(result.dateTime);
		}
		
		public void ResponseUserGoodsExchange(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserGoodsExchange response)
		{			
			// Also reached from ResponseCheckConsistencyGoods once every counted goods entry
			// matched.
			if(result.success && int.Parse(result.statusCode) == (int)StatusCode.Accepted)
			{
				_status = GameNetworkStatus.ResponseSuccess;
				
				if(_gameNetworkHandler._responseExchangeShopGoodsCallback != null) 
				{
					_gameNetworkHandler._responseExchangeShopGoodsCallback(new GameNetworkCommand.ResponseUserGoodsExchange(response));
					_gameNetworkHandler._responseExchangeShopGoodsCallback = null;
				}

				_reconnectData._requestUserGoodsExchange.Clear();
			}
			else
			{
				Error(result.statusCode, result.errorCode);
			}
			
			DateCheck(result.dateTime);
		}
		
		public void ResponseUserInfoBridgeRegistUpdate(NetworkCommand.ResponseResult result)
		{			
			// This update accepts 200 as well as 202, with the same result.
			if(result.success && int.Parse(result.statusCode) == (int)StatusCode.Accepted)
			{
				_status = GameNetworkStatus.ResponseSuccess;
				
				if(_gameNetworkHandler._responseIsSuccessCallback != null) 
				{
					_gameNetworkHandler._responseIsSuccessCallback(true);
					_gameNetworkHandler._responseIsSuccessCallback = null;
				}
			}
			else if(result.success && int.Parse(result.statusCode) == (int)StatusCode.OK)
			{
				_status = GameNetworkStatus.ResponseSuccess;
				
				if(_gameNetworkHandler._responseIsSuccessCallback != null) 
				{
					_gameNetworkHandler._responseIsSuccessCallback(true);
					_gameNetworkHandler._responseIsSuccessCallback = null;
				}
			}
			else
			{
				Error(result.statusCode, result.errorCode);
			}
			
			DateCheck(result.dateTime);
		}
		
		public void ResponseUserDungeonPlay(NetworkCommand.ResponseResult result)
		{			
			// Dungeon play answers 202. A failure adds to the dungeon error counter before the
			// error is handled.
			if(result.success && int.Parse(result.statusCode) == (int)StatusCode.Accepted)
			{
				_status = GameNetworkStatus.ResponseSuccess;
				
				if(_gameNetworkHandler._responseIsSuccessCallback != null) 
				{
					_gameNetworkHandler._responseIsSuccessCallback(true);
					_gameNetworkHandler._responseIsSuccessCallback = null;
				}

				_reconnectData._requestUserDungeonPlay.Clear();
			}
			else
			{
				Backup.BackupData.userInfo.SetDungeonErrorCount(Evlalin.Parameter.MinMax(Backup.BackupData.userInfo.GetDungeonErrorCount() + 1, 0, DungeonErrorCountMax));
				Backup.BackupData.userInfo.Save();
				Error(result.statusCode, result.errorCode);
			}
			
			DateCheck(result.dateTime);
		}
		
		public void ResponseUserFollower(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserFollower response)
		{			
			// The follower count is cached on success.
			if(result.success && int.Parse(result.statusCode) == (int)StatusCode.OK)
			{
				_status = GameNetworkStatus.ResponseSuccess;
				
				if(_gameNetworkHandler._responseGetFollowerNumCallback != null) 
				{
					_gameNetworkHandler._responseGetFollowerNumCallback(new GameNetworkCommand.ResponseUserFollower(response));
					_gameNetworkHandler._responseGetFollowerNumCallback = null;
				}
				
				// 自分のフォロワー数データをキャッシュに残す
				GameNetworkCacheData._getFollowerNumCache.Set(new GameNetworkCommand.ResponseUserFollower(response));
			}
			else
			{
				Error(result.statusCode, result.errorCode);
			}
			
			DateCheck(result.dateTime);
		}
		
		public void ResponseUserRankingList(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserRankingList response)
		{			
			// The ranking list is cached on success.
			if(result.success && int.Parse(result.statusCode) == (int)StatusCode.OK)
			{
				_status = GameNetworkStatus.ResponseSuccess;
				
				if(_gameNetworkHandler._responseGetRankingDataCallback != null) 
				{
					_gameNetworkHandler._responseGetRankingDataCallback(new GameNetworkCommand.ResponseUserRankingList(response));
					_gameNetworkHandler._responseGetRankingDataCallback = null;
				}
				
				GameNetworkCacheData._getRankingDataCache.Set(new GameNetworkCommand.ResponseUserRankingList(response));
			}
			else
			{
				Error(result.statusCode, result.errorCode);
			}
			
			DateCheck(result.dateTime);
		}
		
		public void ResponseUserRankingNormal(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserRankingNormal response)
		{			
			if(result.success && int.Parse(result.statusCode) == (int)StatusCode.OK)
			{
				_status = GameNetworkStatus.ResponseSuccess;
				
				if(_gameNetworkHandler._responseGetNormalRankingCallback != null) 
				{
					_gameNetworkHandler._responseGetNormalRankingCallback(new GameNetworkCommand.ResponseUserRankingNormal(response));
					_gameNetworkHandler._responseGetNormalRankingCallback = null;
				}
				
				// GetNormalRankingキャッシュに残す
				GameNetworkCacheData.CreateGetNormalRankingCache(_reconnectData._requestUserRankingNormal.Get(), new GameNetworkCommand.ResponseUserRankingNormal(response));
				
				_reconnectData._requestUserRankingNormal.Clear();
			}
			else
			{
				Error(result.statusCode, result.errorCode);
			}
			
			DateCheck(result.dateTime);
		}
		
		public void ResponseUserRankingNormalResult(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserRankingNormalResult response)
		{			
			if(result.success && int.Parse(result.statusCode) == (int)StatusCode.OK)
			{
				_status = GameNetworkStatus.ResponseSuccess;
				
				if(_gameNetworkHandler._responseGetNormalRankingResultCallback != null) 
				{
					_gameNetworkHandler._responseGetNormalRankingResultCallback(new GameNetworkCommand.ResponseUserRankingNormalResult(response));
					_gameNetworkHandler._responseGetNormalRankingResultCallback = null;
					
					// The cache is written only when a caller was waiting for the result.
					GameNetworkCacheData._getNormalRankingResultCache.Set(new GameNetworkCommand.ResponseUserRankingNormalResult(response));
				}
			}
			else
			{
				Error(result.statusCode, result.errorCode);
			}
			
			DateCheck(result.dateTime);
		}
		
		public void ResponseUserRankingEvent(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserRankingEvent response)
		{			
			if(result.success && int.Parse(result.statusCode) == (int)StatusCode.OK)
			{
				_status = GameNetworkStatus.ResponseSuccess;
				
				if(_gameNetworkHandler._responseGetEventRankingCallback != null) 
				{
					_gameNetworkHandler._responseGetEventRankingCallback(new GameNetworkCommand.ResponseUserRankingEvent(response));
					_gameNetworkHandler._responseGetEventRankingCallback = null;
				}
				
				// GetEventRankingキャッシュに残す
				GameNetworkCacheData.CreateGetEventRankingCache(_reconnectData._requestUserRankingEvent.Get(), new GameNetworkCommand.ResponseUserRankingEvent(response));
				
				_reconnectData._requestUserRankingEvent.Clear();
			}
			else
			{
				Error(result.statusCode, result.errorCode);
			}
			
			DateCheck(result.dateTime);
		}
		
		public void ResponseUserRankingEventResult(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserRankingEventResult response)
		{			
			if(result.success && int.Parse(result.statusCode) == (int)StatusCode.OK)
			{
				_status = GameNetworkStatus.ResponseSuccess;
				
				if(_gameNetworkHandler._responseGetEventRankingResultCallback != null) 
				{
					_gameNetworkHandler._responseGetEventRankingResultCallback(new GameNetworkCommand.ResponseUserRankingEventResult(response));
					_gameNetworkHandler._responseGetEventRankingResultCallback = null;
					
					// Written only when a callback was present, like the normal ranking result.
					GameNetworkCacheData._getEventRankingResultCache.Set(new GameNetworkCommand.ResponseUserRankingEventResult(response));
				}
			}
			else
			{
				Error(result.statusCode, result.errorCode);
			}
			
			DateCheck(result.dateTime);
		}
		
		public void ResponseUserEventList(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserEventList response)
		{			
			// The event list is not cached; its saved arguments are cleared.
			if(result.success && int.Parse(result.statusCode) == (int)StatusCode.OK)
			{
				_status = GameNetworkStatus.ResponseSuccess;
				
				if(_gameNetworkHandler._responseGetEventDataCallback != null) 
				{
					_gameNetworkHandler._responseGetEventDataCallback(new GameNetworkCommand.ResponseUserEventList(response));
					_gameNetworkHandler._responseGetEventDataCallback = null;
				}
				
				_reconnectData._requestUserEventList.Clear();
			}
			else
			{
				Error(result.statusCode, result.errorCode);
			}

			DateCheck(result.dateTime);
		}
		
		public void ResponseServiceInfo(NetworkCommand.ResponseResult result, NetworkCommand.ResponseServiceInfo response)
		{
			// The service info request takes saved arguments, cleared on success.
			if(result.success && int.Parse(result.statusCode) == (int)StatusCode.OK)
			{
				_status = GameNetworkStatus.ResponseSuccess;
				
				if(_gameNetworkHandler._responseGetServiceInfoCallback != null) 
				{
					_gameNetworkHandler._responseGetServiceInfoCallback(new GameNetworkCommand.ResponseServiceInfo(response));
					_gameNetworkHandler._responseGetServiceInfoCallback = null;
				}
				
				_reconnectData._requestServiceInfo.Clear();
			}
			else
			{
				Error(result.statusCode, result.errorCode);
			}
			
			DateCheck(result.dateTime);
		}
		
		public void ResponseUserOncedayDungeonUnlock(NetworkCommand.ResponseResult result)
		{
			// The once-a-day dungeon unlock reports a flag and clears its saved arguments.
			if(result.success && int.Parse(result.statusCode) == (int)StatusCode.Accepted)
			{
				_status = GameNetworkStatus.ResponseSuccess;
				
				if(_gameNetworkHandler._responseIsSuccessCallback != null) 
				{
					_gameNetworkHandler._responseIsSuccessCallback(true);
					_gameNetworkHandler._responseIsSuccessCallback = null;
				}

				_reconnectData._requestUserOncedayDungeonUnlock.Clear();
			}
			else
			{
				Error(result.statusCode, result.errorCode);
			}
			
			DateCheck(result.dateTime);
		}

		public void ResponseServiceMaintenance(NetworkCommand.ResponseResult result, NetworkCommand.ResponseServiceMaintenance response)
		{
			// The maintenance info read takes no arguments and goes to its callback only.
			if(result.success && int.Parse(result.statusCode) == (int)StatusCode.OK)
			{
				_status = GameNetworkStatus.ResponseSuccess;
				
				if(_gameNetworkHandler._responseGetMaintenanceInfoCallback != null) 
				{
					_gameNetworkHandler._responseGetMaintenanceInfoCallback(new GameNetworkCommand.ResponseServiceMaintenance(response));
					_gameNetworkHandler._responseGetMaintenanceInfoCallback = null;
				}
			}
			else
			{
				Error(result.statusCode, result.errorCode);
			}
			
			DateCheck(result.dateTime);
		}
		
		public void ResponseUserCharaBook(NetworkCommand.ResponseResult result, NetworkCommand.ResponseUserCharaBook response)
		{
			// The chara book read passes its result to _responseGetCharaRecordCallback only.
			if(result.success && int.Parse(result.statusCode) == (int)StatusCode.OK)
			{
				_status = GameNetworkStatus.ResponseSuccess;
				
				if(_gameNetworkHandler._responseGetCharaRecordCallback != null) 
				{
					_gameNetworkHandler._responseGetCharaRecordCallback(new GameNetworkCommand.ResponseUserCharaBook(response));
					_gameNetworkHandler._responseGetCharaRecordCallback = null;
				}
			}
			else
			{
				Error(result.statusCode, result.errorCode);
			}
			
			DateCheck(result.dateTime);
		}
		
		#endregion
	}
}
