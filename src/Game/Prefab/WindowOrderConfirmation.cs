/*
 * Confirms a gacha draw paid with gems or tickets, then runs the network, save and tutorial steps
 * that follow. One of three public Set…Parameter calls fills the window. SetConfirmationParameter
 * offers single or multi ticket buttons and closes with the chosen count. The two Complete
 * variants show the amount before and after and wait for Yes. Update runs a Sequence state machine
 * while the base window state is Wait. Button handlers and network end callbacks set _sequence,
 * and the next frame sends the request or changes scene. A tutorial run also sets the profile
 * character and tutorial flags before moving to the result scene.
 */
using UnityEngine;

using Evlalin;
using static Network.NetworkCommand;

namespace Game.Prefab
{
    /// <summary>
    /// WindowOrderConfirmationクラス. (WindowOrderConfirmation.prefabの制御を担当する)
    /// </summary>
    public class WindowOrderConfirmation : Evlalin.Window {
		/// <summary>
		/// Caps how many tickets one multi draw can use: holding 3 gives a multi count of 3,
		/// holding 20 gives 9.
		/// </summary>
		private const int TicketCountMax = 9;

		/// <summary>
		/// Caller-facing gacha kind. Ticket setups map EventGacha to TicketEvent, PremiumGacha to
		/// TicketPremium and anything else to TicketStar. Gem setups use Gem for both EventGacha
		/// and StarGacha.
		/// </summary>
		public enum Type {
			StarGacha,
			PremiumGacha,
			EventGacha,
			Max
		}

		enum Mode {
			Confirmation,
			Complete,
			Max
		}

		/// <summary>
		/// Each Start… step sends one request and moves to its Wait… step, which does nothing until
		/// a network end callback sets the next step. The tutorial chain runs SetProfileCharacter,
		/// then AddTutorialProgress, then EndTutorialFlag, then GoNextScene.
		/// </summary>
		enum Sequence {
			TutorialAddvance,
			Normal,
			StartNetworkGetResult,
			WaitNetworkGetResult,
			StartNetworkSetProfileCharacter,
			WaitNetworkSetProfileCharacter,
			StartNetworkAddTutorialProgress,
			WaitNetworkAddTutorialProgress,
			StartNetworkEndTutorialFlag,
			WaitNetworkEndTutorialFlag,
			Close,
			GoNextScene,
			SceneReroad,
			SceneEnd,
			Max
		}
		
		/// <summary>
		/// Order must match the inspector's _icons array, because code indexes the array by these
		/// values and Awake asserts its length is Max (4).
		/// </summary>
		enum IconType {
			Gem,
			TicketStandard,
			TicketPremium,
			TicketEvent,
			Max
		}

		enum DetaileType {
			Gem,
			TicketStar,
			TicketPremium,
			TicketEvent,
			Max
		}
		
		[System.Serializable]
		class SelectButton {
			private const string BtnSpriteNameEvent      = "Btn_Base_Event";
			private const string BtnSpriteNameOther      = "Btn_Base_Premium_Standard";
			private const string BtnTicketNameEvent      = "Btn_Ticket_Event";
			private const string BtnTicketNamePremium    = "Btn_Ticket_Premium";
			private const string BtnTicketNameStandard   = "Btn_Ticket_Standard";
			private Color32 Title01ColorEvent  = new Color32(255, 238, 223, 255);
			private Color32 Title01ColorOther  = new Color32(238, 231, 255, 255);
			private Color32 Title01EffectEvent = new Color32( 64,  12,   0, 255);
			private Color32 Title01EffectOther = new Color32(  0,  64,  64, 255);
			private Color32 Title02EffectEvent = new Color32(198,  76,  45, 255);
			private Color32 Title02EffectOther = new Color32( 45, 198, 196, 255);
			public UISprite _button;
			public UISprite _ticket;
			public UILabel  _title01;
			public UILabel  _title02;
			public UILabel  _num;

