/*
 * Purchase error dialog that shows this month's charged amount. Start shows a placeholder and
 * requests user data with the age and money flags set. The response callback writes the amount to
 * the label and raises a flag, and Update moves from Wait_ReceiveData to Polling once that flag is
 * set. The two buttons close the window with a ReturnButtonIndex value.
 */
using UnityEngine;
using Evlalin;
using System;
using Network;

namespace Game.Prefab
{
	public class WindowErrorBuy : Evlalin.Window
	{
		public enum ReturnButtonIndex
		{
			CheckLimitAge,
			OK,
			Max,
		}

		enum State
		{
			Boot,

			Wait_ReceiveData,

			Polling,
		}

		[TooltipAttribute("")]
		[HeaderAttribute("●Label Property")]
		[SerializeField] UILabel _labelPurchase;			//	購入金額
		/// <summary>
		/// Set only by ResponseGetUserDataCallback.
		/// </summary>
		[NonSerialized] bool				_isComplateReceiveUserData;

		[NonSerialized] State				_windowState;

        public WindowErrorBuy() {
        }

		/// <summary>
		/// ユーザーデータ受信完了コールバック
		/// </summary>
		void ResponseGetUserDataCallback(GameNetworkCommand.ResponseUserSystemGet userData)
		{
			// The raw monthly charge number, with no formatting.
			_labelPurchase.text = userData._chargeMoneyThisMonth.value.ToString();
			_isComplateReceiveUserData = true;
		}

		//	OKボタンのコールバック
		public void PushButtonOKCallback()
		{
			_manager.CloseWindow( (int)ReturnButtonIndex.OK );
		}

		//	年齢確認するコールバック
		public void PushButtonCheckLimitAgeCallback()
		{
			_manager.CloseWindow( (int)ReturnButtonIndex.CheckLimitAge );
		}

		protected override void Start()
		{
			base.Start();
			// Placeholder shown until the response arrives.
			_labelPurchase.text = "-----";
			Network.NetworkCommand.RequestUserSystemGet data = new Network.NetworkCommand.RequestUserSystemGet();
			data.getAgeDataFlag    = true;      /* 年齢情報取得フラグ. */
			data.getMoneyDataFlag  = true;      /* 課金情報.月間の課金限度額を取得する. */
			data.getDeviceDataFlag = false;      /* コード利用制限確認時に利用.*/
			GameNetworkRequestSet.GetUserData(ResponseGetUserDataCallback, data, GameNetworkManager.ConnectingWindowType.Mask);
		}

		protected override void Update()
		{
			base.Update ();

			switch( _windowState )
			{
			case State.Boot:
				break;
			// Polling is entered only after the response callback has set
			// _isComplateReceiveUserData.
			case State.Wait_ReceiveData:
				//	データを受信に全部成功したら、ポーリングへ移行する。
				if( true == _isComplateReceiveUserData )
				{
					_windowState = State.Polling;
				}
				break;
			case State.Polling:
				break;
			}
		}
	}
}
