/*
 * Handles wrapping for vertical lists. Any row outside the span around the panel centre is stepped
 * by itemSize into a free slot inside it and refilled through UpdateItem, then culled against the
 * panel edges. Moves blocked by minIndex/maxIndex switch on restrictWithinPanel, and bounds are
 * invalidated after each pass. Horizontal lists use the base behaviour.
 */
namespace Game.Utility {
	using System.Collections.Generic;
	using UnityEngine;

	public class UIWrapContentCustom : UIWrapContent {
		private const int InvalidIndex = -1;

		public int _contentNumInView;

		// 子数取得
		public int GetChildCount() {
			return mChildren.Count;
		}

		// 子取得
		public Transform GetChild( int idx ) {
			// Only the upper bound is asserted.
			Evlalin.Debug.Assert( idx < mChildren.Count );
			return mChildren[ idx ];
		}

		public override void WrapContent() {
			// 横
			if( mHorizontal ) {
				base.WrapContent();
			}
			else {
				// 縦
				WrapCotentCustomVertical();
			}
		}

		/// <summary>
		///	リストを折り返し表示する（縦画面）
		/// </summary>
		private void WrapCotentCustomVertical() {
			// This is half the span of all rows. With itemSize 100 and 5 children, a row more than
			// 250 from the centre is out of range.
			var extents = itemSize * mChildren.Count * 0.5f;
			var corners = mPanel.worldCorners;
			// The corners are converted to local space so they compare with the children's
			// localPosition.
			for( var i = 0; i < 4; ++i ) {
				var v = corners[ i ];
				v = mTrans.InverseTransformPoint( v );
				corners[ i ] = v;
			}

			var center = Vector3.Lerp( corners[ 0 ], corners[ 2 ], 0.5f );
			var allWithinRange = true;
			// パネルに表示される数の設定がリストサイズより小さかったら、パネル内に収まる処理をする
			if( _contentNumInView < mChildren.Count ) {
				// 範囲内か調べる
				var min = corners[ 0 ].y - itemSize;
				// Rows are kept visible within one item beyond the bottom and top panel edges.
				var max = corners[ 2 ].y + itemSize;
				// Positions already taken. Moved rows are appended so two rows never share a slot.
				var distanceInItem = new List<Transform>();
				for( int i = 0, imax = mChildren.Count; i < imax; ++i ) {
					var t = mChildren[ i ];
					// 範囲内にあるか
					var v = t.localPosition.y - center.y;
					if( v < -extents ) {
						continue;
					}
					if( v > extents ) {
						continue;
					}
					distanceInItem.Add( t );
				}

				for( int i = 0, imax = mChildren.Count; i < imax; ++i ) {
					var t = mChildren[ i ];
					var v = t.localPosition.y - center.y;
					if( v < -extents ) {
						allWithinRange = DistanceUnderItem( i, t, center, extents, distanceInItem ) ? allWithinRange : false;
					}
					else if( v > extents ) {
						allWithinRange = DistanceUpperItem( i, t, center, extents, distanceInItem ) ? allWithinRange : false;
					}
					else if( mFirstTime ) {
                        UpdateItem(t, i);
					}                    

					// 表示か非表示に設定
					if( cullContent ) {
						v = t.localPosition.y - center.y;
						v += mPanel.clipOffset.y - mTrans.localPosition.y;
						// A row under the pointer is never hidden.
						if( !UICamera.IsPressed( t.gameObject ) ) {
							NGUITools.SetActive( t.gameObject, ( v > min ) && ( v < max ), false );
						}
					}
				}
			}
			else if( mFirstTime ) {
				// With no more rows than _contentNumInView, rows are only laid out once and never
				// wrapped.
				ResetChildPositions();
			}

			// 範囲外は補正しない
			mScroll.restrictWithinPanel = ( allWithinRange == false );

			// 境界の再計算
			mScroll.InvalidateBounds();
		}

		private bool IsDistanceInItemed( Vector3 pos, List<Transform> distanceInItem ) {
			for( int i = 0; i < distanceInItem.Count; ++i ) {
				if( pos == distanceInItem[ i ].localPosition ) {
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// The row moves up by itemSize until it is inside the span and on a free position.
		/// realIndex is y divided by itemSize and rounded, so y = -300 with itemSize 100 gives -3.
		/// The move happens only if minIndex equals maxIndex or -3 lies between them; otherwise
		/// false is returned.
		/// </summary>
		private bool DistanceUnderItem( int index, Transform t, Vector3 center, float extents, List<Transform> distanceInItem ) {
			var pos = t.localPosition;
			var allWithinRange = true;
			while( true ) {
				pos.y += itemSize;
				var v = pos.y - center.y;
				if( v < -extents ) {
					continue;
				}
				if( v > extents ) {
					break;
				}
				if( IsDistanceInItemed( pos, distanceInItem ) ) {
					continue;
				}
				var realIndex = Mathf.RoundToInt( pos.y / itemSize );
				if( ( minIndex == maxIndex ) || ( ( minIndex <= realIndex ) && ( realIndex <= maxIndex ) ) ) {
					t.localPosition = pos;
					UpdateItem( t, index );
				}
				else {
					allWithinRange = false;
				}
				distanceInItem.Add( t );
				break;
			}
			return allWithinRange;
		}

		/// <summary>
		/// This is the mirror of DistanceUnderItem, stepping down for rows above the span.
		/// </summary>
		private bool DistanceUpperItem( int index, Transform t, Vector3 center, float extents, List<Transform> distanceInItem ) {
			var pos = t.localPosition;
			var allWithinRange = true;
			while( true ) {
				pos.y -= itemSize;
				var v = pos.y - center.y;
				if( v > extents ) {
					continue;
				}
				if( v < -extents ) {
					break;
				}
				if( IsDistanceInItemed( pos, distanceInItem ) ) {
					continue;
				}
				var realIndex = Mathf.RoundToInt( pos.y / itemSize );
				if( ( minIndex == maxIndex ) || ( ( minIndex <= realIndex ) && ( realIndex <= maxIndex ) ) ) {
					t.localPosition = pos;
					UpdateItem( t, index );
				}
				else {
					allWithinRange = false;
				}
				distanceInItem.Add( t );
				break;
			}
			return allWithinRange;
		}
	}
}