			public void Set(DetaileType type, string num, string title) {
				_num.text   = num;
				_title01.text  = title;
				// Both title labels show the same text and differ only in their effect colours.
				_title02.text  = _title01.text;

				if (type == DetaileType.TicketEvent) {
					_button.spriteName = BtnSpriteNameEvent;
					_ticket.spriteName = BtnTicketNameEvent;
					_title01.color        = Title01ColorEvent;
					_title01.effectColor  = Title01EffectEvent;
					_title02.effectColor  = Title02EffectEvent;
				}
				else if (type == DetaileType.TicketPremium) {
					_button.spriteName = BtnSpriteNameOther;
					_ticket.spriteName = BtnTicketNamePremium;
					_title01.color        = Title01ColorOther;
					_title01.effectColor  = Title01EffectOther;
					_title02.effectColor  = Title02EffectOther;
				}
				else {
					_button.spriteName = BtnSpriteNameOther;
					_ticket.spriteName = BtnTicketNameStandard;
					_title01.color        = Title01ColorOther;
					_title01.effectColor  = Title01EffectOther;
					_title02.effectColor  = Title02EffectOther;
				}
			}
		}
		
		[SerializeField]
		UnityEngine.GameObject _buttonYesNo;

		[SerializeField]
		UnityEngine.GameObject _buttonTicket;

		[SerializeField]
		UnityEngine.GameObject[] _icons = new UnityEngine.GameObject[(int)IconType.Max];
		[SerializeField]
		UILabel    _consumptionText;
		[SerializeField]
		UILabel    _consumptionBefore;
		[SerializeField]
		UILabel    _consumptionAfter;
		[SerializeField]
		UnityEngine.GameObject _consumptionArrow;

		[SerializeField]
		UISprite _banner;
		
		[SerializeField]
		UILabel    _title;
		[SerializeField]
		UILabel    _messageGem;
		[SerializeField]
		UILabel    _messageTicket;
		[SerializeField]
		UILabel    _messageGemPay;

		[SerializeField]
		SelectButton _selectButtonsSingle = new SelectButton();

		[SerializeField]
		SelectButton _selectButtonsMulti  = new SelectButton();

		/// <summary>
		/// Max means unset. The setup methods choose it, and Update reads it to pick the gem or
		/// ticket request.
		/// </summary>
		private DetaileType _type = DetaileType.Max;

		/// <summary>
		/// Sent as gachaID in both draw requests. It is set only by the Complete setups.
		/// </summary>
		private uint        _orderID = Defines.InvalidID;
		/// <summary>
		/// Ticket goods whose local count is reduced after a ticket draw; only
		/// SetTicketCompleteParameter sets it.
		/// </summary>
		private uint        _goodsID = Defines.InvalidID;
		private int         _cost;

		/// <summary>
		/// Max leaves Update idle, since the switch has no case for it, until a setup call or
		/// SetTutorial changes it.
		/// </summary>
		private Sequence    _sequence = Sequence.Max;
		private int         _ticketUseCountMax;
		/// <summary>
		/// Draw count. In Complete mode it sets multiFlag or playNum and the local ticket
		/// decrement. In Confirmation mode the buttons set it, and it becomes the CloseWindow
		/// result (0 for close).
		/// </summary>
		private int         _returnResultCount;
		/// <summary>
		/// Set by a response callback when the result is null, then read by the end callback to
		/// reload OrderTopScene instead of showing results.
		/// </summary>
		private bool        _isError = false;
		private bool        _isPaidGem = false;
		private bool        _isLimitTen = false;
		
		private ProgramText _programText;
		private OrderTopScene.Tutorial _tutorialManager;
		/// <summary>
		/// First drawn character's management ID, sent as the profile character during the
		/// tutorial.
		/// </summary>
		private uint        _tutorialResultManagementID = Defines.InvalidID;

        protected override void Awake()
        {
            Evlalin.Debug.Assert(_buttonYesNo != null);
            Evlalin.Debug.Assert(_buttonTicket != null);
            Evlalin.Debug.Assert(_consumptionText != null);
            Evlalin.Debug.Assert(_consumptionBefore != null);
            Evlalin.Debug.Assert(_consumptionAfter != null);
            Evlalin.Debug.Assert(_consumptionArrow != null);

            Evlalin.Debug.Assert(_icons != null);
            // The length must equal IconType.Max because setup code indexes _icons directly by
            // IconType.
            Evlalin.Debug.Assert(_icons.Length == (int)WindowOrderConfirmation.IconType.Max);

            Evlalin.Debug.Assert(_banner     != null);
            Evlalin.Debug.Assert(_title      != null);
            Evlalin.Debug.Assert(_messageGem != null);
            Evlalin.Debug.Assert(_messageTicket != null);
            Evlalin.Debug.Assert(_messageGemPay != null);

            Evlalin.Debug.Assert(_selectButtonsSingle != null);
            Evlalin.Debug.Assert(_selectButtonsMulti != null);
            
            base.Awake();
        }
		
