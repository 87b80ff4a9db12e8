/*
 * Lets a scroll view use a fixed bounds value in place of the one computed from its widgets, and
 * caches the UIWrapContent found among its children.
 */
namespace Game.Utility {
	using UnityEngine;

	public class UIScrollViewCustom : UIScrollView {
		private bool _bOverWriteBounds = false;
		private Bounds _overWriteBoundsValue;

		private UIWrapContent _wrapContentChace;
		private bool _bGetWrapContent = true;

		public override Bounds bounds {
			get {
				// The override is read only here, so a value passed to SetOverWriteBounds takes
				// effect at the next invalidation, not at once.
				if( !mCalculatedBounds ) {
					mCalculatedBounds = true;
					mTrans = transform;
					if( _bOverWriteBounds ) {
						mBounds = _overWriteBoundsValue;
					}
					else {
						mBounds = NGUIMath.CalculateRelativeWidgetBounds( mTrans, mTrans );
					}
				}
				return mBounds;
			}
		}

		/// <summary>
		///  境界の値を上書きする
		/// </summary> 
		public void SetOverWriteBounds( bool flag, Bounds bounds ) {
			_bOverWriteBounds = flag;
			_overWriteBoundsValue = bounds;
		}

		/// <summary>
		///  子から UIWrapContent 取得
		/// </summary>
		/// <param name="bForce">
		///  true - キャッシュに関係なく検索
		/// </param>
		public UIWrapContent GetWrapContentInChildren( bool bForce ) {
			// The first call always searches. Later calls return the cached result, which may be
			// null, unless bForce is true.
			if( _bGetWrapContent || bForce ) {
				_wrapContentChace = GetComponentInChildren<UIWrapContent>();
				_bGetWrapContent = false;
			}

			return _wrapContentChace;
		}
	}
}
