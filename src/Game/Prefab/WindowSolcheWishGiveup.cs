/*
 * Confirms giving up the entry at a given index. Yes sends a cancel request for that entry's slot
 * number. On success the local entry is destroyed and the window closes with Giveup; on failure it
 * closes with Cancel. Both buttons share one flag so only the first press acts, and the back key
 * counts as No.
 */
using UnityEngine;
using Evlalin;
using UnityEngine.SceneManagement;
using PlayData;
using Network;
using static Network.NetworkCommand;

namespace Game.Prefab
{
	public class WindowSolcheWishGiveup : Window
	{
		public enum Result
		{
			Giveup = 0,
			Cancel,
		}

		public SolcheWishItem _item = null;
		int _index = 0;

		bool _isButtonSelected = false;

		public void SetParameter(int index)
		{
			this._index = index;
			// The item view is filled from the index alone, with null as its first argument.
			this._item.SetParamater(null, this._index);
		}

		//─────────────────────────────────────
		//ボタンリアクション
		//─────────────────────────────────────

		public void ButtonReactionYes()
		{
			if (this._isButtonSelected)
			{
				return;
			}
			this._isButtonSelected = true;

			RequestUserSolcheRequestCancel param = new RequestUserSolcheRequestCancel();
			param.slotNumber = SolcheRequestData.GetSolcheSlotNumber(this._index);
			GameNetworkRequestSet.CancelSolcheRequest(new GameNetworkHandler.ResponseIsSuccessCallback(NetworkCallback), param, GameNetworkManager.ConnectingWindowType.Mask, null);
		}

		void NetworkCallback(bool success)
		{
			if (success == true)
			{
				SolcheRequestData.Destruction(this._index);
				this._manager.CloseWindow((int)Result.Giveup);
			}
			else
			{
				this._manager.CloseWindow((int)Result.Cancel);
			}
		}

		public void ButtonReactionNo()
		{
			if (this._isButtonSelected)
			{
				return;
			}
			this._isButtonSelected = true;

			this._manager.CloseWindow((int)Result.Cancel);
		}

		protected override void OnAndroidBackKey()
		{
			this.ButtonReactionNo();
		}
	}
}
