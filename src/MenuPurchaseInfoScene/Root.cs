/*
 * Scene root for the purchase info menu. Update polls ReceiveMessage each frame until it finishes,
 * then starts the fade-in. ReceiveMessage walks a short sequence: it fills the coin counts from
 * menu data held locally, then asks the server for user system data and waits for the callback.
 * The callback fills the monthly spend, the birth year and month, and the age-band markers. Each
 * wait step advances on the shared _bReceiveSuccess flag that the callbacks set.
 */
using UnityEngine;

namespace MenuPurchaseInfoScene
{
	// ルート
	public class Root : Game.RootMenuSceneRoot 
	{
		private enum State
		{ 
			Setup,
			ReceiveMessage,
			FadeIn,
			Main,
			ChangeScene,
			Exit,
		};
		private State _state = State.Setup;

		private enum ReceiveState
		{
			GetGemSummary = 0,
			WaitGemSummary,
			GetUserData,
			WaitUserData,
			End,
		};
		private ReceiveState _receiveState = ReceiveState.GetGemSummary;

		// 受信成功
		private bool _bReceiveSuccess = false;

		[SerializeField] private UILabel _labelHasCoins = null;
		[SerializeField] private UILabel _labelHasPaidCoins = null;
		[SerializeField] private UILabel _labelHasFreeCoins = null;
		[SerializeField] private UILabel _labelChageMoneyThisMonth = null;
		[SerializeField] private UILabel _labelBirthDay = null;

		[SerializeField] private Evlalin.ProgramText _programTextScene = null;

		/// <summary>
		/// One object per LimitAge band; the user data callback hides all of them and then shows
		/// one.
		/// </summary>
		[SerializeField] private GameObject[] _goLimitAges = new GameObject[ (int)LimitAge.Max ];
		private enum LimitAge
		{
			Under16 = 0,
			Under20,
			Over20,
			Max,
		}

		// Awake.
		override protected void Awake()
		{
			// 基本Awake
			base.Awake();
		}
		// Use this for initialization
		override protected void Start () 
		{
			// 基本処理
			base.Start();
		}
		// Update is called once per frame
		override protected void Update () 
		{
			base.Update();

			switch( _state )
			{
			case State.Setup:
				_state = State.ReceiveMessage;
				break;
			case State.ReceiveMessage:
			{
				if( ReceiveMessage() )
				{
					// フェードイン
					Evlalin.SceneManager.GetInstance().SetSceneFadeInStart();
					_state = State.FadeIn;
				}
			}break;
			case State.FadeIn:
			{
				if( Evlalin.SceneManager.GetInstance().IsSceneChangeFade() )
					_state = State.Main;
			}break;
			case State.Main:
				break;
			case State.ChangeScene:
				break;
			case State.Exit:
				break;
			}
		}

		// メッセージ受信
		private bool ReceiveMessage()
		{
			switch( _receiveState )
			{
			case ReceiveState.GetGemSummary:
				_labelHasCoins.text = PlayData.MenuData.userPropertyInfo.GetGem().ToString();
				_labelHasPaidCoins.text = PlayData.MenuData.userPropertyInfo.GetPaidGem().ToString();
				_labelHasFreeCoins.text = PlayData.MenuData.userPropertyInfo.GetFreeGem().ToString(); 

				_bReceiveSuccess = true;

				// The flag is already set, so WaitGemSummary passes on the next frame without any
				// request.
				_receiveState = _receiveState + 1;
				break;
			case ReceiveState.GetUserData:
			{
				Network.NetworkCommand.RequestUserSystemGet request = new Network.NetworkCommand.RequestUserSystemGet();
				request.getAgeDataFlag = true;
				request.getMoneyDataFlag = true;
				request.getDeviceDataFlag = false;  // 半年以上前に登録されたデバイス情報は変更できない対応

				Game.GameNetworkRequestSet.GetUserData(
					new Game.GameNetworkHandler.ResponseGetUserDataCallback( ResponseGetUserDataCallback ), 
					request,
					Game.GameNetworkManager.ConnectingWindowType.Mask );


				// Adding one relies on each wait state directly following its request state in
				// ReceiveState.
				_receiveState = _receiveState + 1;
			}break;

			// 受信待ち
			case ReceiveState.WaitGemSummary:
			case ReceiveState.WaitUserData:
				if( _bReceiveSuccess )
				{
					// The flag is cleared on leaving a wait, so the next wait needs a fresh
					// callback.
					_receiveState = _receiveState + 1;
					_bReceiveSuccess = false;
				}
				break;

			// 終了
			case ReceiveState.End:
				// End keeps returning true, but Update polls only while in ReceiveMessage.
				return true;
			}
			return false;
		}
		// ジェム保持状態取得（購入情報）
		private void ResponseGetGemSummaryCallback( Game.GameNetworkCommand.ResponseCoinSummary gemSummary )
		{
			_labelHasCoins.text = gemSummary._hasCoins.value.ToString();
			_labelHasPaidCoins.text = gemSummary._hasPaidCoins.value.ToString();
			_labelHasFreeCoins.text = gemSummary._hasFreeCoins.value.ToString();
			
			_bReceiveSuccess = true;
		}
		// カスタマー情報（購入上限額や年齢）
		private void ResponseGetUserDataCallback( Game.GameNetworkCommand.ResponseUserSystemGet userData )
		{
			// 今月ジェム使用金額
			_labelChageMoneyThisMonth.text = userData._chargeMoneyThisMonth.value.ToString();

			// 誕生日情報
			string[] str = userData._birthYearMonth.Split( new char[] { '-' } );
			// The birth value is split on '-'. For 2000-04 the year stays the text 2000 and the
			// month parses to 4, dropping the leading zero, and both go into program text 0.
			string year = str[0];
			_labelBirthDay.text = string.Format( _programTextScene.GetText(0), year, int.Parse(str[1]) );

			// 一度フラグ切る
			for( int i = 0; i < _goLimitAges.Length; i++ )
			{
				_goLimitAges[i].SetActive( false );
			}
			// 0:16未満、1：20未満、 2：それ以上
			LimitAge limitAge = LimitAge.Over20;
			// Borders are checked from the lowest up, so a value below both lands in Under16.
			if( userData._cesaLimitAge.value < Game.Defines.AgeBorderKidsSupport )
				limitAge = LimitAge.Under16;
			else if( userData._cesaLimitAge.value < Game.Defines.AgeBorderNoLimit )
				limitAge = LimitAge.Under20;

			_goLimitAges[ (int)limitAge ].SetActive( true );
			
			// Setting the flag last lets WaitUserData advance on its next poll.
			_bReceiveSuccess = true;
		}
	}
}