		protected override void Update()
		{
			base.Update();
			
			// The base update runs first, and the sequence advances only while the base window
			// reports Wait.
			if (_state == WindowState.Wait)
			{
				switch(_sequence)
				{
				// Runs the tutorial step once and then drops to Normal. SetTutorial sets this
				// step, so it runs on the first Wait frame after that call.
				case Sequence.TutorialAddvance:
					if(_tutorialManager != null){
						_tutorialManager.AdvanceStep();
						 
					}
                    _sequence = Sequence.Normal;
					break;

				case Sequence.Normal:
					break;
				
				case Sequence.StartNetworkGetResult:
					// multiFlag is false only when the count is exactly 1, so a count of 10 sends
					// true. Price is the stored cost, and the paid and daily flags come from the
					// setup arguments.
					if (_type == DetaileType.Gem) {
						var cmd = new Network.NetworkCommand.RequestUserGachaGemTry();

						cmd.gachaID       = _orderID;
						cmd.multiFlag     = (_returnResultCount == 1) ? false : true;
						cmd.price         = _cost;
						cmd.paidLimitedFlag = _isPaidGem;
						cmd.dailyLimitedFlag = _isLimitTen;
						GameNetworkRequestSet.TryGachaGem(ResponseTryGachaGemCallback, 
						                                  cmd,
						                                  GameNetworkManager.ConnectingWindowType.Mask, 
						                                  EndGameNetworkResponseTryGachaCallback);
					}
					else {
						// Ticket draws send the count as playNum, with no price or flags.
						var cmd = new Network.NetworkCommand.RequestUserGachaTicketTry();
						
						cmd.gachaID       = _orderID;
						cmd.playNum       = _returnResultCount;
						GameNetworkRequestSet.TryGachaTicket(ResponseTryGachaTicketCallback, 
						                                     cmd,
						                                     GameNetworkManager.ConnectingWindowType.Mask, 
						                                     EndGameNetworkResponseTryGachaCallback);
					}
	                // Stays here until EndGameNetworkResponseTryGachaCallback chooses reload, the
	                // result scene or, through the core callback, the tutorial profile step.
	                _sequence = Sequence.WaitNetworkGetResult;
					break;
				
				case Sequence.WaitNetworkGetResult:
					break;
				
				case Sequence.StartNetworkSetProfileCharacter:
					// プロフィールの設定を通信で行う
					Network.NetworkCommand.RequestUserProfileCharaUpdate request = new Network.NetworkCommand.RequestUserProfileCharaUpdate();
					// The tutorial sets the first drawn character as the profile character with
					// empty equipment.
					request.MCharaID = _tutorialResultManagementID;
					request.MEquipmentIDs = Game.Utility.CharaEquipments.CreateEmptyEquipmets();
					GameNetworkRequestSet.SetProfileData(SetNetworkDataProfileCallback,
					                                     request,
					                                     GameNetworkManager.ConnectingWindowType.Mask, 
					                                     EndGameNetworkProfileCallback);
	                _sequence = Sequence.WaitNetworkSetProfileCharacter;
					break;
					
				case Sequence.WaitNetworkSetProfileCharacter:
					break;
					
				case Sequence.StartNetworkAddTutorialProgress:
					// 次のチュートリアルステップが行われるようにチュートリアルステータス変更
					Network.NetworkCommand.RequestUserTutorialProgressUpdate reqTutorialProgressUpdate = new Network.NetworkCommand.RequestUserTutorialProgressUpdate();
					// The fixed progress value 16 is sent as is. The chain continues when
					// EndGameNetworkTutorialProgressCallback fires.
					reqTutorialProgressUpdate.tutorialProgress = 16;
					GameNetworkRequestSet.SetTutorialProgress( ResponseSetTutorialProgressIsSuccessCallback,
					                                          reqTutorialProgressUpdate, 
					                                          GameNetworkManager.ConnectingWindowType.Mask, 
					                                          EndGameNetworkTutorialProgressCallback);
	                _sequence = Sequence.WaitNetworkAddTutorialProgress;
					break;
					
				case Sequence.WaitNetworkAddTutorialProgress:
					break;
					
				case Sequence.StartNetworkEndTutorialFlag:
					// Adds one to local progress and saves it, marks the First tutorial ended,
					// then sends the combined end-bit flag. No end callback is given, so
					// UpdateTutorialEndflagCallback continues the chain.
					Backup.BackupData.userInfo.AddTutorialProgress(1);
					Backup.BackupData.userInfo.Save();

					Backup.BackupData.userInfo.SetTutorialEnd(MinoType.TutorialType.First, true);
					Network.NetworkCommand.RequestUserTutorialEndflagUpdate req = new Network.NetworkCommand.RequestUserTutorialEndflagUpdate();
					req.tutorialEndFlag = Backup.BackupData.userInfo.GetTutorialEndBitFlag();
					GameNetworkRequestSet.UpdateTutorialEndflag(UpdateTutorialEndflagCallback, 
					                                            req, 
					                                            GameNetworkManager.ConnectingWindowType.Mask,
					                                            null);
	                _sequence = Sequence.WaitNetworkEndTutorialFlag;
					break;
					
				case Sequence.WaitNetworkEndTutorialFlag:
					break;
					
				case Sequence.GoNextScene:
					// Moving to SceneEnd, which does nothing, makes the scene change run only
					// once.
					SceneManager.GetInstance().SetRootMenuReleaseReserve(true);
					SceneManager.GetInstance().ChangeScene("OrderConfirmChefScene", true, true);
					_sequence = Sequence.SceneEnd;
					break;
					
				case Sequence.SceneReroad:
					// Error path: OrderTopScene is reloaded instead of showing results.
					SceneManager.GetInstance().ChangeScene("OrderTopScene", true, true);
					_sequence = Sequence.SceneEnd;
					break;
					
				case Sequence.Close:
					// The result index is the draw count: 0 from close or back key, 1 from single,
					// or the capped multi count.
					_manager.CloseWindow(_returnResultCount);
					_sequence = Sequence.Normal;
					break;

				case Sequence.SceneEnd:
					break;
				}
			}
		}
		
