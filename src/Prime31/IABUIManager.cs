/*
 * Draws an immediate-mode test panel whose buttons start store initialization, two item purchases,
 * a gem summary request and a Google IAB consume. The callbacks only log their results, and the
 * summary callback also raises a flag that the Get GemCount button clears before each request.
 */
using UnityEngine;
using Prime31;

using Evlalin;
using Game;
using Game.GameNetworkCommand;

namespace Prime31
{
	public class IABUIManager : MonoBehaviourGUI
	{
		/// <summary>
		/// Every Initialize, Buy and Purchase Only press dereferences this through GetInstance.
		/// </summary>
		public Game.Store.Assistant store;

		/// <summary>
		/// Cleared when a summary request is sent and set when its response arrives, so it shows
		/// whether the latest request has answered.
		/// </summary>
		protected bool	_bEndCallback = false;
	
		private void Start()
		{}

		private void	EndInit(bool b)
		{
			Evlalin.Debug.Log("EndInit!!");
		}

		private void	EndPurchase(bool b, ValueInt totalGem, ValueInt paidGem, ValueInt freeGem)
		{
			Evlalin.Debug.Log("EndPurchase!!");
		}

		private void	CreateGemPurchaseCallback(ResponseCoinCreate data)
		{
			Evlalin.Debug.Log("$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$");
			Evlalin.Debug.Log( string.Format("CreateGemPurchaseCallback = {0}",data._bridgeTransId.value ) );
		}

		private void	ResponseGetGemSummaryCallback(Game.GameNetworkCommand.ResponseCoinSummary gemSummary)
		{
			Evlalin.Debug.Log("$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$");
			Evlalin.Debug.Log( string.Format("HasGems[{0}] [{1}]] [{2}]",gemSummary._hasCoins,
																		  gemSummary._hasPaidCoins,
																		  gemSummary._hasFreeCoins) );
			_bEndCallback = true;
		}

		private void OnGUI()
		{
			// beginColumn and endColumn bracket all buttons and must stay paired.
			beginColumn();
			if( GUILayout.Button( "Initialize" ) )
			{
				store.GetInstance().Initialize( new Game.Store.InitializeCallback( this.EndInit ) ,false );
			}

			if( GUILayout.Button( "Buy" ) )
			{
				store.GetInstance().PurchaseItem( Table.ConvertID.ToValue("CHP00008"), new Game.Store.PurchaseItemCallback( this.EndPurchase ) ,false );
			}

			if( GUILayout.Button( "Purchase Only" ) )
			{
				// Same call as Buy, with a different item and a final argument of true instead of
				// false.
				store.GetInstance().PurchaseItem( Table.ConvertID.ToValue("CHP00006"), new Game.Store.PurchaseItemCallback( this.EndPurchase ) ,true );
			}
			
			if( GUILayout.Button( "Get GemCount" ) )
			{
				_bEndCallback = false;
				Game.GameNetworkRequestSet.GetGemSummary( new Game.GameNetworkHandler.ResponseGetGemSummaryCallback( this.ResponseGetGemSummaryCallback ), Game.GameNetworkManager.ConnectingWindowType.Mask, null );
			}

			if( GUILayout.Button( "Consume Test Purchase" ) )
			{
				GoogleIAB.consumeProduct("mino_jem_120_test");
			}

			if( GUILayout.Button( "Save" ) )
			{	}
			
			
			if( GUILayout.Button( "Load" ) )
			{	}
			endColumn();
		}

	}
}
