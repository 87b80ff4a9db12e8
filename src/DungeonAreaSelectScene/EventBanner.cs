/*
 * Rotates a banner through the opened events that have a banner link and a valid area ID. Start
 * builds that list, hides the object if it is empty, and shows the first entry. With two or more
 * entries, Update cycles Wait, Out, BannerLoading, In, then back to Wait. SettingIsNew copies the
 * new marks from a server area list. A tap opens the notice detail window and pauses rotation
 * until WindowCloseReaction clears _isStop.
 */
using System.Collections.Generic;
using UnityEngine;
using Evlalin;

namespace DungeonAreaSelectScene
{
public class EventBanner : MonoBehaviour
{
	private enum AnimationStep
	{
		NotAnimation,			//動いてない

		Wait,					//待機中
		Out,
		BannerLoading,
		In,
	}

	private struct EventInfo
	{
		public uint eventID;
		public bool isNew;
		public uint areaID;
	}

	//SPの特殊なイベントじゃない普通のイベント表示時間
	private const int waitTime = 6; 
	public Animator _animator;
	
	public WindowManager _windowManager;
	
	public UISprite _spriteBanner;
	public UILabel _labelAfter;
	public UILabel _labelDay;
	public UILabel _labelUnit;
	public Evlalin.ProgramText _programTextDateDisplay;
	public BoxCollider _collider;
	public GameObject _objectNewMark;

	private AnimationStep _step = AnimationStep.NotAnimation;
	private bool _isStop = false;

	/// <summary>
	/// Holds only events that passed IsDisplayEvent; isNew stays false until SettingIsNew supplies
	/// server data.
	/// </summary>
	private List<EventInfo> _eventList = null;
	private int _currentIndex = 0;
	
	private float _waitTimer = 0;
	
	void Start(){
		List<uint> eventList = PlayData.EventData.GetOpenedEventList();
		//今開催中のイベントのリストを取得
		_eventList = new List<EventInfo>();
		for(int i = 0; i < eventList.Count; ++i){
			if(IsDisplayEvent(eventList[i])){
				EventInfo info = new EventInfo();
				
				uint eventID = eventList[i];
				info.eventID = eventID;
				info.areaID = Table.EventTable.GetAreaID(eventID);

				_eventList.Add(info);
			}
		}
		
		//1件もバナーがなかったらStart時に消えるように
		if(_eventList.Count == 0){
			gameObject.SetActive(false);
			return;
		}
		else{			
			//ウィンドウを初期化
			_windowManager.Initialize(null);
		}
		
		_currentIndex = 0;
		SettingBanner();
		_animator.Play("Banner_Wait");
		
		//１つしかない場合は、Update止める
		if(_eventList.Count == 1){
			// With a single entry, _step stays NotAnimation, so Update's switch matches nothing
			// and the banner never rotates.
			return;
		}
		_step = AnimationStep.Wait;
	}
	
	void Update()
	{
		//飛べないなら帰る
		if(_isStop){
			return;
		}
		
		switch(_step){
		case AnimationStep.Wait:
			_waitTimer += Time.deltaTime;
			if(_waitTimer >= waitTime){
				_animator.Play("Banner_Out");
				_waitTimer = 0;
				_step = AnimationStep.Out;
			}
			break;
		case AnimationStep.Out:
			//OUTが終わったら、CurrentNextして、ReplaceTexture
			if(Evlalin.Utility.AnimatorIsPlaying(_animator, "Banner_Out") == false){
				NextCurrent();
				
				SettingBanner();
				
				_step = AnimationStep.BannerLoading;
			}
			else{
				break;
			}
			break;
		case AnimationStep.BannerLoading:
			//画像の待機をして
			if(_spriteBanner.atlas == null){
				break;
			}
			//終了したら、INに
			_animator.Play("Banner_In");
			Evlalin.SoundManager.PlaySE("SE_TOWN_AREASELECT_BANNER_POPUP", 0, -1);
			_step = AnimationStep.In;
			break;
		case AnimationStep.In:
			//INが終了後Wait
			if(Evlalin.Utility.AnimatorIsPlaying(_animator, "Banner_In") == false){
				_step = AnimationStep.Wait;
			}
			break;
		}
	}
	
	//次へ
	private void NextCurrent()
	{
		//次がある
		while(true){
			// Wraps to 0 after the last entry, e.g. with 3 entries index 2 becomes 0, and keeps
			// advancing until an entry passes IsDisplayEvent.
			_currentIndex++;
			if(_currentIndex >= _eventList.Count){
				_currentIndex = 0;
			}
			//とばしてOKでとばす
			if(IsDisplayEvent(_eventList[_currentIndex].eventID)){
				break;
			}
		}
	}

