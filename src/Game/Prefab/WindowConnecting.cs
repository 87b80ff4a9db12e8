/*
 * Drives a connecting or loading overlay as a small state machine. SetType switches between the
 * two displays; entering the connecting display sets a minimum display deadline and shows the
 * network indicator. A later switch to loading, or a close requested through WindowCloseReserve,
 * is held in a delay sequence until that deadline passes. Update advances the sequence only while
 * the base window is waiting. It then closes, showing the end object and completion animation if
 * the window has been open longer than CompleteLowestSecond. The base class also shows at most one
 * event banner and a lucky bonus text, and two subclasses add tips and a banner.
 */
using System;
using UnityEngine;
namespace Game.Prefab
{
	public class WindowConnectingBase : Evlalin.Window
	{ 
		/// <summary>
		/// 通信中ウィンドウの表示種類
		/// </summary>
		public enum Type
		{
			/// <summary>
			/// 通信中表示
			/// </summary>
			Connecting	= 0,

			/// <summary>
			/// Loading表示
			/// </summary>
			Loading,

			Max,
		}

		enum Sequence
		{
			Polling = 0,// 待機中
			DoClose,	// 閉じる
			DelayClose,	// 閉じるフレーム遅延
			DelayTypeChange,	// タイプチェンジ遅延

			Max
		}

		/// <summary>
		/// OnOpen adds these seconds to the open time; a close after that point shows the
		/// completion object and animation instead of the normal close.
		/// </summary>
		public const float CompleteLowestSecond = 2.0f;


		[UnityEngine.SerializeField] protected UnityEngine.GameObject _objConnecting;
		[UnityEngine.SerializeField] protected UnityEngine.GameObject _objLoading;
		[UnityEngine.SerializeField] protected UnityEngine.GameObject _objEnd;
		/// <summary>
		/// Minimum seconds the connecting display stays before a pending close or type change may
		/// proceed.
		/// </summary>
		[UnityEngine.SerializeField] private float _lowestSec;
		[UnityEngine.SerializeField] private string _openSEName = string.Empty;
		[UnityEngine.SerializeField] private string _completeAnimName = string.Empty;

		// イベント関連
		[UnityEngine.SerializeField] protected GameObject _gemCampaign;
		[UnityEngine.SerializeField] protected GameObject _gemChallengeDungeon;
		[UnityEngine.SerializeField] protected GameObject _collaboV113Chara1;
		[UnityEngine.SerializeField] protected GameObject _collaboV113Chara2;

		// ボーナス情報
		[UnityEngine.SerializeField] protected GameObject _luckyBonusBase;
		[UnityEngine.SerializeField] protected UILabel _luckBonusText;

		/// <summary>
		/// Max means no display has been chosen yet. It is reset to Max after each close, so the
		/// next SetType(Connecting) starts a fresh minimum deadline.
		/// </summary>
		Type _type = Type.Max;
		Sequence _sequence;
		System.DateTime _connectingLowestTime = new System.DateTime();	// 通信中の最短時間
		System.DateTime _showCompleteTime = new System.DateTime();		// コンプリートを見せる時間
		/// <summary>
		/// Close animation name captured at open, so Update can restore it when the completion
		/// animation is not used.
		/// </summary>
		string _copyCloseAnimName = string.Empty;						// 複写用アニメ待避場


		protected override void Awake()
		{
			base.Awake();

			// イベント情報関係を非表示化
			SetupAdditiveInformation(false);

			// ラッキーボーナス情報関係を非表示化
			SetDailyLuckyBonus(false);
		}

