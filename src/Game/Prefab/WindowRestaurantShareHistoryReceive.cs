/*
 * A dialog that reports collected thank-you gold: the amount, and either a single-person message
 * or one that names how many people. SetInfo fills the labels and asserts that both numbers are
 * positive. Update starts in Polling and moves to WaitOpen once opening begins. When the window is
 * fully open it plays the item-get sound and returns to Polling. The OK button closes the window
 * with value 0.
 */
using UnityEngine;
using System;
using Evlalin;
using Network;

namespace Game.Prefab
{
	public class WindowRestaurantShareHistoryReceive : Evlalin.Window
	{
		// 受け取りのタイプ
		public enum ReceiveType
		{
			Single = 0,
			Multi,

			Max
		}

		// 操作するステート
		private enum ControllState
		{
			WaitOpen = 0,

			Polling,

			WaitClose,

			Max,
		};

		// プロパティ
		[System.NonSerialized]
		private bool _isInitialize = false;
		[System.NonSerialized]
		private ControllState _controllState = ControllState.Polling;

		[Header("●Object Property")]
		[Tooltip("")]
		[SerializeField]
		private UIButton _buttonOK = null;

		[Tooltip("")]
		[SerializeField]
		private UILabel _labelGoldText = null;
		[Tooltip("")]
		[SerializeField]
		private UILabel _labelGoldNum = null;

		// プロパティ


		// パブリック関数
		public void PushButtonOKCallback()
		{
			_manager.CloseWindow(0);
			_isInitialize = false;

			Evlalin.SoundManager.PlaySE( "SE_UICOMMON_ENTER_01" );
		}

		/// <summary>
		/// お礼金、受け取る人数を引数にデータを作成する
		/// </summary>
		/// <param name="goldNum">お礼金</param>
		/// <param name="userNum">受け取る人数</param>
		public void SetInfo(int goldNum, int userNum)
		{
			Evlalin.Debug.Assert( goldNum > 0 && userNum > 0 );

			// A count of 1 uses the fixed message, and any larger count is formatted into the
			// other message.
			if (userNum == 1)
			{
				_labelGoldText.text = "お礼を受け取りました。";
			}
			else
			{
				_labelGoldText.text = string.Format("{0}人からお礼を受け取りました。", userNum);
			}
			_labelGoldNum.text = goldNum.ToString();

			_isInitialize = true;
		}


		// オーバーライド
		// 開始処理
		protected override void Start()
		{
			base.Start();
		}

		// 更新処理
		protected override void Update()
		{
			base.Update();

			switch(_controllState)
			{
				case ControllState.WaitOpen:
					if (IsOpen())
					{
						_controllState = ControllState.Polling;


						Evlalin.SoundManager.PlaySE( "SE_TOWN_COMMON_ITEM_GET" );
					}
					break;

				case ControllState.Polling:
					// The sound plays once per opening, because the state waits in WaitOpen until
					// IsOpen and then returns to Polling.
					if (IsOpening())
					{
						_controllState = ControllState.WaitOpen;
					}
					break;

				case ControllState.WaitClose:
					if (IsClose())
					{
						_controllState = ControllState.Polling;
					}
					break;
			}
		}					
	}
}
