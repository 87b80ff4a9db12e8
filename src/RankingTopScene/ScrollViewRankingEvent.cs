/*
 * Overrides the scroll view's content bounds so that the scrollable height covers a fixed span of
 * `enableContentsNum` rows starting `enableContentsIndex` rows down, not the few recycled rows
 * that really exist. The first read of `bounds` lays out the wrap content and moves the top and
 * bottom marker objects to the ends of that span. It then measures with the rows hidden, and
 * restores the rows and the wrap content's scroll window. The result is computed once and cached:
 * later reads return `mBounds` unchanged until `ReCalculateBounds` clears `_isCalculate` and NGUI
 * clears `mCalculatedBounds`.
 */
using UnityEngine;

namespace RankingTopScene {
	public class ScrollViewRankingEvent : UIScrollView {

		[SerializeField]
		private GameObject _objectTop;
		[SerializeField]
		private GameObject _objectBottom;
		[SerializeField]
		private UIWrapContent _wrapContent;
		[SerializeField]
		private UITable _tableContent;
	
		private bool _isCalculate;
		private Vector3? _objectTopBasePosition;

		public bool isObjectTop = true;
		public bool isObjectBottom = true;

		public int enableContentsIndex = 10;
		public int enableContentsNum = 20;

		public override Bounds bounds {
			get {
				if (mCalculatedBounds == false) {
					//コンテンツの高さを取得
					if(_isCalculate == false){
						_objectTop.SetActive(true);
						_objectBottom.SetActive(true);
						_wrapContent.maxIndex = 0;
						// With `maxIndex` 0 and `enableContentsNum` 20, `minIndex` becomes -19,
						// giving a temporary 20-row window for sorting and repositioning.
						_wrapContent.minIndex = -_wrapContent.maxIndex - enableContentsNum+1;
						_wrapContent.SortAlphabetically();
						_tableContent.Reposition();

						// The top object's first position is kept as the fixed origin, so repeated
						// recalculations do not keep shifting it further down.
						if (_objectTopBasePosition == null) {
							_objectTopBasePosition = _objectTop.gameObject.transform.localPosition;
						}
						Vector3 vObjectTop = _objectTopBasePosition.Value;
						// Example: `itemSize` 100 and `enableContentsIndex` 10 put the top marker
						// 1000 units below its base.
						vObjectTop.y -= _wrapContent.itemSize*enableContentsIndex;
						if (isObjectTop == false){
							vObjectTop.y -= _objectTop.GetComponent<UIWidget>().height;
						}

						Vector3 vObjectBottom = _objectTopBasePosition.Value;
						// With the same numbers and 20 rows, the bottom marker sits 100*(20+10-1)
						// = 2900 units below the base, less the top marker's height.
						vObjectBottom.y -= _wrapContent.itemSize*(enableContentsNum+enableContentsIndex-1);
						vObjectBottom.y -= _objectTop.GetComponent<UIWidget>().height;
						if (isObjectBottom == true){
							vObjectBottom.y -= _objectBottom.GetComponent<UIWidget>().height;
						}

						_objectTop.transform.localPosition = vObjectTop;
						_objectBottom.transform.localPosition = vObjectBottom;

						//全て非アクティブにしてBounds計算
						foreach(Transform trans in _wrapContent.transform){
							trans.gameObject.SetActive(false);
						}
						_wrapContent.gameObject.SetActive(false);
						mTrans = transform;

						mBounds = NGUIMath.CalculateRelativeWidgetBounds(mTrans, mTrans);
						_wrapContent.gameObject.SetActive(true);
						foreach(Transform trans in _wrapContent.transform){
							trans.gameObject.SetActive(true);
						}

						_objectTop.SetActive(isObjectTop);
						_objectBottom.SetActive(isObjectBottom);

						//シーン初期部分に戻す
						_wrapContent.maxIndex = -enableContentsIndex;
						_wrapContent.minIndex = _wrapContent.maxIndex - enableContentsNum+1;
						_wrapContent.WrapContent();
						_wrapContent.SortBasedOnScrollMovement();

						_isCalculate = true;
					}
					mCalculatedBounds = true;
				}
				return mBounds;
			}
		}

		/// <summary>
		/// Only clears the local flag; the bounds are measured again only once NGUI also marks them
		/// dirty.
		/// </summary>
		public void ReCalculateBounds(){
			_isCalculate = false;
		}
	}
}