		protected override void Update()
		{
			base.Update();

			// A close or type change requested during the open animation waits here until the base
			// window reaches its Wait state.
			if(_state != Evlalin.Window.WindowState.Wait)
			{
				return;
			}

			switch(_sequence)
			{
			case Sequence.Polling:
				break;
			case Sequence.DoClose:
				// Opened at t=0 with the 2-second minimum: a close processed at t=3 uses the end
				// object and completion animation, while one at t=1 uses the captured normal
				// animation.
				if(_showCompleteTime.CompareTo(System.DateTime.Now) < 0)
				{
					_objConnecting.SetActive(false);
					_objLoading.SetActive(false);
					_objEnd.SetActive(true);
					_closeAnimeStateName = _completeAnimName;
				}
				else
				{
					_closeAnimeStateName = _copyCloseAnimName;
				}
				_manager.CloseWindow( 0 );
				_type = Type.Max;
				_sequence = Sequence.Polling;
				break;
			case Sequence.DelayClose:
				// With _lowestSec 1.5 and a close requested at t=0.5, this branch waits about
				// another second before hiding the indicator and moving to DoClose.
				if(_connectingLowestTime.CompareTo(System.DateTime.Now) < 0)
				{
					Game.Utility.Plugin.NetworkIndicatorInvisible();
					_connectingLowestTime = System.DateTime.Now;
					_sequence = Sequence.DoClose;
				}
				break;
			case Sequence.DelayTypeChange:
				if(_connectingLowestTime.CompareTo(System.DateTime.Now) < 0)
				{
					Game.Utility.Plugin.NetworkIndicatorInvisible();
					_connectingLowestTime = System.DateTime.Now;
					// Clearing the type first makes SetType take its non-connecting branch and
					// switch to the loading display immediately.
					_type = Type.Max;
					SetType(Type.Loading);
				}
				break;
			}
		}

		public void WindowCloseReserve()
		{

			// Only the connecting display has a minimum time to honour; any other type closes on
			// the next waiting frame.
			if(_type == Type.Connecting)
			{
				_sequence = Sequence.DelayClose;
			}
			else
			{
				_sequence = Sequence.DoClose;
			}
		}

		/// <summary>
		/// ウィンドウが閉じられるのを遅延させているかどうか。
		/// </summary>
		/// <returns><c>true</c>, if delay window close was ised, <c>false</c> otherwise.</returns>
		public bool IsDelayWindowClose()
		{
			return (_sequence == Sequence.DelayClose) ? true : false;
		}

		/// <summary>
		/// Returns false and changes nothing unless a close is still waiting on the minimum time;
		/// once it has moved to DoClose it can no longer be cancelled here.
		/// </summary>
		public bool CancelDelayWindowClose()
		{
			if(!IsDelayWindowClose())
			{
				return false;
			}

			_sequence = Sequence.Polling;
			return true;
		}

		protected override void OnOpen()
		{
			_copyCloseAnimName = _closeAnimeStateName;
			_showCompleteTime = System.DateTime.Now.AddSeconds(CompleteLowestSecond);
		}

		protected override void OnClose()
		{
			// Only the connecting display starts the open sound, so only it stops it on close.
			if(_type == Type.Connecting)
			{
				StopConnectingSE();
			}
		}

		void PlayConnectingSE()
		{
			// A null or empty name means no sound is configured, so nothing plays.
			if(_openSEName == null || _openSEName.Length <= 0)
			{
				return;
			}
			Evlalin.SoundManager.PlaySE(_openSEName);
		}

		void StopConnectingSE()
		{
			if(_openSEName == null || _openSEName.Length <= 0)
			{
				return;
			}
			Evlalin.SoundManager.StopSE(_openSEName);
		}

		/// <summary>
		/// ウィンドウパラメータをセットアップする。
		/// </summary>
		/// <param name="type">Type.</param>
		public void SetType(Type type)
		{
			if(type == Type.Connecting)
			{
				_objConnecting.SetActive(true);
				_objLoading.SetActive(false);
				PlayConnectingSE();
				// Calling SetType(Connecting) again while already connecting replays the sound but
				// keeps the first deadline and leaves the indicator as it is.
				if(_type != Type.Connecting)
				{
					_connectingLowestTime = System.DateTime.Now.AddSeconds(_lowestSec);
					Game.Utility.Plugin.NetworkIndicatorVisible();
				}
				_sequence = Sequence.Polling;
				_type = Type.Connecting;
			}
			else
			{
				// Every type other than Connecting is treated as Loading. Leaving the connecting
				// display waits for the minimum time through DelayTypeChange; otherwise loading is
				// shown at once.
				if(_type == Type.Connecting)
				{
					_sequence = Sequence.DelayTypeChange;
				}
				else
				{
					_objConnecting.SetActive(false);
					_objLoading.SetActive(true);
					_sequence = Sequence.Polling;
					_type = Type.Loading;
				}
			}
			// The end object is hidden on every type change; only DoClose shows it.
			_objEnd.SetActive(false);
		}

