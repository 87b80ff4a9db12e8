/*
 * Drives one gacha page on the order top screen: a rotating strip of large banners with indicator
 * dots, pull buttons showing normal, sale or ticket prices, a paid-gem button with eligibility
 * marks, a stopper counter and powerup markers. InitializeIndicator must run first, because
 * SetPackage asserts the dot clones exist. SetPackage then copies a GachaPackage into every label
 * and button; the package's comparison methods decide sale state by comparing normal and sale
 * prices. SetActive shows or hides the page and calls SetBannerAnime, which allows or locks
 * swiping. Swipes set a Slide step that Update passes through UpdateBanner into Sliding and back
 * to Wait, and while the first banner is shown a timer fires an automatic left swipe.
 */
using Evlalin;
using UnityEngine;

namespace OrderTopScene
{
	/////////////////////////////////////////////////
	//
	//		バナーページコンポーネント
	//
	/////////////////////////////////////////////////
	public class GachaPage : MonoBehaviour
	{
		/// <summary>
		/// Receives the info-window request, carrying the current package's gacha ID, from
		/// ShowInfoWindow.
		/// </summary>
		public Root _root;

		//ガチャバナー切り替え用
		public SwipeField		_swipeField;
		/// <summary>
		/// Plays the Logo_* states, so the logo is visible only while banner 0 is in front.
		/// </summary>
		public Animator 		_animatorFrame;
		/// <summary>
		/// Shows the formatted end date for Event and Star packages; for the tutorial gacha its
		/// parent object is hidden instead.
		/// </summary>
		public UILabel 			_labelEventEndLogo;
		public Animator 		_animatorEventEndSub;
		public UILabel 			_labelEventEndSub;
		/// <summary>
		/// SetPackage shows at most one of the two sale captions, and only one or neither of them,
		/// depending on which sale applies.
		/// </summary>
		public GameObject		_gameObjectSaleText;
		public UILabel 			_labelPriceSaleEnd;
		public GameObject		_gameObjectSaleLimitTenText;
		public UILabel 			_labelPriceSaleLimitTenEnd;

		public GameObject 		_buttonOne;
		public UILabel			_labelPriceNormalOne;
		public GameObject		_gameObjectSaleOne;
		public UILabel			_labelPriceSaleBaseOne;
		/// <summary>
		/// Each label in this array gets the same single-pull sale price, so the value can appear
		/// in several places in the layout.
		/// </summary>
		public UILabel[]		_labelPriceSaleOne;

		public GameObject 		_buttonTen;
		public UILabel			_labelPriceNormalTen;
		public GameObject		_gameObjectSaleTen;
		public UILabel			_labelPriceSaleBaseTen;
		public UILabel[]		_labelPriceSaleTen;

		public GameObject		_gameObjectSaleLimitTen;
		public UILabel			_labelPriceSaleBaseLimitTen;
		public UILabel[]		_labelPriceSaleLimitTen;

		public GameObject 		_buttonPaidGem;
		public UILabel			_labelPriceNormalPaidGem;
		public GameObject		_gameObjectSalePaidGem;
		public UILabel			_labelPriceSaleBasePaidGem;
		public UILabel[]		_labelPriceSalePaidGem;
		public GameObject		_messagePaidGem;	//真理の箱購入回数でジェム合計値を満たしてないよメッセージ

		public UILabel			_labelPaidGemNum;
		public UILabel			_labelFreeGemNum;
		/// <summary>
		/// Shown instead of allowing the paid-gem pull when the user is flagged by IsKeds.
		/// </summary>
		public GameObject		_markKids;
		public GameObject		_markPaidGemFinished;

		public GameObject 		_buttonTicket;
		public UILabel			_labelPriceTicket;
	
		public Animator		_animatorBanner;

		public GameObject	_gameObjectBannerLMain;
		public GameObject	_gameObjectBannerLSide;

		public GameObject	_gameObjectPowerupMain;
		public GameObject	_gameObjectPowerupSide;
	
		public GameObject	_gameObjectIndicator;
		public UIGrid		_gridIndicator;
		public GameObject	_gameObjectIndicatorOff;
		public GameObject	_gameObjectIndicatorOn;
		public GameObject	_gameObjectInfoButton;

		public ReleaseButton	_releaseButtonBanner;
		public Evlalin.ProgramText		_programText;

		[SerializeField]
		Game.Prefab.GachaStopperSingle _stopper;

		[SerializeField]
		GameObject		_newMark;

		[SerializeField]
		GameObject 		_bannerBonusPP;	//バナーのPP担当商品のスタープリズムが降り上がる演出演出
		[SerializeField]
		GameObject		_buttonBonusPPTen;

		/// <summary>
		/// Null until the first SetPackage. SetBannerAnime treats null as locked, but most other
		/// methods read it directly, so SetPackage must come before them.
		/// </summary>
		GachaPackage	_package			= null;

		
		/// <summary>
		/// Index into _package.gameObjectBannerLs of the banner in front; 0 also selects the logo
		/// and cover animations.
		/// </summary>
		int				_bannerIndexNow		= 0;
		/// <summary>
		/// Previous front index; it becomes the side banner in SetBanner and chooses the Mark_In
		/// animation variant when it is 0.
		/// </summary>
		int				_bannerIndexBefore	= 0;

		/// <summary>
		/// Current step of the banner slide state machine that Update advances through
		/// UpdateBanner.
		/// </summary>
		BannerStep		_bannerStep			= BannerStep.Wait;

