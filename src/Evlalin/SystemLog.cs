/*
 * Keeps one persistent instance that counts, per scene name, how often stay-time measurement was
 * started and how long it ran, and passes dungeon play logs to the network layer.
 * StartCountSceneStayTime and FinishCountSceneStayTime work in pairs. While one measurement is
 * open, further starts are ignored, and a finish without a start does nothing.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using static Network.NetworkCommand;
using LitJson;
using Game;
using P31RestKit;

namespace Evlalin
{
	/// <summary>
	/// システムログ管理クラス
	/// </summary>
	public class SystemLog : SingletonMonoBehaviour<SystemLog>
	{
		/// <summary>
		/// 初期化しているか確認する
		/// </summary>
		/// <returns>true=初期化済み / false=未初期化</returns>
		public static bool IsInitialized() { return SingletonMonoBehaviour<SystemLog>.Instance._isInitialized; }



		/// <summary>
		/// シーンの滞在時間を測定するのを開始
		/// </summary>
		/// <param name="sceneName">シーン名</param>
		public static void StartCountSceneStayTime(string sceneName)
		{
			SystemLog instance = SystemLog.Instance;

			// Only one scene is measured at a time, so a second start before the finish is dropped
			// and its enter count is not raised.
			if(instance._isCountingSceneStayTime == true){ return; }
			instance._startStayTime = DateTime.Now;
			instance._staySceneName = sceneName;

			if(instance._countSceneStayTime.ContainsKey(sceneName) == false){
				instance._countSceneStayTime.Add(sceneName, new SceneLogInfo());
			}
			// The increment reads through ValueInt's property, adds one and writes back through
			// the same property.
			instance._countSceneStayTime[sceneName]._enterCount.value ++;

			instance._isCountingSceneStayTime = true;
		}

		/// <summary>
		/// シーンの滞在時間計測を終了する
		/// </summary>
		public static void FinishCountSceneStayTime()
		{
			SystemLog instance = SystemLog.Instance;
			if(instance._isCountingSceneStayTime == false)	{ return; }

			// Elapsed wall-clock time from DateTime.Now; a start at 10:00:00 and a finish at
			// 10:02:30 add 2 min 30 s to that scene's total.
			TimeSpan ts = DateTime.Now - instance._startStayTime;
			instance._countSceneStayTime[instance._staySceneName]._totalTime += ts;

			instance._isCountingSceneStayTime = false;
		}

		/// <summary>
		/// 周回ログをサーバーに送る
		/// </summary>
		/// <param name="info">周回ログ情報クラスインスタンス</param>
		public static void SendDungeonLog(DungeonPlayLog info, GameNetworkHandler.ResponseIsSuccessCallback callback, GameNetworkManager.EndGameNetworkCallback endCallback = null )
		{
			RequestUserDungeonPlay sendData = info.CreateSendData();
			// The log object builds its own request body, which is sent with a mask-style
			// connecting window. Results come back only through the two callbacks.
			GameNetworkRequestSet.SendDungeonPlayLog(callback, sendData, GameNetworkManager.ConnectingWindowType.Mask, endCallback);
		}

		/// <summary>
		/// 初期化する
		/// FirstSceneなどから呼ばれることを想定
		/// </summary>
		public static void Initialize()
		{
			SystemLog instance = SystemLog.Instance;
			instance._isInitialized = true;
		}

		/// <summary>
		/// とりあえず破棄しない
		/// </summary>
		void Awake()
		{
			// Survives scene loads, so the counters build up across scenes.
			DontDestroyOnLoad(gameObject);
		}

		// Use this for initialization
		void Start()
		{
		}

		// Update is called once per frame
		void Update()
		{
		}
		
		#region ### シーンログ情報 ###

		[System.Serializable]
		private class SceneLogInfo
		{
			public ValueInt _enterCount;		// 入室回数
			public TimeSpan _totalTime;			// 合計時間

			public SceneLogInfo(){
				this._enterCount = new ValueInt(0);
				this._totalTime = new TimeSpan(0, 0, 0, 0);
			}
		};
		#endregion

		#region ### メンバ変数 ###

		[NonSerialized]
		private bool _isInitialized = false;

		[NonSerialized]
		private bool _isCountingSceneStayTime = false;
		[NonSerialized]
		Dictionary<string, SceneLogInfo> _countSceneStayTime = new Dictionary<string, SceneLogInfo>();
		[NonSerialized]
		string _staySceneName = new string("".ToCharArray());
		[NonSerialized]
		DateTime _startStayTime = new DateTime();

		#endregion
	}
}