		/// <summary>
		/// Hides every optional element so each setup shows only its own parts. Every entry in
		/// _icons must be non-null.
		/// </summary>
		private void Initialize() {
			_title.gameObject.SetActive(false);
			_messageGem.gameObject.SetActive(false);
			_messageTicket.gameObject.SetActive(false);
			_messageGemPay.gameObject.SetActive(false);
			_buttonYesNo.SetActive(false);
			_buttonTicket.SetActive(false);
			
			_consumptionText.gameObject.SetActive(false);
			_consumptionBefore.gameObject.SetActive(false);
			_consumptionAfter.gameObject.SetActive(false);
			_consumptionArrow.SetActive(false);
			
			foreach (var item in _icons) {
				item.SetActive(false);
			}
		}
		
		/// <summary>
		/// Must be called before any setup, because the core methods read all their texts from it.
		/// </summary>
		public void SetProgramText(ProgramText programText) {
			_programText = programText;
		}
		
		/// <summary>
		/// Stores what Update needs for the draw request, then shows the Yes/No buttons and
		/// type-specific texts and icon.
		/// </summary>
		private void SetCompleteParameterCore(DetaileType type, uint id, 
		                                      UIAtlas atlas, string spriteName, 
		                                      int have, int cost, int count,
		                                      bool isPaidGem, bool isLimitTen) {
			_orderID =  id;
			_type    =  type;
			_returnResultCount = count;
			_cost    =  cost;
			_isPaidGem = isPaidGem;
			_isLimitTen = isLimitTen;
			
			_title.gameObject.SetActive(true);
			_consumptionText.gameObject.SetActive(true);
			_consumptionBefore.gameObject.SetActive(true);
			_consumptionAfter.gameObject.SetActive(true);
			_consumptionArrow.SetActive(true);
			_buttonYesNo.SetActive(true);
			
			
			if (_type == DetaileType.Gem) {
				// The paid-gem message takes only the cost. The other messages take cost and
				// count.
				if (isPaidGem) {
					_messageGemPay.gameObject.SetActive(true);

					_title.text       = string.Format(_programText.GetText( 20));
					_consumptionText.text = _programText.GetText( 19);
					_messageGemPay.text   = string.Format(_programText.GetText( 21), cost);
					_icons[(int)IconType.Gem].SetActive(true);
				}
				else {
					_messageGem.gameObject.SetActive(true);

					_title.text       = string.Format(_programText.GetText(  0), count);
					_consumptionText.text = _programText.GetText(  2);
					_messageGem.text      = string.Format(_programText.GetText(  1), cost, count);
					_icons[(int)IconType.Gem].SetActive(true);
				}
			}
			else {
				_messageGem.gameObject.SetActive(true);
				_title.text       = string.Format(_programText.GetText(  8), count);
				if (_type == DetaileType.TicketEvent) {
					_consumptionText.text = _programText.GetText( 10);
					_messageGem.text      = string.Format(_programText.GetText(  9), cost, count);
					_icons[(int)IconType.TicketEvent].SetActive(true);
				}
				else if (_type == DetaileType.TicketPremium) {
					_consumptionText.text = _programText.GetText( 17);
					_messageGem.text      = string.Format(_programText.GetText( 16), cost, count);
					_icons[(int)IconType.TicketPremium].SetActive(true);
				}
				else {
					_consumptionText.text = _programText.GetText( 10);
					_messageGem.text      = string.Format(_programText.GetText(  9), cost, count);
					_icons[(int)IconType.TicketStandard].SetActive(true);
				}
			}
			
			// Shows the amount held and the amount left: holding 50 at cost 30 shows 50 and 20.
			// Nothing clamps the result, so a cost above the amount held shows a negative number.
			_consumptionBefore.text = string.Format("{0}",        have);
			_consumptionAfter.text  = string.Format("{0}", have - cost);
			
			_banner.atlas = atlas;
			_banner.spriteName = spriteName;
		}