		/// <summary>
		/// Update does nothing while false, so neither slides nor the auto-change timer advance on
		/// a hidden page.
		/// </summary>
		bool			_isActive			= false;
		/// <summary>
		/// False when there is no package or only one banner; the swipe Core methods then only
		/// reset the timer and change nothing else.
		/// </summary>
		bool			_isActiveBannerAnime	= false;
		/// <summary>
		/// Set by PaidGemButtonSetting and reapplied by SetEnableCollider, so enabling all
		/// colliders does not make an ineligible paid-gem button pressable.
		/// </summary>
		bool			_isPaidGemLimitGachaEnable = true;

		/// <summary>
		/// One clone of the off-dot template per possible banner, sized once by
		/// InitializeIndicator; their positions are the targets of UpdateIndicator.
		/// </summary>
		GameObject[]		_gameObjectIndicatorOffs	= null;
		/// <summary>
		/// Created once, the first time SetPackage finds a bonus object, and reused for later
		/// packages.
		/// </summary>
		BundleTween			_bannerBonusPPTween			= null;

		/// <summary>
		/// Seconds since the last swipe or reset; Update advances it only while banner 0 is in
		/// front.
		/// </summary>
		float				_bannerAutoChangeTimer		= 0.0f;
		const float 		bannerAutoChangeTimeTop		= 10.0f;	//キャラバナーの次の切り替わりの時間
		const float 		bannerAutoChangeTimeChara	= 20.0f;		//「おしらせかも」バナーの切り替わりの時間
		/// <summary>
		/// Cached limit for the timer, recomputed by SetBannerAnime and by both swipe Core methods.
		/// </summary>
		float				_bannerAutoChangeTimeMax	= bannerAutoChangeTimeTop;
		/// <summary>
		/// Returns 10 seconds when banner 0 is in front and 20 seconds otherwise, so a swipe
		/// recomputes the limit for the new front index.
		/// </summary>
		float GetBannerAutoChangeTimeMax(){
			if(_bannerIndexNow == 0){	//その時々によって変わる
				return bannerAutoChangeTimeTop;
			}
			else {
				return bannerAutoChangeTimeChara;
			}
		}	

		/// <summary>
		/// Built only when the paid-gem pull is enabled and a message object exists; left null
		/// otherwise, which turns ShowPaidGemBalloon into a no-op.
		/// </summary>
		BundleTween			_paidBalloonTween = null;
		
		//////////////////////////////////////////
		// バナー切り替え遷移
		// スワイプ → Slide_L,Slide_R → Sliding → Wait → スワイプ...
		//////////////////////////////////////////
		enum BannerStep
		{
			/// <summary>
			/// Idle; UpdateBanner returns at once.
			/// </summary>
			Wait,
			/// <summary>
			/// Slide_L and Slide_R are one-shot requests set by the swipe Core methods and consumed
			/// on the next UpdateBanner.
			/// </summary>
			Slide_L,
			Slide_R,
			/// <summary>
			/// Waiting for the slide animation to finish before swiping is re-enabled.
			/// </summary>
			Sliding,
		}

		/////////////////////////////////////////////////
		// 
		/////////////////////////////////////////////////
	
		
		void Start()
		{
		}

		/// <summary>
		/// Runs the slide state machine first and then the auto-change timer, so a timer swipe is
		/// picked up on the following frame.
		/// </summary>
		void Update()
		{
			if(!_isActive) return;

			//バナー移動ステップ
			UpdateBanner();

			//オートチェンジ
			if(_bannerIndexNow == 0)
			{
				//タイマーとその時々によって変わるバナーの切り替わる秒数
				_bannerAutoChangeTimer += Time.deltaTime;

				//時間に応じて切り替わる
				if(_bannerAutoChangeTimer > _bannerAutoChangeTimeMax)
				{
					// Resets the timer to 0 even when swiping is locked, so with a single banner
					// the timer just restarts every 10 seconds.
					SwipeLeftCore();
				}
			}

		}

		/////////////////////////////////////////////////
		// インジケータ数初期化
		/////////////////////////////////////////////////
		public void InitializeIndicator(int num)
		{
			// Intended to run once; SetPackage later shows or hides these clones per package
			// instead of rebuilding them.
			Evlalin.Debug.Assert(_gameObjectIndicatorOffs == null);
		
			_gameObjectIndicatorOffs	= new GameObject[num];

			for(int i = 0; i < num; i++)
			{
				// Parented with worldPositionStays false so each clone keeps the template's local
				// layout; SetPackage then moves the used ones under the grid.
				_gameObjectIndicatorOffs[i]	= GameObject.Instantiate(_gameObjectIndicatorOff) as GameObject;
				_gameObjectIndicatorOffs[i].transform.SetParent(_gameObjectIndicator.transform, false);
			}
			// Hides the template so that only the clones appear as dots.
			_gameObjectIndicatorOff.SetActive(false);
		}

		/////////////////////////////////////////////////
		// スワイプ/切り替わり たのしいアニメーション
		// 遊ばない設定の方の。
		/////////////////////////////////////////////////
		public void SetBannerAnime(bool set)
		{
			// There is nothing to rotate without a package or with a single banner, so swiping and
			// automatic change are locked in both cases.
			if(_package == null){
				set = false;
			}
			else if(_package.gameObjectBannerLs.Length == 1){
				set = false;
			}

			_isActiveBannerAnime	= set;
			// Every call restarts the countdown, including a page being reactivated.
			_bannerAutoChangeTimer	= 0;
			_bannerAutoChangeTimeMax = GetBannerAutoChangeTimeMax();

			// Unity's implicit bool check lets the swipe field stay unassigned in the inspector.
			if(_swipeField)	_swipeField.enabled	= set;

		}

