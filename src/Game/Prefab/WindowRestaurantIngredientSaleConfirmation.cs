/*
 * Asks the player to confirm selling a chosen count of one ingredient, then runs the sale request
 * and reports the result. A LocalState machine polled in Update does the work. SetParameter enters
 * MainLoop, the sale button moves to StartNetwork, Update sends one request and waits, and the end
 * callback moves to Close. Close shuts the window with 1 if a response arrived and 0 otherwise. On
 * a response, the result callback gets the gold gained and the count sold, and the locally stored
 * ingredient count and gold are updated.
 */
using UnityEngine;
using Evlalin;
using Debug = Evlalin.Debug;

namespace Game.Prefab
{
	public class WindowRestaurantIngredientSaleConfirmation : Window
	{
		//--------------------------------------------------------------------------------------
		// [ SerializeField ]
		//--------------------------------------------------------------------------------------
		[SerializeField]	private UILabel		_labelRequest = null;
		[SerializeField]	private UILabel		_labelGetGold = null;

		//--------------------------------------------------------------------------------------
		// [ Public define ]
		//--------------------------------------------------------------------------------------
		public delegate void SetResultCallback( int price, int saleCount );

		//--------------------------------------------------------------------------------------
		// [ private ]
		//--------------------------------------------------------------------------------------
		private enum LocalState
		{
			MainLoop,
			StartNetwork,
			WaitNetwork,
			Close,
			Max,
		}

		/// <summary>
		/// Starts at Max, which no case in Update handles and which disables the back key, until
		/// SetParameter sets MainLoop.
		/// </summary>
		private LocalState	_localState = LocalState.Max;

		private IconBase.ParameterForBalloon _targetParameter;

		private int		_saleCount;

		private SetResultCallback _setResultCallback;

		private GameNetworkCommand.ResponseUserIngredientSale _networkData;

		//--------------------------------------------------------------------------------------
		// [ MonoBehaviour ]
		//--------------------------------------------------------------------------------------
		protected override void Awake(  )
		{
			Debug.Assert( _labelRequest != null );
			Debug.Assert( _labelGetGold != null );
			base.Awake();
		}

		protected override void Update(  )
		{
			base.Update();

			switch( _localState )
			{
				case LocalState.MainLoop:
					break;
				case LocalState.StartNetwork:
					{
						// The state moves to WaitNetwork before the request is sent, so the
						// request goes out only once however many frames the reply takes.
						_localState = LocalState.WaitNetwork;
						Network.NetworkCommand.RequestUserIngredientSale network
							= new Network.NetworkCommand.RequestUserIngredientSale();
						network.ingredientID = _targetParameter._tableID;
						network.specialFlag = IconIngredient.Options.IsSpecial( _targetParameter._options );
						network.saleNum = _saleCount;
						// The first callback receives the response or null; the second moves the
						// window to Close.
						GameNetworkRequestSet.SaleIngredient( GetNetworkDataResultCallback, network, GameNetworkManager.ConnectingWindowType.Mask, EndNetworkDataCallback );
					}
					break;
				case LocalState.WaitNetwork:
					break;
				case LocalState.Close:
					// ネットワーク成功時は成功）ウインドウ、失敗時はウインドウを閉じて終了
					_manager.CloseWindow(( _networkData == null ) ? 0 : 1);
					// Going back to MainLoop makes Close run only once.
					_localState = LocalState.MainLoop;
					break;
			}
		}

		//--------------------------------------------------------------------------------------
		// [ MonoBehaviour ]
		//--------------------------------------------------------------------------------------
		protected override bool IsEnableAndroidBackKeyExtention()
		{
			// The back key works only while idle, not during the request and not before
			// SetParameter.
			return (_localState == LocalState.MainLoop) ? true:false;
		}

		protected override void OnAndroidBackKey()
		{
			OnClickButtonClose();
		}

		//--------------------------------------------------------------------------------------
		// [ Public function ]
		//--------------------------------------------------------------------------------------
		// ウインドウを初期化（大本のシーンから呼ばれます）
		public void Initialize(  )
		{
		}

		// 外部から値を設定する（大本のシーン、ウインドウから呼ばれます）
		public void SetParameter( IconBase.ParameterForBalloon param, int count, ProgramText sceneProgramText, SetResultCallback callback )
		{
			_targetParameter = param;
			_saleCount = count;

			_setResultCallback = callback;

			// The request text is scene text 1 filled with the ingredient name and count; the gold
			// is count times the table buy price, so 3 units at 40 shows 120.
			_labelRequest.text = sceneProgramText.GetText( 1, false, Table.IngredientTable.GetName( _targetParameter._tableID ), count );
			_labelGetGold.text = string.Format( "{0}", count * Table.IngredientTable.GetBuyPrice( _targetParameter._tableID ) );

			_localState = LocalState.MainLoop;
		}

		//--------------------------------------------------------------------------------------
		// [ public function ]
		//--------------------------------------------------------------------------------------
		public void OnClickButtonClose(  )
		{
			// Cancel reports 0 gold and 0 sold, then lets Update close the window.
			_setResultCallback( 0, 0 );

			_localState = LocalState.Close;
		}

		public void OnClickButtonSale(  )
		{
			_localState = LocalState.StartNetwork;
		}

		public void GetNetworkDataResultCallback( GameNetworkCommand.ResponseUserIngredientSale saleResult )
		{
			_networkData = saleResult;

			if( _networkData == null )
			{
				_setResultCallback( 0, 0 );
			}
			else
			{
				int oldGold = PlayData.MenuData.userPropertyInfo.GetGold();
				// Gold gained is the server's new total minus the locally held total; for example,
				// 1200 - 1000 = 200. It must be read before SetGold below replaces the local
				// value.
				int sa = _networkData._gold.value - oldGold;

				_setResultCallback( sa, _saleCount );

				// The local stock becomes the owned count minus the sold count. It is stored under
				// the high-quality or normal count according to the special flag, then saved.
				int haveCount = IconIngredient.Options.GetNum( _targetParameter._options );
				if( IconIngredient.Options.IsSpecial( _targetParameter._options ) )
				{
					Backup.BackupData.myIngredientInfo.SetMyIngredientNumHQ( _targetParameter._tableID, ( haveCount - _saleCount) );
				}
				else
				{
					Backup.BackupData.myIngredientInfo.SetMyIngredientNumNormal( _targetParameter._tableID, ( haveCount - _saleCount) );
				}

				Backup.BackupData.myIngredientInfo.Save();

				PlayData.MenuData.userPropertyInfo.SetGold( _networkData._gold.value );
			}
		}

		public void EndNetworkDataCallback(  )
		{
			// Runs once the request ends, whether or not a response arrived.
			_localState = LocalState.Close;
		}
	}
}