		/// <summary>
		/// Ticket-only setup showing the tickets held and two count buttons; a Gem type fails the
		/// assert. Both flags are cleared so a later draw request cannot reuse old values.
		/// </summary>
		private void SetConfirmationParameterCore(DetaileType type, uint id, 
		                                          UIAtlas atlas, string spriteName, int have) {
			_type       =  type;
			_isPaidGem = false;
			_isLimitTen = false;
			
			_title.gameObject.SetActive(true);
			_consumptionText.gameObject.SetActive(true);
			_consumptionAfter.gameObject.SetActive(true);
			_messageTicket.gameObject.SetActive(true);
			_buttonTicket.SetActive(true);
			
			if (_type == DetaileType.Gem) {
				Evlalin.Debug.Assert(false, "WindowOrderConfirmation : DetaileType == Gem is fatale type !!");
			}
			else {
				_title.text       = _programText.GetText(  4);

				if (_type == DetaileType.TicketEvent) {
					_consumptionText.text = _programText.GetText( 6);
					_messageTicket.text   = _programText.GetText(  5);
					_icons[(int)IconType.TicketEvent].SetActive(true);
				}
				else if (_type == DetaileType.TicketPremium) {
					_consumptionText.text = _programText.GetText( 13);
					_messageTicket.text   = _programText.GetText( 12);
					_icons[(int)IconType.TicketPremium].SetActive(true);
				}
				else {
					_consumptionText.text = _programText.GetText( 6);
					_messageTicket.text   = _programText.GetText(  5);
					_icons[(int)IconType.TicketStandard].SetActive(true);
				}
			}
			
			_consumptionAfter.text  = string.Format("{0}", have);

			// Holding 5 tickets gives a multi button of 5, holding 12 gives 9, and holding 0 gives
			// 0.
			_ticketUseCountMax = Mathf.Min(have, TicketCountMax);
			
			// The single button always shows 1, and the multi title formats text 8 with the capped
			// count.
			_selectButtonsSingle.Set(_type, "1", string.Format(_programText.GetText(  7)));
			_selectButtonsMulti.Set(_type, _ticketUseCountMax.ToString(), string.Format(_programText.GetText(  8), _ticketUseCountMax));
			
			_banner.atlas      = atlas;
			_banner.spriteName = spriteName;
		}