		/////////////////////////////////////////////////
		// ボタン活性
		/////////////////////////////////////////////////
		public void SetEnableCollider(bool set)
		{
			// Switches every child box collider of the page, then narrows the paid-gem button back
			// to its own eligibility when enabling.
			Utility.SetBoxColliderEnableChildrenAll(gameObject, set);

			if(set && _buttonPaidGem != null)
			{
				Utility.SetBoxColliderEnableChildrenAll(_buttonPaidGem, _isPaidGemLimitGachaEnable);
			}
		}
	
		/////////////////////////////////////////////////
		// ページ [アクティブ]
		/////////////////////////////////////////////////
		public void SetActive(bool set)
		{
			_isActive	= set;

			if(_isActive)
			{
				// Places the current banner in the main slot and the previous one in the side slot
				// without animating.
				SetBanner(_bannerIndexNow, _bannerIndexBefore);

				//フレームの切り替え
				if(_bannerIndexNow == 0)
				{
					// Banner 0 uses the cover variant with the logo shown and the end-time sub
					// label hidden; any other banner uses the reverse.
					_animatorBanner.Play("Banner_L_Scroll_Wait_R_Cover");
					_animatorFrame.Play("Logo_Wait");

					if(_animatorEventEndSub){
						_animatorEventEndSub.Play("Time_Hidden");
					}
				}
				else
				{
					_animatorBanner.Play("Banner_L_Scroll_Wait_R");
					_animatorFrame.Play("Logo_Hidden");

					if(_animatorEventEndSub){
						_animatorEventEndSub.Play("Time_Wait");
					}
				}

				// Any slide in progress is abandoned, because the animators were just forced into
				// wait states.
				_bannerStep	= BannerStep.Wait;
			}
			else
			{
				//フェードアウトさせる
				GetComponent<Animator>().Play("Banner_L_Switch_FadeOut_Hidden");

				//全部非表示にする
				if(_package != null)
				{

					// The loop variable shadows the component's gameObject property; null entries
					// in the banner array are skipped.
					foreach(var gameObject in _package.gameObjectBannerLs)
					{
						if(gameObject != null) {
							gameObject.SetActive(false);
						}
					}
				}
			}

			// Activating the page unlocks swiping, subject to the package checks in
			// SetBannerAnime; deactivating it locks swiping.
			SetBannerAnime(_isActive);

		}

