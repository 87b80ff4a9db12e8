/*
 * Builds a looping banner carousel from the banner IDs currently on display, dropping reward
 * banners whose events are fully claimed. Initialize must run once first: it places one banner per
 * ID under the grid and wires the scroll and centering callbacks. Update then moves to the next
 * banner every three seconds while auto-scroll is on and nothing is moving, and the centering
 * callbacks track the current banner and movement state.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MainScene
{
	public class BannerManager : MonoBehaviour
	{
		public GameObject _gameObjectValid;
		public GameObject _gameObjectInvalid = null;
		public GameObject _gameObjectButtonL;
		public GameObject _gameObjectButtonR;

		public UIGrid _grid;
		public GameObject _gameObjectScrollView;
		public UICenterOnChild _centerOnChild;
		public UIWrapContent _wrapContent;

		public GameObject _gameObjectBannerOriginal;

		private bool _isInitialized = false;
		private List<uint> _listBannerIDs = null;

		private const float _changeTime = 3.0f;

		private int _nodeNum = 0;
		private float _changeCounter = 0.0f;

		private bool _autoScroll = false;
		private bool _moving = false;

		private bool _isPlaySlideSE = false;
		private bool _haveMulthBanner = false;
		private GameObject _gameobjectCurrentBanner = null;

		public void SetActiveAutoScroll(bool set)
		{
			_autoScroll = set;
		}

		/// <summary>
		/// Repeated calls return at once; the flag is set only after all banners and callbacks are
		/// in place.
		/// </summary>
		public void Initialize()
		{
			if(_isInitialized){
				return;
			}
			
			// -------------------- バナー情報

			_listBannerIDs = Table.MainSceneNoticeBannerTable.GetViewBannerList(Game.GameNetworkManager.GetNowTime());

			if(PlayData.EventData.IsReachScoreRewardAllAcquired(Game.Defines.EventIDGemRewardVer107))
			{
				// ガチャドラゴンの卵バナー削除.
				_listBannerIDs.Remove(Game.Defines.BannerIDGemRewardVer107);
			}
			if(PlayData.EventData.IsReachScoreRewardAllAcquired(Game.Defines.EventIDChallengeDungeonReward))
			{
				// チャレンジダンジョンバナー削除.
				_listBannerIDs.Remove(Game.Defines.BannerIDChallengeDungeonReward);
			}

			// Counted after the removals, so a list emptied by them shows the invalid object
			// instead.
			_nodeNum = _listBannerIDs.Count;

			Evlalin.SceneManager sceneManagerInstance = Evlalin.SceneManager.GetInstance();
			sceneManagerInstance.GetLoadingClass().UpdateBannerList(_listBannerIDs);

			bool isValid = (_nodeNum > 0);

			// 有効表示
			_gameObjectValid.SetActive(isValid);
			// 無効表示
			_gameObjectInvalid.SetActive(!isValid);

			// バナー生成
			if(isValid){
				for(int i = 0; i < _nodeNum; i++){
					GameObject gameObject;

					// The template itself becomes the first banner and later entries are clones,
					// so three IDs give the template plus two copies.
					if(i == 0){
						gameObject = _gameObjectBannerOriginal;
					}
					else{
						gameObject = GameObject.Instantiate(_gameObjectBannerOriginal);
					}

					Game.Prefab.BannerItem bannerItem = gameObject.GetComponent<Game.Prefab.BannerItem>();
					bannerItem.SetLoadEndBannerTextureCallback(LoadEndBannerTextureCallback);
					bannerItem.SetParamater(_listBannerIDs[i]);

					gameObject.transform.SetParent(_grid.transform);
					gameObject.transform.localScale = Vector3.one;
				}
			}

			_wrapContent.SortBasedOnScrollMovement();
			_grid.Reposition();

			// -----
			_gameObjectScrollView.GetComponent<UIScrollView>().onDragStarted = OnDragStarted;

			_centerOnChild.onCenter = OnCenter;
			_centerOnChild.onFinished = OnFinish;
			// --------------------

			// 自動スクロール設定
			_haveMulthBanner = ((_nodeNum- 1) > 0);
			_gameObjectScrollView.GetComponent<UIScrollView>().enabled = _haveMulthBanner;
			_gameObjectButtonL.SetActive(_haveMulthBanner);
			_gameObjectButtonR.SetActive(_haveMulthBanner);

			_gameobjectCurrentBanner = _grid.transform.transform.GetChild(0).gameObject;

			_isInitialized = true;
		}
		
		// Update is called once per frame
		void Update()
		{
			if(_isInitialized == false){
				return;
			}

			// The timer runs only while nothing moves; OnFinish zeroes it, so each three-second
			// wait restarts after a move ends.
			if(_haveMulthBanner && _autoScroll && !_moving){
				_changeCounter += Time.deltaTime;
				if(_changeCounter > _changeTime){
					_changeCounter = 0.0f;
					OnClickNext();
				}
			}
		}

		private void OnClickNext()
		{
			// 一つ次のオブジェクト取得
			List<Transform> list = _grid.GetChildList();
			// With three children and the current one at index 2, index becomes 3, equals Count,
			// and wraps to 0.
			int index = list.IndexOf(_gameobjectCurrentBanner.transform) + 1;

			// ループ
			if(index == list.Count){
				index = 0;
			}

			// The target is placed one cell right of the current banner before centering, so even
			// the wrapped first banner scrolls in from the forward side.
			list[index].localPosition = new Vector3(_gameobjectCurrentBanner.transform.localPosition.x + _grid.cellWidth, _gameobjectCurrentBanner.transform.localPosition.y, _gameobjectCurrentBanner.transform.localPosition.z);

			_centerOnChild.CenterOn(list[index]);
		}

		private void OnClickPrev()
		{
			// 一つ前のオブジェクト取得
			List<Transform> list = _grid.GetChildList();
			int index = list.IndexOf(_gameobjectCurrentBanner.transform) - 1;

			// ループ
			if(index < 0){
				index = list.Count - 1;
			}

			list[index].localPosition = new Vector3(_gameobjectCurrentBanner.transform.localPosition.x - _grid.cellWidth, _gameobjectCurrentBanner.transform.localPosition.y, _gameobjectCurrentBanner.transform.localPosition.z);

			_centerOnChild.CenterOn(list[index]);
		}
		
		private void OnDragStarted()
		{
			_moving = true;
			// Marks the move as user-driven so OnCenter plays the slide sound; only drags set this
			// flag, Update never does.
			_isPlaySlideSE = true;
		}

		private void OnCenter(GameObject gameObject)
		{
			_moving = true;

			// _moving is set even when the same banner recenters, keeping the timer paused until
			// OnFinish.
			if(_gameobjectCurrentBanner == gameObject){
				return;
			}
			_gameobjectCurrentBanner = gameObject;
			
			if(_isPlaySlideSE){
				Evlalin.SoundManager.PlaySE("SE_UICOMMON_SLIDE_01", 0.0f, -1);
				_isPlaySlideSE = false;
			}
		}

		void OnFinish()
		{
			_moving = false;
			_changeCounter = 0.0f;
		}
		
		public void PreDestroy()
		{
			_centerOnChild.onCenter -= OnCenter;
			_centerOnChild.onFinished -= OnFinish;
		}

		public void LoadEndBannerTextureCallback(UIAtlas atlas, uint bannerID){
			Evlalin.SceneManager sceneManagerInstance = Evlalin.SceneManager.GetInstance();
			sceneManagerInstance.GetLoadingClass().SetBannerAtlas(bannerID, atlas);
		}
	}
}