		/// <summary>
		/// Each public setup calls Initialize, maps Type to DetaileType, then sets Normal.
		/// SetTutorial must come after a setup call, because this overwrites its TutorialAddvance
		/// step.
		/// </summary>
		public void SetConfirmationParameter(Type type, uint id, 
		                                     UIAtlas atlas, string spriteName, int myTicket) {
			Initialize();

			if (type == Type.EventGacha) {
				SetConfirmationParameterCore(DetaileType.TicketEvent, id, atlas, spriteName, myTicket);
			}
			else if (type == Type.PremiumGacha) {
				SetConfirmationParameterCore(DetaileType.TicketPremium, id, atlas, spriteName, myTicket);
			}
			else {
				SetConfirmationParameterCore(DetaileType.TicketStar, id, atlas, spriteName, myTicket);
			}
			_sequence = Sequence.Normal;
		}
		
		/// <summary>
		/// Gem draws accept EventGacha and StarGacha only; PremiumGacha fails the assert but the
		/// sequence still becomes Normal.
		/// </summary>
		public void SetGemCompleteParameter(Type type, uint id, 
		                                    UIAtlas atlas, string spriteName, 
		                                    int myGem, int costGem, int count,
		                                    bool isPaidGem, bool isLimitTen) {
			Initialize();

			if (type == Type.EventGacha) {
				SetCompleteParameterCore(DetaileType.Gem, id, atlas, spriteName, myGem, costGem, count, isPaidGem, isLimitTen);
			}
			else if (type == Type.StarGacha) {
				SetCompleteParameterCore(DetaileType.Gem, id, atlas, spriteName, myGem, costGem, count, isPaidGem, isLimitTen);
			}
			else {
				Evlalin.Debug.Assert(false, "WindowOrderConfirmation : PremiumGacha don't use Gem !");
			}

			_sequence = Sequence.Normal;
		}

		/// <summary>
		/// Keeps goodsID for the local ticket decrement. The paid and daily flags are always false
		/// for tickets.
		/// </summary>
		public void SetTicketCompleteParameter(Type type, uint id, UIAtlas atlas, string spriteName, 
		                                       uint goodsID, int myTicket, int costTicket, int count) {
			Initialize();
			_goodsID = goodsID;

			if (type == Type.EventGacha) {
				SetCompleteParameterCore(DetaileType.TicketEvent, id, atlas, spriteName, myTicket, costTicket, count, false, false);
			}
			else if (type == Type.PremiumGacha) {
				SetCompleteParameterCore(DetaileType.TicketPremium, id, atlas, spriteName, myTicket, costTicket, count, false, false);
			}
			else {
				SetCompleteParameterCore(DetaileType.TicketStar, id, atlas, spriteName, myTicket, costTicket, count, false, false);
			}
			_sequence = Sequence.Normal;
		}
		
		/// <summary>
		/// A non-null manager also disables the back-key extension, skips the local gem deduction,
		/// and makes a successful draw start the profile and tutorial request chain.
		/// </summary>
		public void SetTutorial(OrderTopScene.Tutorial tutorialManager) {
        	_tutorialManager = tutorialManager;
            _sequence = Sequence.TutorialAddvance;
		}

		public void OnClickCloseButton() {
            // Closing without drawing returns 0 as the result.
            _returnResultCount = 0;
            _sequence = Sequence.Close;
		}

		protected override bool IsEnableAndroidBackKeyExtention(){
            return _tutorialManager == null;
		}

		/// <summary>
		/// Androidの戻るボタンをタップした時のコールバック（戻るボタンイベント拡張可能）
		/// </summary>
		protected override void OnAndroidBackKey()
		{
			// 「戻るボタン」が押された時にウィンドウを閉じる
			OnClickCloseButton();
		}