		public void SetPackage(GachaPackage package)
		{
			//同じIDだったら何もしない。
			//今のガチャページに配置したGachaPackageを直接更新したとき、
			//isNewが書き変わるが、SetPackageに飛び込んで無駄にアップデートしちゃう。
			if(_package != null && _package.gachaID == package.gachaID){
				return;
			}

			_package			= package;

			// The NEW mark follows the package flag, but only when the gacha ID changes, because
			// of the early return above.
			_newMark.SetActive(_package.isNew);

			//イベントガチャの場合、終了時間を表示
			if(_package.type == GachaType.Event)
			{
				// Event and Star packages show the same end-date text in the logo label and in the
				// optional sub label.
				string str				= GetFormatedDateString(_package.dataGachaEnd);
				_labelEventEndLogo.text	= str;
				
				if(_labelEventEndSub){
					_labelEventEndSub.text	= str;
				}
			}	
			else if(_package.type == GachaType.Star)
			{
				string str				= GetFormatedDateString(_package.dataGachaEnd);
				_labelEventEndLogo.text	= str;
				
				if(_labelEventEndSub){
					_labelEventEndSub.text	= str;
				}
			}

			//チュートリアルガチャは終了時間とか表示しない for 71141
			if(_package.gachaID == Game.Defines.GachaIDTutorial ){
				// The tutorial gacha hides the parents of both end-date labels rather than only
				// clearing their text.
				_labelEventEndLogo.parent.gameObject.SetActive(false);

				if(_labelEventEndSub){
					_labelEventEndSub.parent.gameObject.SetActive(false);
				}
			}

			// During a sale, a limit-ten sale shows its own caption and end date, and any other
			// sale shows the general caption. For example, normal ten 3000 and limit-ten price
			// 2500 make isSaleLimitTen true.
			if(package.isSale())
			{
				//10回引ける値段
				if(package.isSaleLimitTen()){
					if(_gameObjectSaleText){
						_gameObjectSaleText.SetActive(false);
					}
					if(_gameObjectSaleLimitTenText){
						_gameObjectSaleLimitTenText.SetActive(true);
					}
					if(_labelPriceSaleLimitTenEnd){
						_labelPriceSaleLimitTenEnd.text	= GetFormatedDateString(package.dataSaleLimitTenEnd);
					}
				}
				else	//先行開放値段
				{
					if(_gameObjectSaleText){
						_gameObjectSaleText.SetActive(true);
					}
					if(_gameObjectSaleLimitTenText){
						_gameObjectSaleLimitTenText.SetActive(false);
					}
					if(_labelPriceSaleEnd){
						_labelPriceSaleEnd.text	= GetFormatedDateString(package.dataSaleEnd);
					}
				}

			}
			else
			{
				//10回引ける値段
				if(package.isEnableSaleLimitTen){
					if(_gameObjectSaleLimitTenText){
						_gameObjectSaleLimitTenText.SetActive(true);
					}
					if(_labelPriceSaleLimitTenEnd){
						_labelPriceSaleLimitTenEnd.text	= GetFormatedDateString(package.dataSaleLimitTenEnd);
					}

				}
				else	//先行開放値段
				{
					if(_gameObjectSaleText){
						_gameObjectSaleText.SetActive(false);
					}
					if(_gameObjectSaleLimitTenText){
						_gameObjectSaleLimitTenText.SetActive(false);
					}
				}
			}

			//gachaバナーPP担当商品演出 関連のオブジェクト非表示
			if(_bannerBonusPP != null){
				// Hidden here and shown later by PlayBannerLBonusPP; the tween wrapping it is
				// built only once.
				_bannerBonusPP.SetActive(false);
				if (_bannerBonusPPTween == null) {
					_bannerBonusPPTween = new BundleTween(_bannerBonusPP);
				}
			}

			//プレミアムだったら専用のガチャチケットを表示
			if(_package.type == GachaType.Premium)
			{
				// Premium packages show only the owned ticket count; the single and ten-pull price
				// labels are left untouched.
				int num	= _package.GetHaveNumUseGoods();

				if(_labelPriceTicket){
					_labelPriceTicket.text = num.ToString();
				}

				if(_buttonBonusPPTen != null){
					_buttonBonusPPTen.SetActive(false);
				}
			}
			else
			{
				//ガチャチケット持ってたら表示
				int useGoodsHave	= _package.GetHaveNumUseGoods();
				
				//単発引ける値段
				if(useGoodsHave == 0)
				{
					_labelPriceNormalOne.text	= _package.priceNormalOne.ToString();
					_buttonOne.SetActive(true);

					if(_buttonTicket){
						_buttonTicket.SetActive(false);
					}

					if(_package.isSaleOne())
					{
						_gameObjectSaleOne.SetActive(true);
						// The base label repeats the normal price beside the sale price that is
						// written into every sale label.
						_labelPriceSaleBaseOne.text	= _labelPriceNormalOne.text;
						foreach(UILabel labelPriceSaleOne in _labelPriceSaleOne)
						{
							labelPriceSaleOne.text		= _package.priceSaleOne.ToString();
						}
					}
					else
					{
						_gameObjectSaleOne.SetActive(false);
					}
				
				}
				else
				{
					//ガチャチケットの表示
					if(_labelPriceTicket){
						_labelPriceTicket.text	= useGoodsHave.ToString();
					}

					if(_buttonTicket){
						_buttonTicket.SetActive(true);
					}

					//単発引く回数がある欄は非表示
					_buttonOne.SetActive(false);
				}

				//10回引ける値段
				_labelPriceNormalTen.text	= _package.priceNormalTen.ToString();

				// A limit-ten sale takes priority over the ordinary ten-pull sale, the same order
				// GetPriceTen uses. The limit-ten block is optional in the layout, hence the null
				// check.
				if(_gameObjectSaleLimitTen != null && package.isSaleLimitTen())
				{
					_gameObjectSaleLimitTen.SetActive(true);
					
					_labelPriceSaleBaseLimitTen.text	= _labelPriceNormalTen.text;
					foreach(UILabel labelPriceSaleLimitTen in _labelPriceSaleLimitTen)
					{
						labelPriceSaleLimitTen.text	= _package.priceSaleLimitTen.ToString();
					}
					_gameObjectSaleTen.SetActive(false);
				}
				else if(_package.isSaleTen())
				{
					_gameObjectSaleTen.SetActive(true);
					
					_labelPriceSaleBaseTen.text	= _labelPriceNormalTen.text;
					foreach(UILabel labelPriceSaleTen in _labelPriceSaleTen)
					{
						labelPriceSaleTen.text	= _package.priceSaleTen.ToString();
					}

					if(_gameObjectSaleLimitTen != null){
						_gameObjectSaleLimitTen.SetActive(false);
					}
				}
				else
				{
					_gameObjectSaleTen.SetActive(false);
					if(_gameObjectSaleLimitTen != null){
						_gameObjectSaleLimitTen.SetActive(false);
					}
				}


				if(_buttonBonusPPTen != null){
					// The ten-pull bonus button follows the package flag for non-premium packages;
					// premium packages hide it above.
					_buttonBonusPPTen.SetActive(package.isMultiBonusPP);	
				}

			}
			
			// These refreshes all read _package, so they run only after it has been replaced.
			PaidGemButtonSetting(_package);

			UpdateGemNum();
			StopperSetting();
			UpdatePowerupStatus();

			//バナー一番最初は最初の要素を指定するようにしておく
			_bannerIndexNow				= 0;

			//バナー数の分だけオフ画像はオンオフする
			Evlalin.Debug.Assert(_gameObjectIndicatorOffs != null);
			// One dot is shown per banner, and extra clones are hidden and moved out of the grid
			// so Reposition ignores them. For example, with 5 clones and 3 banners, dots 0 to 2
			// sit in the grid and dots 3 and 4 are hidden.
			for(var i = 0; i < _gameObjectIndicatorOffs.Length; i++)
			{
				if(i < package.gameObjectBannerLs.Length)
				{
					_gameObjectIndicatorOffs[i].SetActive(true);
					_gameObjectIndicatorOffs[i].transform.SetParent(_gridIndicator.transform);
					_gameObjectIndicatorOffs[i].transform.localScale	= Vector3.one;
				}
				else
				{
					_gameObjectIndicatorOffs[i].SetActive(false);
					_gameObjectIndicatorOffs[i].transform.SetParent(_gameObjectIndicator.transform);
				}
			}
			// The grid must be laid out before UpdateIndicator copies a dot's position.
			_gridIndicator.Reposition();

			UpdateIndicator(_bannerIndexNow);

			int noticeID;
			// The info button appears only when the banner table links this gacha ID to a notice;
			// the returned noticeID itself is not used.
			if(Table.BannerTable.GetBridgeNoticeIDByRelationID( _package.gachaID, out noticeID))
			{
				_gameObjectInfoButton.SetActive(true);
			}
			else
			{
				_gameObjectInfoButton.SetActive(false);
			}

			//新たにpackageを割り当てた際、ボタンが動くのでreleaseButtonをfalseにしておく
			_releaseButtonBanner.enabled = false;
		

		}

