/*
 * Opens the shared-food history window after two server reads done in turn: first the share-food
 * list, then the follow list. One completion flag serves both callbacks, so Update resets it
 * before sending the second request. Once both responses are stored, the history window is opened
 * with them. When that window closes, this manager closes with the value saved by
 * ReactionClosedWindow and returns to Boot.
 */
using UnityEngine;
using System;
using Network;
using PlayData;
using Evlalin;

namespace Game.Prefab
{
	public class WindowRestaurantShareHistoryManager : Evlalin.Window
	{
		// ステート
		enum Sequense
		{
			Boot = 0,
			Wait_ReceiveData,		// 親玉のリストのデータを受け取り待ち
			Wait_ReceiveFollowData,	// フォローしてるかどうか詳細データを受け取り待ち

			Wait_Open,		// 一定時間操作を受け付けない && BGM設定待ち

			Polling,

			Max,
		};

		// インスペクタープロパティ
		[Header("●Object Property")]
		[Tooltip("")]
		[SerializeField]
		public Evlalin.WindowManager _windowManager = null;

		// クラスプロパティ
		[System.NonSerialized]
		private Sequense _sequense = Sequense.Boot;

		// 受信データ
		[System.NonSerialized]
		public bool _isComplate = false;
		[System.NonSerialized]
		private GameNetworkCommand.ResponseUserMyshareFoodList _receiveData = null;
		[System.NonSerialized]
		private GameNetworkCommand.ResponseUserFollowList _followList = null;

		// 閉じたときの応答値
		[System.NonSerialized]
		private int _valueClosedWindow;


		// リアクション
		private void ReactionClosedWindow(int value)
		{
			_valueClosedWindow = value;
		}

		// コールバック
		private void GetUserShareFoodDataCallback(GameNetworkCommand.ResponseUserMyshareFoodList shareFoodList)
		{
			// Both callbacks set this same flag, so it tells Update only that the request it is
			// waiting on has finished.
			_isComplate = true;
			_receiveData = shareFoodList;
		}

		private void GetFollowListCallback(GameNetworkCommand.ResponseUserFollowList followList)
		{
			_isComplate = true;
			_followList = followList;
		}


		// オーバーライド
		// 起動時処理
		protected override void Awake()
		{
			base.Awake();
		}

		// 開始処理
		protected override void Start()
		{
			base.Start();

			// ウインドウマネージャの初期化
			_windowManager._sceneRoot = this._manager._sceneRoot;
			this.InitializePileUpManager(_windowManager);

			_sequense = Sequense.Wait_ReceiveData;

			GameNetworkRequestSet.GetMyshareFoodData(new GameNetworkHandler.ResponseGetMyshareFoodDataCallback(GetUserShareFoodDataCallback), GameNetworkManager.ConnectingWindowType.Mask);
		}

		// 更新処理
		protected override void Update()
		{
			base.Update();

			switch (_sequense)
			{
				case Sequense.Boot:
					break;

				case Sequense.Wait_ReceiveData:
					if (_isComplate)
					{
						_sequense = Sequense.Wait_ReceiveFollowData;
						// The flag is cleared before the follow-list request is sent, so the
						// share-food response cannot count as the follow list.
						_isComplate = false;
						GameNetworkRequestSet.GetFollowList(new GameNetworkHandler.ResponseGetFollowListCallback(GetFollowListCallback), GameNetworkManager.ConnectingWindowType.Mask);
					}
					break;
				case Sequense.Wait_ReceiveFollowData:
					if (_isComplate)
					{
						// Slot 0 is the history window. It receives the food data and follow list
						// from both responses.
						WindowRestaurantShareHistory window = (WindowRestaurantShareHistory)_windowManager.ShowWindow(0);
						window.SetInfo(_receiveData._myShareFoodDatas, _followList);

						_sequense = Sequense.Wait_Open;
					}
					break;

				case Sequense.Wait_Open:
					if (_windowManager.IsOpenWindow())
					{
						_sequense = Sequense.Polling;
					}
					break;

				case Sequense.Polling:
					if (_windowManager.IsCloseWindow())
					{
						// The value recorded by ReactionClosedWindow becomes this window's close
						// result, and the state goes back to Boot.
						_manager.CloseWindow(_valueClosedWindow);
						_sequense = Sequense.Boot;
					}
					break;
			}
		}
	}
}