		/// <summary>
		/// イベント情報のセットアップを行います。
		/// </summary>
		public void SetupAdditiveInformation(bool bVisible)
		{
			// イベント既存の最後だけ表示。ギリギリ表示とかはあり得る。
			_gemCampaign.SetActive(false);
			_gemChallengeDungeon.SetActive(false);
			_collaboV113Chara1.SetActive(false);
			_collaboV113Chara2.SetActive(false);
			// All four objects are hidden first, so at most one is ever active. Events are checked
			// in fixed priority against server time, and the first open one whose rewards are not
			// all claimed wins; the challenge dungeon checks only its reward index 0.
			if(bVisible)
			{
				// イベントイベントイベント
				System.DateTime serverTime = GameNetworkManager.GetNowTime();
				if(Table.EventTable.IsOpenEvent(Defines.EventIDCollaboVer113Chara1, serverTime)
					&& !PlayData.EventData.IsReachScoreRewardAllAcquired(Defines.EventIDCollaboVer113Chara1))
				{
					_collaboV113Chara1.SetActive(true);
				}
				else if(Table.EventTable.IsOpenEvent(Defines.EventIDGemRewardVer107, serverTime)
					&& !PlayData.EventData.IsReachScoreRewardAllAcquired(Defines.EventIDGemRewardVer107))
				{
					_gemCampaign.SetActive(true);
				}
				else if(Table.EventTable.IsOpenEvent(Defines.EventIDCollaboVer113Chara2, serverTime)
					&& !PlayData.EventData.IsReachScoreRewardAllAcquired(Defines.EventIDCollaboVer113Chara2))
				{
					_collaboV113Chara2.SetActive(true);
				}
				else if(Table.EventTable.IsOpenEvent(Defines.EventIDChallengeDungeonReward, serverTime)
					&& !PlayData.EventData.IsReachScoreRewardAcquired(Defines.EventIDChallengeDungeonReward, 0))
				{
					_gemChallengeDungeon.SetActive(true);
				}
			}
		}

		/// <summary>
		/// イベント情報を表示しているかを判定する
		/// </summary>
		/// <returns>true:表示添加情報はみてますよ, false:見ていないですよ</returns>
		public bool IsActiveAdditiveInformation()
		{
			// True if any of the four event objects is active, whichever branch turned it on.
			if(_gemCampaign.activeSelf)
			{
				return true;
			}
			if(_gemChallengeDungeon.activeSelf)
			{
				return true;
			}
			if(_collaboV113Chara1.activeSelf)
			{
				return true;
			}
			if(_collaboV113Chara2.activeSelf)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// ラッキーボーナス情報のセットアップを行います。
		/// </summary>
		public void SetDailyLuckyBonus(bool bVisible)
		{
			uint luckyBonusID = PlayData.MenuData.GetMainInfo().luckyBonus;
			// The ID must be valid and of the lucky bonus type. Otherwise the text is cleared and
			// the bonus stays hidden, even when bVisible is true.
			if(Table.ConvertID.IsValid(luckyBonusID) && Table.ConvertID.GetIDType(luckyBonusID) == MinoType.IDType.LuckyBonusID)
			{
				_luckBonusText.text = Table.LuckyBonusTable.GetText(luckyBonusID);
				_luckyBonusBase.SetActive(bVisible);
			}
			else
			{
				_luckBonusText.text = string.Empty;
				_luckyBonusBase.SetActive(false);
			}

		}
	}

	/// <summary>
	/// Adds a tips display that moves forward by one tip on each SetTipsInfo call and shows one
	/// randomly chosen sprite.
	/// </summary>
	public class WindowConnectingPlane : WindowConnectingBase
	{
		[UnityEngine.SerializeField] private UILabel _textTipsNumber = null;
		[UnityEngine.SerializeField] private UILabel _textTipsTitle = null;
		[UnityEngine.SerializeField] private UILabel _textTipsText = null;
		[UnityEngine.SerializeField] private UISprite[] _solches = new UISprite[3];