		/////////////////////////////////////////////////
		//ジェム数のテキストUI更新
		//さっそく単体で使いたい
		/////////////////////////////////////////////////
		public void UpdateGemNum()
		{

			if(_labelPaidGemNum != null) {
				// Reads the current gem counts, so it can be called on its own after a purchase.
				_labelPaidGemNum.text = PlayData.MenuData.userPropertyInfo.GetPaidGem().ToString();
			}

			if(_labelFreeGemNum != null){
				_labelFreeGemNum.text = PlayData.MenuData.userPropertyInfo.GetFreeGem().ToString();
			}
		}

		/////////////////////////////////////////////////
		//真理の箱のボタンを押せる条件が満たされてない時に出すやつ
		//バナー押して押せないボタン押して、ってやってると、
		//一生チュートリアルから遷移できないのがかわいそう
		//押せない理由をユーザーに伝えて、せめて他の行動に移そうね
		/////////////////////////////////////////////////
		public void ShowPaidGemBalloon()
		{
			// Shows the hint for the unusable paid-gem button only if PaidGemButtonSetting built
			// the tween.
			if(_paidBalloonTween != null){
				_messagePaidGem.SetActive(true);
				_paidBalloonTween.Play();
			}
		}
	
		/*****************************************************
		 * 
		 * バナー切り替え
		 *
		 *****************************************************/
		public void UpdateBanner()
		{
			// Called every frame from Update while the page is active.
			switch(_bannerStep)
			{
			case BannerStep.Wait:
				return;

			case BannerStep.Slide_L:
			case BannerStep.Slide_R:

				// A left slide puts the new banner in the side slot and the old one in main; a
				// right slide does the reverse. The Mark variants are chosen when banner 0 is the
				// destination or the origin. For example, with 3 banners, a left swipe from 2 goes
				// to 0 and plays Slide_L_Mark_Out.
				if(_bannerStep == BannerStep.Slide_L)
				{
					//スワイプフレーム
					if(_bannerIndexNow == 0){
						_animatorBanner.Play("Banner_L_Scroll_Slide_L_Mark_Out");	
					}
					else if(_bannerIndexBefore == 0){
						_animatorBanner.Play("Banner_L_Scroll_Slide_L_Mark_In");
					}
					else {
						_animatorBanner.Play("Banner_L_Scroll_Slide_L");
					}

					SetBanner(_bannerIndexBefore, _bannerIndexNow);
					UpdateIndicator(_bannerIndexNow);
				}
				else
				{
					//スワイプフレーム
					if(_bannerIndexNow == 0){
						_animatorBanner.Play("Banner_L_Scroll_Slide_R_Mark_Out");	
					}
					else if(_bannerIndexBefore == 0){
						_animatorBanner.Play("Banner_L_Scroll_Slide_R_Mark_In");
					}
					else {
						_animatorBanner.Play("Banner_L_Scroll_Slide_R");
					}

					SetBanner(_bannerIndexNow, _bannerIndexBefore);
					UpdateIndicator(_bannerIndexNow);
				}

				// Leaving banner 0 fades the logo out and shows the end-time sub label; arriving
				// at banner 0 does the opposite.
				if(_bannerIndexBefore == 0)
				{
					_animatorFrame.Play("Logo_Fadeout");

					if(_animatorEventEndSub){
						_animatorEventEndSub.Play("Time_In");
					}

				}
				if(_bannerIndexNow == 0)
				{
					_animatorFrame.Play("Logo_FadeIn");

					if(_animatorEventEndSub){
						_animatorEventEndSub.Play("Time_Out");
					}
				}

				// The animations have only been started here, so the next frames wait in Sliding.
				_bannerStep	= BannerStep.Sliding;
				return;

			case BannerStep.Sliding:
				// Stays in Sliding while either plain slide state is reported as playing, then
				// re-enables swiping.
				if(Utility.AnimatorIsPlaying(_animatorBanner, "Banner_L_Scroll_Slide_L", 1.0f) ||
				   Utility.AnimatorIsPlaying(_animatorBanner, "Banner_L_Scroll_Slide_R", 1.0f))
				{
					return;
				}
			
				_swipeField.enabled	= true;
				_bannerStep = BannerStep.Wait;

				return;
			}
		}
	
		/////////////////////////////////////////////////
		// スワイプ刺身
		/////////////////////////////////////////////////
		public void SwipeLeftReaction()
		{
			// Only the manual swipe plays the sound; the automatic change calls SwipeLeftCore
			// directly.
			SoundManager.PlaySE("SE_UICOMMON_SLIDE_01");
			SwipeLeftCore();
		}
		public void SwipeLeftCore()
		{
			//タイマー処理
			_bannerAutoChangeTimer = 0.0f;
			_bannerAutoChangeTimeMax = GetBannerAutoChangeTimeMax();
			
			//固定操作中
			if(!_isActiveBannerAnime)	return;

			// Steps forward and wraps around; with 3 banners the index goes 0 to 1 to 2 to 0.
			_bannerIndexBefore	 = _bannerIndexNow;
			_bannerIndexNow		+= 1;
			if(_bannerIndexNow >= _package.gameObjectBannerLs.Length)
			{
				_bannerIndexNow = 0;
			}
			if(_swipeField){
				// Swiping is disabled until UpdateBanner finishes the slide, so swipes cannot
				// stack mid-animation.
				_swipeField.enabled	= false;
			}

			//タイマー処理
			_bannerAutoChangeTimeMax = GetBannerAutoChangeTimeMax();

			// Only records the request; UpdateBanner performs the animation and banner placement.
			_bannerStep				 = BannerStep.Slide_L;
		}
	
