/*
 * Extends NGUI's recycling list so that a window of logical rows `minIndex..maxIndex` can be
 * placed away from zero. Children are laid out relative to `maxIndex` and only wrapped to
 * positions whose computed row lies inside the window. Repositioning and item refresh share
 * `mChildren`, `itemSize` and the index window. `bMakeItemSkip` lets callers move children without
 * refreshing their content.
 */
using System.Collections.Generic;	// List<>
using UnityEngine;

namespace RankingTopScene
{
	public class WrapContentCustom : UIWrapContent {

		public bool bMakeItemSkip = false;

		#region 並び替え終わり
		/// <summary>
		/// Places child i at row i - `maxIndex`. With `maxIndex` -10, child 0 is at row 10, which
		/// on a vertical list is y = -10*`itemSize`.
		/// </summary>
		protected override void ResetChildPositions ()
		{
			int center = maxIndex;
			
			for (int i = 0, imax = mChildren.Count; i < imax; ++i)
			{
				Transform t = mChildren[i];
				int index = i - center;
				t.localPosition = mHorizontal ? new Vector3(index * itemSize, 0f, 0f) : new Vector3(0f, -index * itemSize, 0f);
				UpdateItem(t, i);
			}
			mFirstTime = false;
		}
		#endregion
		
		#region スクロールイベント上限処理
		public override void WrapContent ()
		{
			// A child that moves more than half the pool's length from the view centre is jumped
			// by the whole pool length (`ext`) to the other side.
			float halfRange = itemSize * mChildren.Count * 0.5f;
			Vector3[] corners = mPanel.worldCorners;

			for (int i = 0; i < 4; ++i)
			{
				Vector3 v = corners[i];
				v = mTrans.InverseTransformPoint(v);
				corners[i] = v;
			}
			
			// Corners 0 and 2 are opposite corners of the panel, so their midpoint is the visible
			// centre in local space.
			Vector3 center = Vector3.Lerp(corners[0], corners[2], 0.5f);
			bool allWithinRange = true;
			float ext = halfRange * 2f;
			
			if (mHorizontal)
			{
				float min = corners[0].x - itemSize;
				float max = corners[2].x + itemSize;
				
				for (int i = 0, imax = mChildren.Count; i < imax; ++i)
				{
					Transform t = mChildren[i];
					float distance = t.localPosition.x - center.x;
					
					if (distance < -halfRange)
					{
						Vector3 pos = t.localPosition;
						pos.x += ext;
						distance = pos.x - center.x;
						
						int realIndex = Mathf.RoundToInt(pos.x / itemSize);
						// Equal `minIndex` and `maxIndex` means no limit. Otherwise a wrap that
						// would leave the window is refused and the child stays put.
						if (minIndex == maxIndex || (minIndex <= realIndex && realIndex <= maxIndex))
						{
							t.localPosition = pos;
							UpdateItem(t, i);
						}
						else 
						{
							allWithinRange = false;
						}
					}
					else if (distance > halfRange)
					{
						Vector3 pos = t.localPosition;
						pos.x -= ext;
						distance = pos.x - center.x;
						
						int realIndex = Mathf.RoundToInt(pos.x / itemSize);
						if (minIndex == maxIndex || (minIndex <= realIndex && realIndex <= maxIndex))
						{
							t.localPosition = pos;
							UpdateItem(t, i);
						}
						else 
						{
							allWithinRange = false;
						}
					}
					else if (mFirstTime) UpdateItem(t, i);
					
					// A child that is being pressed is never toggled, so a touch in progress is
					// not lost by hiding its object.
					if (cullContent){ 
						distance += mPanel.clipOffset.x - mTrans.localPosition.x; 
						if (!UICamera.IsPressed(t.gameObject)){
							NGUITools.SetActive(t.gameObject, (distance > min && distance < max), false); 
						}
					}
				}
			}
			else
			{
				float min = corners[0].y - itemSize;
				float max = corners[2].y + itemSize;
				
				for (int i = 0, imax = mChildren.Count; i < imax; ++i)
				{
					Transform t = mChildren[i];
					float distance = t.localPosition.y - center.y;
					
					if (distance < -halfRange)
					{
						Vector3 pos = t.localPosition;
						pos.y += ext;
						distance = pos.y - center.y;
						
						int realIndex = Mathf.RoundToInt(pos.y / itemSize);
						if (minIndex == maxIndex || (minIndex <= realIndex && realIndex <= maxIndex))
						{
							t.localPosition = pos;
							UpdateItem(t, i);
						}
						else 
						{
							allWithinRange = false;
						}
					}
					else if (distance > halfRange)
					{
						Vector3 pos = t.localPosition;
						pos.y -= ext;
						distance = pos.y - center.y;

						// The row is taken from the position before any pack adjustment below.
						int realIndex = Mathf.RoundToInt(pos.y / itemSize);
						if (minIndex == maxIndex || (minIndex <= realIndex && realIndex <= maxIndex))
						{
							// 例外用
							if(max <= pos.y){
								float packSize = itemSize * mChildren.Count;
								int packNum = 1 + (int)((pos.y - max) / packSize);
								pos.y -= packSize * packNum;
							}

							t.localPosition = pos;
							UpdateItem(t, i);
						}
						else 
						{
							allWithinRange = false;
						}
					}
					else if (mFirstTime) UpdateItem(t, i);
					
					if (cullContent){ 
						distance += mPanel.clipOffset.y - mTrans.localPosition.y; 
						if (!UICamera.IsPressed(t.gameObject)){
							NGUITools.SetActive(t.gameObject, (distance > min && distance < max), false); 
						}
					}
				}
			}
			// When a wrap was refused, the scroll view is restricted to the panel so the list
			// stops at the window's end.
			mScroll.restrictWithinPanel = !allWithinRange;
		}
		#endregion

		#region 並び替え関数
		/// <summary>
		/// While `bMakeItemSkip` is set, children move without refreshing their content.
		/// </summary>
		protected override void UpdateItem (Transform item, int index)
		{
			if( bMakeItemSkip == false ){
				base.UpdateItem (item, index);
			}
		}
		#endregion

		#region ソート関数
		/// <summary>
		/// Orders transforms with the higher local y first.
		/// </summary>
		private int SortFunc(Transform a, Transform b)
		{
			if (a.localPosition.y > b.localPosition.y) return -1;
			if (a.localPosition.y < b.localPosition.y) return 1;
			return 0;
		}
		#endregion


		// 外部用
		public void OutChildPosition ()
		{
			// Mirror of `ResetChildPositions`, shifted one row: child i goes to y = (i -
			// `maxIndex` + 1)*`itemSize`. With `maxIndex` 0, child 0 sits one item above the
			// origin.
			int center = maxIndex;
			
			for (int i = 0, imax = mChildren.Count; i < imax; ++i)
			{
				Transform t = mChildren[i];
				int index = i - center;
				t.localPosition = mHorizontal ? new Vector3(-(index+1) * itemSize, 0f, 0f) : new Vector3(0f, (index+1) * itemSize, 0f);
				UpdateItem(t, i);
			}
			mFirstTime = false;
		}

	}
}
