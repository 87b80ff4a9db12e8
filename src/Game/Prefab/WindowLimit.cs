/*
 * Shows the player's birth year and month and this month's spending, both fetched from the server.
 * SetInfo supplies the text source and fills placeholder text, and Start sends the request. The
 * callback fills the labels and raises a flag, and Update then moves from waiting to polling and
 * allows the Android back key. Until then the back key is refused, so it can't close the window
 * while the request is pending.
 */
using Evlalin;
using Table;
using UnityEngine;
using GameNetworkManager = Game.GameNetworkManager;
using GameNetworkRequestSet = Game.GameNetworkRequestSet;


namespace Game.Prefab
{
	public class WindowLimit : Window
	{
		private enum State
		{
			Boot,
			Wait_ReceiveData,
			Polling,
		}


[Tooltip("")]
[Header("●Label Property")]
		[SerializeField] UILabel _labelBirthDay				= null;
[Tooltip("")]
		[SerializeField] UILabel _labelPurchaceMoneyOfMonth	= null;

		/// <summary>
		/// Stays at Boot until Start sends the request, then at Wait_ReceiveData until the callback
		/// sets the flag. Polling does nothing afterwards.
		/// </summary>
		[System.NonSerialized]	State							_windowState							= State.Boot;
		[System.NonSerialized]	bool							_isComplateReceiveUserData				= false;
		[System.NonSerialized]	WindowShopManager.ProgramTextManager	_programTextManager			= null;
		[System.NonSerialized]	bool							_isEnableBackKey						= false;




		void ResponseGetUserDataCallback( GameNetworkCommand.ResponseUserSystemGet userData )
		{
			// Splits, for example, "1990-04" on '-' into "1990" and "04", giving year 1990 and
			// month 4. This relies on SetInfo having set the text manager first.
			string[]	separeteDateStr	= userData._birthYearMonth.Split( new char[]{ '-' }, System.StringSplitOptions.RemoveEmptyEntries );
			int			birthYear		= int.Parse( separeteDateStr[0] );
			int			birthMonth		= int.Parse( separeteDateStr[1] );

			_labelBirthDay.text = string.Format( _programTextManager.GetProgramText( WindowShopManager.ProgramTextManager.Type.Limit, 0 ), birthYear, birthMonth );
			_labelPurchaceMoneyOfMonth.text = userData._chargeMoneyThisMonth.value.ToString();

			_isComplateReceiveUserData = true;
		}
		
		
		public void PushButtonCloseCallback()
		{
			_manager.CloseWindow( 0 );
		}


		protected override void OnAndroidBackKey()
		{
			PushButtonCloseCallback();
		}


		protected override bool IsEnableAndroidBackKeyExtention()
		{
			// Both this window's flag and the base check must allow the back key.
			bool isEnableBackKey = _isEnableBackKey && base.IsEnableAndroidBackKeyExtention();
			return ( isEnableBackKey );
		}

		
		public void SetInfo( WindowShopManager.ProgramTextManager manager )
		{
			_programTextManager = manager;
			// Uses the same format string as the callback, with dashes in place of year and month
			// until data arrives.
			_labelBirthDay.text = string.Format( manager.GetProgramText( WindowShopManager.ProgramTextManager.Type.Limit, 0 ), "----", "--" );
			_labelPurchaceMoneyOfMonth.text = "-----";
		}


		protected override void Start()
		{
			base.Start();

			_windowState = State.Wait_ReceiveData;
			Network.NetworkCommand.RequestUserSystemGet request = new Network.NetworkCommand.RequestUserSystemGet();
			request.getAgeDataFlag = true;
			request.getMoneyDataFlag = true;
			request.getDeviceDataFlag = false;

			GameNetworkRequestSet.GetUserData( ResponseGetUserDataCallback, request, GameNetworkManager.ConnectingWindowType.Mask, null );
		}


		protected override void Update()
		{
			base.Update();

			switch( _windowState ) {
			case State.Boot:
				break;

			case State.Wait_ReceiveData:
				if( _isComplateReceiveUserData ) {

					_windowState = State.Polling;
					_isEnableBackKey	= true;
				}
				break;

			case State.Polling:
				break;
			}
		}
	}
}
