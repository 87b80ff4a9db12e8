/*
 * Shows a looping strip of banner prefabs in a scroll view that advances on a timer, by arrow
 * buttons or by dragging. LoadAsset queues two asset bundles; when both finish, OnAssetLoaded
 * instantiates _nodeNum nodes named Banner0, Banner1 and so on into the grid, wires the scroll and
 * centering callbacks, and centers node 0. Every index change goes through ChangeBunner, and
 * OnCenter maps the centered node back to its index by parsing that name.
 */
using UnityEngine;
using System.Collections.Generic;

namespace MainScene {
    public class Banner : MonoBehaviour
    {
        public GameObject _gameObjectValid;
        public GameObject _gameObjectInvalid;
        public GameObject _gameObjectButtonL;
        public GameObject _gameObjectButtonR;
        public GameObject _gameObjectGrid;
        public GameObject _gameObjectScrollView;
        public UICenterOnChild _centerOnChild;
        private List<Transform> _transforms = new List<Transform>();

        public int _nodeNum = 5;
        public float _changeTime = 3.0f;
        private float _changeCounter;
        /// <summary>
        /// -1 means no banner is centered yet, so the first ChangeBunner(0) call is not skipped as
        /// a repeat.
        /// </summary>
        private int _currentNodeIndex = -1;
        private bool _draging;
        private bool _autoScroll;

        void Awake()
        {
            // The count is set to zero before the check, so as written result is false, the
            // invalid object is shown and LoadAsset is not started here.
            _nodeNum = 0;

            bool result = _nodeNum > 0;
            _gameObjectValid.SetActive(result);
            _gameObjectInvalid.SetActive(!result);

            if (result) {
                LoadAsset();
            }
        }

        void Update()
        {
	        if(_autoScroll) {
		        _changeCounter += Time.deltaTime;
		        // Advances one node once more than _changeTime seconds have built up; ChangeBunner
		        // wraps from the last node back to 0.
		        if(_changeCounter > _changeTime) {
			        _changeCounter = 0;
                    ChangeBunner(_currentNodeIndex + 1);
		        }
		        // While dragging, the counter is cleared every frame, so the timer cannot fire
		        // until the drag stops, and it then counts again from zero.
		        if(_draging) {
			        _changeCounter = 0;
		        }
            }
        }

        void OnClickNext()
        {
	        _changeCounter = 0;
            ChangeBunner(_currentNodeIndex + 1);
        }

        void OnClickPrev()
        {
	        _changeCounter = 0;
            ChangeBunner(_currentNodeIndex - 1);
        }

        void OnDragStarted()
        {
	        _draging = true;
        }

        void OnStoppedMoving()
        {
	        _draging = false;
        }

        void OnCenter(GameObject gameObject)
        {
	        // Relies on OnAssetLoaded naming nodes Banner plus the index, e.g. Banner3 parses to
	        // 3; any other name makes int.Parse throw.
	        int nodeIndex = int.Parse(gameObject.name.Replace("Banner", string.Empty));

	        // わからんがなんかドラッグしていたら鳴らす
	        if(_draging && (_currentNodeIndex != nodeIndex)) {
                Evlalin.SoundManager.PlaySE("SE_UICOMMON_SLIDE_01");
	        }

            ChangeBunner(nodeIndex);
        }

        private void ChangeBunner(int nodeIndex)
        {
            // A request for the already current index does nothing.
            if(nodeIndex == _currentNodeIndex) {
		        return ;
	        }

	        // Leaving node 0 first restores the panel clip offset and the view position to their
	        // starting values.
	        if(_currentNodeIndex == 0) {
		        _gameObjectScrollView.GetComponent<UIPanel>().clipOffset = new Vector2(0, 0);
		        _gameObjectScrollView.transform.localPosition = new Vector3(0, 16, 0);
	        }

	        // Out-of-range indices wrap: with 5 nodes, 5 becomes 0 and -1 becomes 4.
	        if(nodeIndex >= _nodeNum) {
		        _currentNodeIndex = 0;
	        } else if(nodeIndex < 0) {
		        _currentNodeIndex = _nodeNum-1;
	        } else {
		        _currentNodeIndex = nodeIndex;
	        }
	        _centerOnChild.CenterOn(_transforms[_currentNodeIndex].transform);
        }

        void LoadAsset()
        {
            Evlalin.AssetBundleLoadList assetBundleLoadList = Evlalin.AssetBundleLoadList.MakeAssetBundleLoadListComponent();

            // Two bundle paths are queued: i = 0 adds banner_s and i = 1 adds banner.
            for(int i = 0; i < 2; ++i)
            {
                string assetName = "assets/resources/prefab/banner/";

                if(i % 2 == 0) {
                    assetName += "banner_s";
                } else {
                    assetName += "banner";
                }

                assetBundleLoadList.AddList(assetName, Evlalin.AssetBundleLoadTask.Priority.Priority4);
            }

            assetBundleLoadList.SetListWorkCompleteCallback(OnAssetLoaded);

            assetBundleLoadList.StartLoading();
        }

        void OnAssetLoaded()
        {
            _gameObjectGrid.GetComponent<UIGrid>().pivot = UIWidget.Pivot.TopLeft;
	        _gameObjectGrid.GetComponent<UIGrid>().enabled = true;
	        for(int i = 0; i < _nodeNum; ++i) {
                string fileName = "Prefab/Banner/Banner";
                // Even indices use the _S prefab: with 5 nodes, 0, 2 and 4 load Banner_S, and 1
                // and 3 load Banner.
                if(i % 2 == 0) {
                    fileName += "_S";
                }
		        string path;
                GameObject banner = Game.Utility.Asset.Load<GameObject>(fileName, ".prefab", out path);
		        GameObject node = (GameObject)Instantiate(banner);
		        node.transform.parent = transform;
		        node.transform.localScale = Vector3.one;
		        node.name = "Banner" + i;
		        node.transform.parent = _gameObjectGrid.transform;
		        // The list position equals the node index, which ChangeBunner uses to find the
		        // transform to center on.
		        _transforms.Add(node.transform);
	        }

	        _gameObjectScrollView.GetComponent<UIScrollView>().onDragStarted = OnDragStarted;
	        _gameObjectScrollView.GetComponent<UIScrollView>().onStoppedMoving = OnStoppedMoving;
	        _centerOnChild.onCenter = OnCenter;

	        // With one node or none there is nothing to cycle, so the timer, scrolling and both
	        // arrow buttons are all turned off.
	        _autoScroll = _nodeNum > 1;
	        _gameObjectScrollView.GetComponent<UIScrollView>().enabled = _autoScroll;
            _gameObjectButtonL.SetActive(_autoScroll);
            _gameObjectButtonR.SetActive(_autoScroll);

            ChangeBunner(0);
        }
    }
}