		/////////////////////////////////////////////////
		// スワイプ刺身
		/////////////////////////////////////////////////
		public void SwipeRightReaction()
		{
			SoundManager.PlaySE("SE_UICOMMON_SLIDE_01");
			SwipeRightCore();
		}
	
		/////////////////////////////////////////////////
		// スワイプ刺身
		/////////////////////////////////////////////////
		public void SwipeRightCore()
		{
			//タイマー処理
			_bannerAutoChangeTimer = 0.0f;
			_bannerAutoChangeTimeMax = GetBannerAutoChangeTimeMax();
			
			//固定操作中
			if(!_isActiveBannerAnime)	return;

			_bannerIndexBefore	 = _bannerIndexNow;
			// Steps backward and wraps around; with 3 banners, 0 becomes 2.
			_bannerIndexNow		-= 1;
			if(_bannerIndexNow < 0)
			{
				_bannerIndexNow = _package.gameObjectBannerLs.Length - 1;
			}
			if(_swipeField){
				_swipeField.enabled	= false;
			}
			//タイマー処理
			_bannerAutoChangeTimeMax = GetBannerAutoChangeTimeMax();

			_bannerStep				 = BannerStep.Slide_R;

		}
	
		/////////////////////////////////////////////////
		// ボタン反応の[バナー上の？ボタン]
		/////////////////////////////////////////////////
		public void ButtonReactionInfo()
		{
			// The info button and the swipe-field edge both open the same info window.
			ShowInfoWindow();
		}

		/////////////////////////////////////////////////
		// ボタン反応の[スワイプフィールド縁付近]
		/////////////////////////////////////////////////
		public void ButtonReactionSwipeField()
		{
			ShowInfoWindow();
		}
	
		/////////////////////////////////////////////////
		// (1) 見本見せるよウィンドウを開く
		/////////////////////////////////////////////////
		public void ShowInfoWindow()
		{
			// Passes the current gacha ID up to the root, so a package must already be set.
			_root.ButtonReactionInfo(_package.gachaID);
		}
	
		/////////////////////////////////////////////////
		//
		/////////////////////////////////////////////////
		void SetBanner(int mainIndex, int subIndex)
		{
			//バナー一時取りはずし
			foreach(Transform childTransform in _gameObjectBannerLMain.transform)
			{
				childTransform.gameObject.SetActive(false);
				childTransform.SetParent(_package.bannerContainer.transform, false);
			}
			foreach(Transform childTransform in _gameObjectBannerLSide.transform)
			{
				childTransform.gameObject.SetActive(false);
				childTransform.SetParent(_package.bannerContainer.transform, false);
			}
		
			//配置しなおし
			if(subIndex != mainIndex)	//サイド
			{
				// The side banner is placed only when it differs from the main one and the index
				// is within the array; equal indices show the main banner alone.
				if(subIndex < _package.gameObjectBannerLs.Length
				&& _package.gameObjectBannerLs[subIndex] != null)
				{
					_package.gameObjectBannerLs[subIndex].SetActive(true);
					_package.gameObjectBannerLs[subIndex].transform.SetParent(_gameObjectBannerLSide.transform);
					_package.gameObjectBannerLs[subIndex].transform.localPosition	= Vector3.zero;
					_package.gameObjectBannerLs[subIndex].transform.localScale		= Vector3.one;
					Utility.SetParentHasChangeChildrenAll(_package.gameObjectBannerLs[subIndex]);
				}
			}

			if(_package.gameObjectBannerLs[mainIndex] != null)	//メイン
			{
				// Each placed banner is reset to local zero position and unit scale under its
				// slot.
				_package.gameObjectBannerLs[mainIndex].SetActive(true);
				_package.gameObjectBannerLs[mainIndex].transform.SetParent(_gameObjectBannerLMain.transform);
				_package.gameObjectBannerLs[mainIndex].transform.localPosition	= Vector3.zero;
				_package.gameObjectBannerLs[mainIndex].transform.localScale		= Vector3.one;
				Utility.SetParentHasChangeChildrenAll(_package.gameObjectBannerLs[mainIndex]);
			}
		}

	
		/////////////////////////////////////////////////
		//
		/////////////////////////////////////////////////
		void UpdateIndicator(int index)
		{
			// Moves the highlighted dot onto the off dot for the given index, which has to be less
			// than the clone count.
			_gameObjectIndicatorOn.transform.localPosition	= _gameObjectIndicatorOffs[index].transform.localPosition;
		}
	
	
		/////////////////////////////////////////////////
		//
		/////////////////////////////////////////////////
		string GetFormatedDateString(System.DateTime originalTime)
		{
			// Subtracting one second makes an end time on the exact hour display as the previous
			// minute; for example, an end of 18:00:00 shows as 17:59.
			System.DateTime time	= originalTime.AddSeconds(-1.0f);	// シメの4が60分になったり意味が分からない表記が見えない設定

			// Year, month and day are unpadded, while hour and minute are two digits; the result
			// fills the placeholder of a program-text template.
			string timeString = time.Year + "/" + time.Month + "/" + time.Day + " " +
								time.Hour.ToString("D2") + ":" + time.Minute.ToString("D2");
			return string.Format(_programText.GetText(18), timeString);
		}
	