 	//表示してよいかを判定する
	private bool IsDisplayEvent(uint eventID)
	{
		//詳細リンクがあって、行先がエリアマップなら
		uint noticeID = 0;
		bool existNoticeLink = Table.BannerTable.GetIDByRelationID(eventID, out noticeID);
		// Both a banner link for the event and a valid area ID are required.
		if(existNoticeLink && Table.ConvertID.IsValid(Table.EventTable.GetAreaID(eventID))){
			return true;
		}
		return false;
	}
	
	public void SettingIsNew(Game.GameNetworkCommand.ResponseUserAreaListAreaData[] areaData)
	{
		if(_eventList.Count == 0){
			return;
		}
		//イベント一覧取得
		for(int i = 0; i < _eventList.Count; ++i){
			//エリアIDが無い場合、エリアにとばさずウィンドウに飛ばすバナー。
			//エリアにとばすバナーはIDがあるはずなので、ない場合は飛ばす
			var info = _eventList[i];
			// Entries with an invalid area ID keep isNew false.
			if(info.areaID == Game.Defines.InvalidID){
				continue;
			}
			
			//エリアリストの中から一致するエリアIDを決定してい
			for(int j = 0; j < areaData.Length; ++j){
				var data = areaData[j];
				// The loop does not stop at a match, so if an area ID appears twice the last match
				// decides isNew.
				if(data._areaID.value == info.areaID){
					info.isNew = data._newMark;
					// The list indexer returns a copy of the struct, so the changed copy must be
					// written back.
					_eventList[i] = info;
				}
			}
		}
		
		//新規マークを決定
		SettingBanner();
		
		//痔を押して次の準備
		_animator.Play("Banner_Wait");
	}
	
	//画像の入れ替え
	private void SettingBanner()
	{
		UIAtlas atlas = null;
		_spriteBanner.atlas = null;	//一度、外しておかないとReplaceそのものやUpdateが行われず真っ白せき止められて見える
		// A non-null result is applied at once through the same callback; a null result leaves the
		// sprite without an atlas until LoadTextureEndCallback is called.
		atlas = Game.TextureLoader<Game.BannerBasicTextureLoader>.GetTexture(_eventList[_currentIndex].eventID, LoadTextureEndCallback);
		if(atlas != null){	//なくても自身で呼び出さないといけない
			LoadTextureEndCallback(atlas, _eventList[_currentIndex].eventID);
		}
		
		//残り期間も再セッティング
		string after, day, unit;
		Game.Utility.DateTimeToString.GetFutureRelativeString(Game.GameNetworkManager.GetNowTime(), Table.EventTable.GetEndTime(_eventList[_currentIndex].eventID), _programTextDateDisplay, out after, out day, out unit);
		_labelAfter.text = after;
		_labelDay.text = day;
		_labelUnit.text = unit;
		
		//当たり判定を持っているか
		//詳細リンクがあって、行先がエリアマップなら
		int noticeID = 0;
		// The collider is on only when a bridge notice exists, the same check ButtonReaction
		// repeats to get the notice ID.
		_collider.enabled = Table.BannerTable.GetBridgeNoticeIDByRelationID(_eventList[_currentIndex].eventID, out noticeID);
		
		//NewMarkによって、非表示表示
		_objectNewMark.SetActive(_eventList[_currentIndex].isNew);
	}
	
	public void LoadTextureEndCallback(UIAtlas atlas, uint tableID)
	{
		//ロードし終わったので
		_spriteBanner.atlas = atlas;
		_spriteBanner.spriteName = Game.BannerBasicTextureLoader.GetSpriteNameArea(tableID);
	}

	//タップされたとき
	public void ButtonReaction()
	{	
		int noticeID = 0;
		//表示できないなら何もしない
		if(!Table.BannerTable.GetBridgeNoticeIDByRelationID(_eventList[_currentIndex].eventID, out noticeID)){
			return;
		}

		//ストップ状態に
		_isStop = true;
		//待機時間もリセット
		_waitTimer = 0;

		Window window = _windowManager.ShowWindow(0);

		// If window 0 is not a WindowNoticeDetail, the cast yields null and no parameters are set.
		Game.Prefab.WindowNoticeDetail nd = window as Game.Prefab.WindowNoticeDetail;
		if(nd){
			nd.SetInfoParameter(noticeID, _eventList[_currentIndex].eventID, false);
		}
	}

	//ウィンドウが閉じた時の退避動作
	public void WindowCloseReaction(int result)
	{
		//ストップ状態を解除
		_isStop = false;
	}
	
}
}//DungeonAreaSelectScene
