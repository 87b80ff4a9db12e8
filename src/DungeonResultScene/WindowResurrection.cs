/*
 * Asks whether to spend one resurrection item to continue a failed dungeon run. SetParameter must
 * be called before Start, because Start reads the continue limit to fill the before and after
 * labels. Yes sends a RetryDungeon request. Its response updates the saved dungeon progress and
 * the local item count, then closes the window with Yes. No and the back key close it with No.
 */
using Backup;
using PlayData;
using GameNetworkCommand = Game.GameNetworkCommand;
using GameNetworkHandler = Game.GameNetworkHandler;
using GameNetworkManager = Game.GameNetworkManager;
using GameNetworkRequestSet = Game.GameNetworkRequestSet;

namespace DungeonResultScene
{
	public class WindowResurrection : Evlalin.Window
	{
		public enum ButtonKind
		{
			Yes = 0,
			No,

			Max,
		}

		public UILabel _labelHaveItemBefore = null;
		public UILabel _labelHaveItemAfter = null;
		public UILabel _labelHaveTimeBefore = null;
		public UILabel _labelHaveTimeAfter = null;
		private int _haveItemAfter = 0;
		/// <summary>
		/// Set on the first button press and never cleared here, so every later press, including
		/// the back key, is ignored.
		/// </summary>
		private bool _isButtonSelected = false;
		private int _resurrectionMax = 0;

		protected override void Start()
		{
			base.Start();

			int haveItem = MenuData.userPropertyInfo.GetGoodsNum(MenuData.userPropertyInfo.goodsResurrectionID.value);
			this._haveItemAfter = haveItem - 1;

			// Remaining continues are the limit minus the saved continue count. With a limit of 3
			// and 1 continue used, the labels show 2 before and 1 after. No lower bound applies to
			// the item count either, so holding 0 items shows -1 after.
			int haveTime = this._resurrectionMax - BackupData.GetDungeonProcessInfo().partyInfo.continueCount.value;
			int haveTimeAfter = haveTime - 1;

			this._labelHaveItemBefore.text = haveItem.ToString();
			this._labelHaveItemAfter.text = this._haveItemAfter.ToString();

			this._labelHaveTimeBefore.text = haveTime.ToString();
			this._labelHaveTimeAfter.text = haveTimeAfter.ToString();
		}

		protected override void Update()
		{
			base.Update();
		}

		public void OnClickButton(string buttonName)
		{
			if (this._isButtonSelected)
			{
				return;
			}
			this._isButtonSelected = true;

			if (buttonName == "Btn_Yes")
			{
				// 復活させたい
				GameNetworkRequestSet.RetryDungeon(new GameNetworkHandler.ResponseRetryDungeonCallback(this.ResponseRetryDungeonCallback), GameNetworkManager.ConnectingWindowType.Mask, null);
			}
			else
			{
				this._manager.CloseWindow((int)ButtonKind.No);
			}
		}

		protected override void OnAndroidBackKey()
		{
			this.OnClickButton("Btn_No");
		}

		public void ResponseRetryDungeonCallback(GameNetworkCommand.ResponseUserDungeonRetry retryDungeon)
		{
			// The continue count is taken from the server's retry number rather than incremented
			// locally.
			BackupData.DungeonProcessInfo processInfo = BackupData.GetDungeonProcessInfo();
			// 回数復活
			processInfo.partyInfo.continueCount.value = retryDungeon._retryNum.value;
			// ゲームオーバーを解除
			processInfo.gameover = false;
			// フィールドに戻る
			processInfo.dungeonContinue = true;
			BackupData.SetDungeonProcessInfo(processInfo);
			BackupData.dungeonProcessInfo.Save();

			// Uses the count computed in Start rather than a fresh read, so it assumes exactly one
			// item was consumed.
			MenuData.userPropertyInfo.SetGoodsNum(MenuData.userPropertyInfo.goodsResurrectionID.value, this._haveItemAfter);

			this._manager.CloseWindow((int)ButtonKind.Yes);
		}

		public void SetParameter(int resurrectionMax)
		{
			this._resurrectionMax = resurrectionMax;
		}
	}
}