		public void OnClickYesButton() {
			// Turns off every child box collider so no further taps register while the request and
			// scene change run.
			Evlalin.Utility.SetBoxColliderEnableChildrenAll(this.gameObject, false);
			_sequence = Sequence.StartNetworkGetResult;
		}

		public void OnClickSingleButton() {
			_returnResultCount = 1;
            _sequence = Sequence.Close;
		}

		public void OnClickMultiButton() {
			// Returns the capped count shown on the multi button.
			_returnResultCount = _ticketUseCountMax;
            _sequence = Sequence.Close;
		}
		
		// プロフィールデータ更新
		protected void SetNetworkDataProfileCallback(bool success)
		{
		}
		
		/// <summary>
		/// The success value above is ignored; the chain always moves on from here.
		/// </summary>
		public void EndGameNetworkProfileCallback()
		{
			_sequence = Sequence.StartNetworkAddTutorialProgress;
		}
		
		// Progress
		public void ResponseSetTutorialProgressIsSuccessCallback(bool success)
		{
		}
		
		public void EndGameNetworkTutorialProgressCallback()
		{
			_sequence = Sequence.StartNetworkEndTutorialFlag;
		}

		// EndFlag
		public void UpdateTutorialEndflagCallback(bool success)
		{
			// Ignores success: saves user info, replaces the gacha reminder with party and dungeon
			// reminders, and advances the tutorial. _tutorialManager is only reached here through
			// the tutorial chain, where it is set.
			Backup.BackupData.userInfo.Save();
			Game.Utility.Plugin.RemoveLocalNotification(MinoType.LocalNotificationType.UnPlayedGacha); // ガチャ引いたのでガチャの通知はキャンセル.
			Game.Utility.Plugin.SetLocalNotification(MinoType.LocalNotificationType.UnFormedParty);
			Game.Utility.Plugin.SetLocalNotification(MinoType.LocalNotificationType.UnStartedNewDungeon);//パネル進んだのでパーティ編成通知
			
			_tutorialManager.AdvanceStep();
			_sequence = Sequence.GoNextScene;
		}

		public void ResponseTryGachaGemCallback(GameNetworkCommand.ResponseUserGachaGemTry gachaResult)
		{
			// A null result marks an error, and the end callback then reloads the scene.
			if (gachaResult == null) {
				_isError = true;
				return;
			}
			
			//Character保持
			Backup.BackupData.MyCharaInfo charaInfo = Backup.BackupData.GetMyCharaInfo();
			Backup.BackupData.MyCharaInfo.MyChara workChara;
			uint[] managementIDs = new uint[gachaResult._charaDatas.Length];
			bool[] isNews        = new bool[gachaResult._charaDatas.Length];
			for (int dx = 0; dx < gachaResult._charaDatas.Length; dx++) {
				GameNetworkCommand.ResponseUserGachaGemTryCharaData data = gachaResult._charaDatas[dx];
				managementIDs[dx] = data._MCharaID.value;
				// A character counts as new when the record does not yet hold its character ID, so
				// duplicates within one draw all count as new.
				isNews[dx] = Backup.BackupData.recordInfo.IsGetCharacterID(data._charaID.value) ? false : true;

				workChara = new Backup.BackupData.MyCharaInfo.MyChara();
				workChara.Initialize(data);
				charaInfo.AddMyChara(workChara.managementCharaID.value, workChara);
			}
			Backup.BackupData.SetMyCharaInfo(charaInfo);

			// Outside the tutorial, gems are deducted locally. The daily-limited check comes
			// first, so if both flags are set it uses SubGemAuto. Paid draws use SubPaidGem, mark
			// today's paid draw as used, and clear the badge. Tutorial draws deduct nothing.
			if (_tutorialManager == null) {
				if (_isLimitTen) {
					PlayData.MenuData.userPropertyInfo.SubGemAuto(_cost);
				}
				else if (_isPaidGem) {
					PlayData.MenuData.GachaInfo gachaInfo = PlayData.MenuData.GetGachaInfo ();

					gachaInfo.SetIsPaidLimitedGachaTodayPlay(true);
					gachaInfo.SetPaidGachaBadge(false);

					PlayData.MenuData.SetGachaInfo (gachaInfo);

					//有料のものを使う
					PlayData.MenuData.userPropertyInfo.SubPaidGem(_cost);
					RootMenu.GetInstance().SetupGachaBadge();
				}
				else {
                    PlayData.MenuData.userPropertyInfo.SubGemAuto(_cost);
				}
                ResponseTryGachaCallbackCore(managementIDs, 
				                             isNews,
				                             gachaResult._stopperCount.value,
				                             gachaResult._premiumPoint.value);
			}
			else {
				ResponseTryGachaCallbackCore(managementIDs,
				                             isNews,
				                             gachaResult._stopperCount.value,
				                             gachaResult._premiumPoint.value);
			}
		}

