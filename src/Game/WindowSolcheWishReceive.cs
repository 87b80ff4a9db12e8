/*
 * Shows the rewards just received from Solche wish slots, one item per slot, and plays a pickup
 * sound once the window is open. SetParameter fills the grid from slot data and sizes the window
 * to the item count; the button closes with result 0.
 */
using Evlalin;
using UnityEngine;

namespace Game
{
	namespace Prefab
	{
		//BackKey非対応
		public class WindowSolcheWishReceive : Window
		{
			public GameObject _gameObjectItemOriginal;
			public UIGrid _gridItem;
			public UIWidget _widgetWindowBase;

			private int _receiveCount;
			/// <summary>
			/// Window heights indexed by item count minus one: one item gives 680, two give 800,
			/// three give 920.
			/// </summary>
			private readonly float[] _windowSizeY =
			{
				680.0f,
				800.0f,
				920.0f,
			};

			private bool _sePlayed;

			protected override void Update()
			{
				base.Update();

				//窓出した時の音
				if( !_sePlayed && _state == WindowState.Wait )
				{
					const string seName = "SE_TOWN_COMMON_ITEM_GET";
					_sePlayed = true;
					SoundManager.PlaySE( seName );
				}
			}

			public void SetParameter( int index )
			{
				if( index == WindowSolcheWishMain.indexAll )
				{
					// For receive-all, every slot still flagged cleared is added.
					for( int i = 0; i < Defines.SolcheRequestNum; i++ )
					{
						if( PlayData.SolcheRequestData.GetClearFlag( i ) )
						{
							AddItem( i );
						}
					}
				}
				else
				{
					AddItem( index );
				}
				_gridItem.Reposition();

				//ウィンドウのサイズをいじる
				_widgetWindowBase.SetRect( _widgetWindowBase.localCenter.x, _widgetWindowBase.localCenter.y, _widgetWindowBase.localSize.x, _windowSizeY[_receiveCount - 1] );
				_widgetWindowBase.transform.localPosition = Vector3.zero;
			}

			public void AddItem( int index )
			{
				GameObject obj;

				// The first item reuses the template already placed in the grid; later ones are
				// clones of it.
				if( _receiveCount == 0 )
				{
					obj = _gameObjectItemOriginal;
				}
				else
				{
					obj = ( GameObject )Instantiate( _gameObjectItemOriginal );
				}
				_receiveCount++;

				//インスタンス化したオブジェクトで実行すると、全アイテムで上書きされる
				uint rewardID = Table.SolcheRequestRewardTable.GetRewardID( PlayData.SolcheRequestData.GetSolcheRequestRewardID( index ) );
				obj.GetComponent<Utility.ViewPresent>().SetPresentParamater( Table.RewardTable.GetTargetID( rewardID ), Table.RewardTable.GetNum( rewardID ) );

				obj.transform.SetParent( _gridItem.transform );
				obj.transform.localPosition = Vector3.zero;
				obj.transform.localScale = Vector3.one;
			}

			public void ButtonReaction()
			{
				_manager.CloseWindow( 0 );
			}
		}
	}
}