		/////////////////////////////////////////////////
		//号令で１回引くボタンと真理の箱ボタンの表示切り替え
		/////////////////////////////////////////////////
		void PaidGemButtonSetting(GachaPackage package)
		{
		
			// A package allows the paid-gem pull only when its normal paid-gem price is not 0.
			if(package.IsEnablePaidGem())
			{
				if(_buttonPaidGem != null){
					_buttonPaidGem.SetActive(true);
				}

				//ジェム値段
				if(_labelPriceNormalPaidGem != null){
					_labelPriceNormalPaidGem.text	= package.priceNormalPaidGem.ToString();
				}
				if(_messagePaidGem != null){
					// A new tween is built on every call, stopped at once, and the balloon starts
					// hidden until ShowPaidGemBalloon.
					_paidBalloonTween		= new BundleTween(_messagePaidGem);
					_paidBalloonTween.Stop();
					_messagePaidGem.SetActive(false);
				}

				if(package.isSalePaidGem())
				{
					if(_gameObjectSalePaidGem != null){
						_gameObjectSalePaidGem.SetActive(true);
					}
				
					if(_labelPriceSaleBasePaidGem != null){
						_labelPriceSaleBasePaidGem.text	= package.priceNormalPaidGem.ToString();
					}

					if(_labelPriceSalePaidGem != null)
					{
						foreach(UILabel labelPriceSalePaidGem in _labelPriceSalePaidGem)
						{
							labelPriceSalePaidGem.text	= package.priceSalePaidGem.ToString();
						}
					}
				}
				else
				{
					if(_gameObjectSalePaidGem != null){
						_gameObjectSalePaidGem.SetActive(false);
					}
				}


				// Eligibility starts true; the kids check and the already-played-today check can
				// each clear it and show their mark, with the kids check taking priority.
				_isPaidGemLimitGachaEnable = true;
			
				if(_markKids != null){
					_markKids.SetActive(false);
				}

				if(_markPaidGemFinished != null){
					_markPaidGemFinished.SetActive(false);
				}

				//子供だったら常に引けない
				if(PlayData.MenuData.userPropertyInfo.IsKeds())
				{
					if(_markKids != null){
						_markKids.SetActive(true);
					}
					_isPaidGemLimitGachaEnable = false;
				}
				//履歴 無償限定かつ、履歴で１回引いている
				else if(PlayData.MenuData.GetGachaInfo().GetIsPaidLimitedGachaTodayPlay())
				{
					if(_markPaidGemFinished != null){
						_markPaidGemFinished.SetActive(true);
					}
					_isPaidGemLimitGachaEnable = false;
				}
			
				//ボタンを有効無効にする
				if(_buttonPaidGem != null){
					// Applies the result to the button's colliders; SetEnableCollider reapplies
					// the same flag later.
					Utility.SetBoxColliderEnableChildrenAll(_buttonPaidGem, _isPaidGemLimitGachaEnable);
				}
			
			}
			else
			{
				if(_buttonPaidGem != null){
					_buttonPaidGem.SetActive(false);
				}

				if(_messagePaidGem != null){
					_messagePaidGem.SetActive(false);
				}
				
				// Disabling the pull also drops the tween, so ShowPaidGemBalloon does nothing for
				// this package.
				_isPaidGemLimitGachaEnable = false;

				_paidBalloonTween		= null;
			}
		}

		/////////////////////////////////////////////////
		//天井ガチャ
		/////////////////////////////////////////////////
		void StopperSetting()
		{
			// The stopper is optional in the layout; it is hidden for the tutorial gacha and
			// otherwise shows the current and limit counts.
			if(_stopper == null){
				return;
			}

			if(_package.gachaID == Game.Defines.GachaIDTutorial ){
				_stopper.SetActive(false);
			}
			else {
				_stopper.SetActive(true);
				_stopper.SetParameter(_package.stopperNowCount, _package.stopperLimitCount);
			}
		}


		public void OnClickSwitchParameter()
		{
			// Flips the flag on the shared package object, then refreshes the markers and re-runs
			// SetActive(true) to re-place the banners and reset their animations.
			_package.isPowerup		= !_package.isPowerup;
		
			UpdatePowerupStatus();
			SetActive(true);
		}

		public void UpdatePowerupStatus()
		{
			// Passes 10 to each banner character when powerup is on and 0 otherwise; null
			// character entries are skipped.
			int addValue	= (_package.isPowerup ? 10 : 0);

			if(_gameObjectPowerupMain != null)
			{
				_gameObjectPowerupMain.SetActive(_package.isPowerup);
			}
			if(_gameObjectPowerupSide != null)
			{
				_gameObjectPowerupSide.SetActive(_package.isPowerup);
			}
		
			//バナーの★３の数字表記を★アップにする処理
			for(var i=0 ; i<_package.gachaBannerCharacters.Length ; i++)
			{
				var c = _package.gachaBannerCharacters[i];
				if(c == null){
					continue;
				}
				c.UpdatePowerupParameter(addValue);
			}
		}