		public void ResponseTryGachaTicketCallback(GameNetworkCommand.ResponseUserGachaTicketTry gachaResult)
		{
			if (gachaResult == null) {
				_isError = true;
				return;
			}

			//Character保持
			Backup.BackupData.MyCharaInfo charaInfo = Backup.BackupData.GetMyCharaInfo();
			Backup.BackupData.MyCharaInfo.MyChara workChara;
			uint[] managementIDs = new uint[gachaResult._charaDatas.Length];
			bool[] isNews        = new bool[gachaResult._charaDatas.Length];
			for (int dx = 0; dx < gachaResult._charaDatas.Length; dx++) {
				GameNetworkCommand.ResponseUserGachaTicketTryCharaData data = gachaResult._charaDatas[dx];
				managementIDs[dx] = data._MCharaID.value;
				isNews       [dx] = Backup.BackupData.recordInfo.IsGetCharacterID(data._charaID.value) ? false : true;
				
				workChara = new Backup.BackupData.MyCharaInfo.MyChara();
				workChara.Initialize(data);
				charaInfo.AddMyChara(workChara.managementCharaID.value, workChara);
			}
			Backup.BackupData.SetMyCharaInfo(charaInfo);
			
			//チケットの保持
			PlayData.MenuData.userPropertyInfo.SetGoodsNum(_goodsID, PlayData.MenuData.userPropertyInfo.GetGoodsNum(_goodsID) - _returnResultCount);
			ResponseTryGachaCallbackCore(managementIDs,
			                             isNews,
			                             gachaResult._stopperCount.value,
			                             PlayData.MenuData.userPropertyInfo.GetPremiumPoint());
		}
		
		public void ResponseTryGachaCallbackCore(uint [] managementIDs,
		                                         bool [] isNews,
		                                         int stopperCount,
		                                         int premiumPoint) {
			// Saves owned characters and records, then stores the draw results in play data for
			// the result scene.
			Backup.BackupData.myCharaInfo.Save();
			Backup.BackupData.recordInfo.Save();
			
			PlayData.MenuData.GachaInfo gachaInfo =  PlayData.MenuData.GetGachaInfo ();
			
			gachaInfo.SetResultCharaManagementIDs(managementIDs);
			gachaInfo.SetIsNews(isNews);
			gachaInfo.stopperCountAfter = stopperCount;
			// The old premium point must be read before the new one is written: before 40 and
			// response 50 gives a before value of 40 and a current value of 50.
			gachaInfo.SetBeforePremiumPoint(PlayData.MenuData.userPropertyInfo.GetPremiumPoint());
			
			PlayData.MenuData.SetGachaInfo(gachaInfo);
			PlayData.MenuData.userPropertyInfo.SetPremiumPoint(premiumPoint);

			if (_tutorialManager != null) {
				// The tutorial path requires at least one drawn character. It sets the profile
				// step, which the end callback does not overwrite.
				_tutorialResultManagementID = managementIDs[0];
				_sequence = Sequence.StartNetworkSetProfileCharacter;
				Evlalin.Utility.SetBoxColliderEnableChildrenAll(this.gameObject, false);
			}
		}

		public void EndGameNetworkResponseTryGachaCallback()
		{
			// An error takes priority over the tutorial path. Otherwise, outside the tutorial, the
			// result scene follows; inside it, the profile step already set stays.
			if (_isError) {
				_sequence = Sequence.SceneReroad;
				return;
			}

			if (_tutorialManager == null) {
				_sequence = Sequence.GoNextScene;
			}
		}
    }
} //namespace Game.Prefab
