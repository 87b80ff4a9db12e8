/*
 * Outer shop window that opens WindowShop inside its own child WindowManager and closes itself
 * when that shop reports Close. Start links the child manager to the parent's scene root and
 * pile-up hierarchy, then opens the shop. Opening passes the first tab and the shared text manager
 * and clears the stored shop info. Update moves from Wait_OpenWindow to Polling once the child
 * manager reports an open window.
 */
using PlayData;
using UnityEngine;

namespace Game.Prefab
{
	public sealed class WindowShopManager : Evlalin.Window
	{
		private enum State
		{
			Boot,
			Wait_OpenWindow,
			Polling,
			Wait_CloseWindow,

			Max,
		}

		private enum WindowType
		{
			None = -1,

			Shop,

			Max,
		}

		[System.Serializable]
		public class ProgramTextManager
		{
			public enum Type
			{
				BuyGem = 0,
				BuyGoods,
				ExchangeConfirmation,
				Limit,
				ErrorCommon,
				Common,
				NetworkError,

				Max,
			}

			public Evlalin.ProgramText[] _componentProgramText;

			/// <summary>
			/// The array must hold one ProgramText per Type, in enum order. For example,
			/// GetProgramText(Type.BuyGoods, 3) reads text 3 from element 1.
			/// </summary>
			public string GetProgramText(Type type, uint textID)
			{
				return this._componentProgramText[(int)type].GetText(textID, GameGlobalConst.FALSE);
			}
		}

		#region editable
		[SerializeField]
		[Tooltip("")]
		private Evlalin.WindowManager _windowManager = null;
		#endregion // editable

		#region non-editable
		//! ＩＤ指定による文言取得のためのマネージャ（Window内の３つのページで利用）.
		[Tooltip("")]
		[SerializeField] private ProgramTextManager _programText = new ProgramTextManager();

		private State _sceneState = State.Boot;
		private WindowType _windowType = WindowType.None;

		private WindowShop _objectWindowShop = null;		///< Window内ウインドウを開く際の参照用.

		private WindowBuyGoods.ReceiveGoodsInfo.TmpGoodsType _typeFirstOpenTab = WindowBuyGoods.ReceiveGoodsInfo.TmpGoodsType.None;
		#endregion

		/**
		 * グッズ購入ウインドウで最初に開くタブ指定.
		 * @param type タブのタイプ指定.
		 **/
		public void SetTypeFirstOpenTabForBuyGoods(WindowBuyGoods.ReceiveGoodsInfo.TmpGoodsType type)
		{
			// Read only by OpenWindow, which runs in Start, so a call after Start does not affect
			// the shop already opened.
			this._typeFirstOpenTab = type;
		}

		/**
		 * ウインドウを閉じたときの処理切り替え.
		 * @param buttonIndex 返却値.
		 **/
		public void CloseWindowReaction(int buttonIndex)
		{
			switch (this._windowType)
			{
				case WindowType.Shop:
					{
						// 店を閉じるを押したとき
						if (WindowShop.ReturnButtonIndex.Close == (WindowShop.ReturnButtonIndex)buttonIndex)
						{
							// The value passed to CloseWindow is the FIELD_SHOP window id rather
							// than a button index. The state then returns to Boot, where Update
							// does nothing.
							this._manager.CloseWindow((int)EvlalinWindowType.FIELD_SHOP);
							this._sceneState = State.Boot;
						}
					}
					break;
			}
		}

		/// ウインドウを開く.
		private void OpenWindow()
		{
			this._objectWindowShop = this._windowManager.ShowWindow((int)EvlalinWindowType.FIELD_SHOP) as WindowShop;
			this._objectWindowShop.SetInfo(this._typeFirstOpenTab, this._programText);
			this._windowType = WindowType.Shop;
			this._sceneState = State.Wait_OpenWindow;

			//ショップ情報の初期化.
			MenuData.GetShopInfo().Clear();
		}

		/// <summary>
		/// Asserts that the child window manager is assigned, because Start and OpenWindow use it
		/// without checks.
		/// </summary>
		protected override void Awake()
		{
			base.Awake();

			// ウィンドウマネージャのセット忘れ確認
			Evlalin.Debug.Assert(this._windowManager);
		}

		protected override void Start()
		{
			base.Start();

			//子ウインドウを管轄するマネージャ内の参照情報が不完全なため補完設定を入れる
			this._windowManager._sceneRoot = this._manager._sceneRoot;

			// WindowManagerがパイルアップ管理の階層内に入るように調整
			InitializePileUpManager(this._windowManager);

			this.OpenWindow();
		}

		protected override void Update()
		{
			base.Update();

			switch (this._sceneState)
			{
				case State.Boot: break;

				case State.Wait_OpenWindow:
					if (this._windowManager.IsOpenWindow())
						this._sceneState = State.Polling;
					break;

				case State.Polling:
					break;
			}
		}
	}
}