		protected override void Awake()
		{
			base.Awake();
		}

		public void SetTipsInfo()
		{
			// Advances from the saved index and wraps to 0 at the table size, then saves the new
			// index for the next call: with 10 tips and saved index 9, 10 wraps to 0.
			uint nowTips = 1 + Backup.BackupData.userInfo.GetTipsTipsRecordIndex();
			uint maxArrayTips = (uint)Table.TipsTable.GetSize();
			nowTips = ((nowTips >= maxArrayTips) ? 0 : nowTips);
			uint tipsID = Table.TipsTable.GetID(nowTips);

			if(_textTipsNumber)
			{
				// Zero-padded to three digits, so 7 becomes "007".
				_textTipsNumber.text = string.Format("{0:000}", Table.TipsTable.GetNoValue(tipsID));
			}
			if(_textTipsTitle)
			{
				_textTipsTitle.text = Table.TipsTable.GetTitle(tipsID);
			}
			if(_textTipsText)
			{
				_textTipsText.text = Table.TipsTable.GetText(tipsID);
			}	

			// ソルチ画像の取得
			for(int i = 0; i < _solches.Length; i++)
			{
				_solches[i].gameObject.SetActive(false);
			}
			// The integer Random.Range excludes its upper bound, so the index stays in range; this
			// needs at least one sprite in the array.
			UISprite solch = _solches[UnityEngine.Random.Range(0, _solches.Length)]; 
			solch.gameObject.SetActive(true);

			// セーブして終了
			Backup.BackupData.userInfo.SetTipsTipsRecordIndex(nowTips);
            Backup.BackupData.userInfo.Save();
		}
	}

	/// <summary>
	/// Adds an optional banner set from an atlas and shown or hidden on demand. With no banner
	/// reference, each method returns false or does nothing.
	/// </summary>
	public class WindowConnectingMask : WindowConnectingBase
	{
		[SerializeField] private UISprite _banner = null;

		protected override void Awake()
		{
			base.Awake();

			// Cleared at start, so BannerIn shows nothing until SetBanner supplies an atlas.
			if(_banner != null)
			{
				_banner.atlas = null;
				_banner.spriteName = string.Empty;
				_banner.gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// バナーをセッティングする。
		/// 画像の用意が出来ていない場合にfalseを返します
		/// </summary>
		/// <returns><c>true</c>, if banner was set, <c>false</c> otherwise.</returns>
		/// <param name="bannerId">Banner identifier.</param>
		/// <param name="atlas">Atlas.</param>
		public bool SetBanner(uint bannerId, UIAtlas atlas)
		{
			if(_banner == null)
			{
				return false;
			}

			// 一回切る
			_banner.gameObject.SetActive(false);

			// 無効値だったら拾わない
			if(bannerId == Defines.InvalidID)
			{
				_banner.spriteName = string.Empty;
				_banner.atlas = null;
			}
			else
			{
				// 共用画像設定
				_banner.spriteName = Game.BannerBasicTextureLoader.GetSpriteNameCommon(bannerId);
				_banner.atlas = atlas;
			}

			// An InvalidID or a null atlas both give false. On success the banner still stays
			// hidden until BannerIn is called.
			return (_banner.atlas == null) ? false : true;
		}

		/// <summary>
		/// バナーが表示可能な状態なら表示する。
		/// 表示されたらtrueを返す。
		/// そうでないなら何もしない。
		/// </summary>
		/// <returns><c>true</c>, if was banner in, <c>false</c> otherwise.</returns>
		public bool BannerIn()
		{
			if(_banner == null)
			{
				return false;
			}
			// A null atlas means no successful SetBanner, so there is nothing to show or hide.
			if(_banner.atlas == null)
			{
				return false;
			}

			_banner.gameObject.SetActive(true);
			return true;
		}

		/// <summary>
		/// バナーが表示可能な状態なら非表示にする。
		/// </summary>
		public void BannerOut()
		{
			if(_banner == null)
			{
				return;
			}
			if(_banner.atlas == null)
			{
				return;
			}

			_banner.gameObject.SetActive(false);
		}
	}

}
