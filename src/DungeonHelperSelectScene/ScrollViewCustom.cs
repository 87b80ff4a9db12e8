/*
 * Overrides UIScrollView's bounds so the scroll area spans the whole wrapped list instead of just
 * the few item objects that exist. The bounds are measured once, by moving _item to the far end of
 * the list, measuring and moving it back; later calls return that stored value.
 */
namespace DungeonHelperSelectScene
{
	public class ScrollViewCustom : UIScrollView
	{
		public UIWrapContent _wrapContent;
		public UnityEngine.GameObject _item;
		private bool			_calculate = false;

		// スクロールバーのサイズはWarpContentの実数値が使えるが、ColliderのサイズはUIScrollViewのGetWidgetsBoundsで取ってきていて実数値を使えない。
		// よって、このBoundsを上書きして実数値を返すようにする。
		public override UnityEngine.Bounds bounds
		{
			get {
				if( !mCalculatedBounds ){
					mCalculatedBounds = true;

					if( _calculate == false &&
						_wrapContent != null &&
						_item != null )
					{
						// まず、大きめのサイズを丸ごと取って来る
						UnityEngine.Vector3 localPos = _item.transform.localPosition;
						int contentNum = ( _wrapContent.maxIndex - _wrapContent.minIndex ); 

						// The item is placed at the last wrapped row: itemSize 100 with minIndex
						// -9 and maxIndex 0 puts it at y = -900.
						_item.transform.localPosition = new UnityEngine.Vector3( localPos.x, -1 * _wrapContent.itemSize * contentNum, localPos.z );

						mTrans = transform;
						mBounds = NGUIMath.CalculateRelativeWidgetBounds(mTrans, mTrans);

						// BoundsがItemに依存しないようにデフォルト値に戻す
						_item.transform.localPosition = localPos;

						_calculate = true;
					}
				}

				return mBounds;
			}
		}
	}
}