		public void PlayBannerLBonusPP(GachaPackage package)
		{
			//担当商品の演出を再生
			if(_bannerBonusPP != null){
				// Uses the argument's isMultiBonusPP flag rather than _package; the tween exists
				// only after a SetPackage found the bonus object.
				_bannerBonusPP.SetActive(package.isMultiBonusPP);
			}

			if(_bannerBonusPPTween != null){
				_bannerBonusPPTween.Play();
			}
		}
	}
	/////////////////////////////////////////////////
	//
	//		ガチャ情報パッケージ
	//
	/////////////////////////////////////////////////
	public class GachaPackage
	{
		/// <summary>
		/// Compared by SetPackage to skip reapplying the same gacha, and compared with the tutorial
		/// ID to hide the end date and stopper.
		/// </summary>
		public uint				gachaID;
		public GachaType		type;					// N,E,P 通常,イベント,プレミアム
		public UIAtlas			atlasBanner;			// 画像 アトラス
		public string			spriteNameBannerS;		// 画像 S
		public string			spriteNameBannerM;		// 画像 M
		public System.DateTime	dataGachaEnd;			// いつまでやるか

		public int				priceNormalOne;			// 単発通常値段
		public int				priceNormalTen;			// 10連通常値段
		public int				priceNormalPaidGem;		// 単発無償ジェム値段
		public int				priceSaleOne;			// 単発割引値段
		public int				priceSaleTen;			// 10連割引値段
		public int				priceSaleLimitTen;		// 10連今やらないともう買えんよ値段
		public int				priceSalePaidGem;		// 単発無償ジェム値段
		
		/// <summary>
		/// Read by SetPackage only when no sale is running, to decide whether the limit-ten caption
		/// is shown.
		/// </summary>
		public bool				isEnableSaleLimitTen;	// 10回引ける値段
		public System.DateTime	dataSaleEnd;			// いつまで安くやるか
		public System.DateTime	dataSaleLimitTenEnd;	// いつまで安くやるか
	
		/// <summary>
		/// Its length is the banner count used for wrapping and dots; entries may be null and are
		/// then skipped when placed or hidden.
		/// </summary>
		public GameObject[]				gameObjectBannerLs;		// 配置するゲームオブジェクト
		public GachaBannerCharacter[]	gachaBannerCharacters;

		public uint				useGoodsID;				// ガチャチケット仕様の時は0以外
		
		public int				stopperNowCount;		// 天井ストッパー
		public int				stopperLimitCount;
		
		/// <summary>
		/// Parent that SetBanner returns unused banners to when clearing the main and side slots.
		/// </summary>
		public GameObject		bannerContainer;		// 配置オブジェクト 保管用
	
		public bool				isPowerup;				// パワーアップ初期状態
		public bool				isNew;					// NEWマーク管理

		//gachaバナーPP担当商品演出用ツノガキ
		public bool 			isSingleBonusPP;		//単発のみPP割増する
		public bool 			isMultiBonusPP;			//10連のみPP割増する

		/*****************************************************
		 * 
		 *
		 *****************************************************/
		public bool isSaleOne()
		{
			// A sale exists whenever the two prices differ, so equal prices, for example 300 and
			// 300, mean no sale.
			return priceNormalOne != priceSaleOne;
		}
	
		/*****************************************************
		 * 
		 *
		 *****************************************************/
		public bool isSaleTen()
		{
			return priceNormalTen != priceSaleTen;
		}
	
		/*****************************************************
		 * 
		 *
		 *****************************************************/
		public bool isSaleLimitTen()
		{
			// Compares the limit-ten price against the same normal ten-pull price that isSaleTen
			// uses.
			return priceNormalTen != priceSaleLimitTen;
		}

		/*****************************************************
		 * 
		 *
		 *****************************************************/
		public bool isSalePaidGem()
		{
			// Paid-gem sale requires the paid-gem pull to be enabled, so a priceSalePaidGem set
			// while the normal price is 0 is ignored.
			return IsEnablePaidGem() && priceNormalPaidGem != priceSalePaidGem;
		}
	
		/*****************************************************
		 * 
		 *
		 *****************************************************/
		public bool isSale()
		{
			// True if any of the four price pairs differ; SetPackage uses it to choose which sale
			// caption block to run.
			return isSaleOne() || isSaleTen() || isSaleLimitTen() || isSalePaidGem();
		}

		/*****************************************************
		 * 
		 *
		 *****************************************************/
		public int GetPriceOne()
		{
			if(isSaleOne()) return priceSaleOne;
			return priceNormalOne;
		}
	
		/*****************************************************
		 * 
		 *
		 *****************************************************/
		public int GetPriceTen()
		{
			// Priority is limit-ten, then ten-pull sale, then normal. For example, normal 3000,
			// sale 2700 and limit 2500 return 2500.
			if(isSaleLimitTen()) return priceSaleLimitTen;
			else if(isSaleTen()) return priceSaleTen;
			return priceNormalTen;
		}

		/*****************************************************
		 * 
		 *
		 *****************************************************/
		public int GetPricePaidGem()
		{
			if(isSalePaidGem()) return priceSalePaidGem;
			return priceNormalPaidGem;
		}

		/*****************************************************
		 * 
		 *
		 *****************************************************/
		public int GetHaveNumUseGoods()
		{
			// Only the two known ticket IDs are counted; any other ID, including 0, yields 0, so
			// the priced single-pull button is shown.
			if(useGoodsID == Game.Defines.GoodsIDPremiumGachaTicket ||
			   useGoodsID == Game.Defines.GoodsIDStarGachaTicket ){
				return PlayData.MenuData.userPropertyInfo.GetGoodsNum(useGoodsID);
			}
			return 0;
		}

		/*****************************************************
		 * 
		 *
		 *****************************************************/
		public bool IsEnablePaidGem()
		{
			return priceNormalPaidGem != 0;	//無償ジェム値段が0の場合は真理の箱のガチャが使えない
		}

	}

}
