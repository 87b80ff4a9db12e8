// Stand-in for NGUI (Tasharen Entertainment): scroll views, grids, tables, wrap content and centring.
// Layout is plain arithmetic on local positions (no widget sizes are measured); the callbacks run as NGUI runs them.
using System.Collections.Generic;
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public enum Movement { Horizontal, Vertical, Unrestricted, Custom }
	public enum ShowCondition { Always, OnlyIfNeeded, WhenDragging }

	public delegate void OnDragNotification ();

	public Movement movement = Movement.Horizontal;
	public bool restrictWithinPanel = true;
	public bool disableDragIfFits = false;
	public ShowCondition showScrollBars = ShowCondition.OnlyIfNeeded;
	public UIProgressBar horizontalScrollBar;
	public UIProgressBar verticalScrollBar;
	public Vector3 currentMomentum = Vector3.zero;

	public OnDragNotification onDragStarted;
	public OnDragNotification onStoppedMoving;

	protected Transform mTrans;
	protected UIPanel mPanel;
	protected bool mPressed = false;
	protected bool mDragStarted = false;
	protected Bounds mBounds;
	protected bool mCalculatedBounds = false;
	protected bool mIgnoreCallbacks = false;
	bool mLetGo = false;

	public UIPanel panel { get { if (mPanel == null) mPanel = GetComponent<UIPanel>(); return mPanel; } }

	public bool isDragging { get { return mPressed && mDragStarted; } }

	/// <summary>Bounds of the content, relative to the scroll view.</summary>
	public virtual Bounds bounds
	{
		get
		{
			if (!mCalculatedBounds)
			{
				mCalculatedBounds = true;
				mTrans = transform;
				mBounds = NGUIMath.CalculateRelativeWidgetBounds(mTrans, mTrans);
			}
			return mBounds;
		}
	}

	protected virtual void Awake ()
	{
		mTrans = transform;
		mPanel = GetComponent<UIPanel>();
	}

	protected virtual void Start ()
	{
		if (horizontalScrollBar != null) EventDelegate.Add(horizontalScrollBar.onChange, OnScrollBar);
		if (verticalScrollBar != null) EventDelegate.Add(verticalScrollBar.onChange, OnScrollBar);
	}

	public void InvalidateBounds () { mCalculatedBounds = false; }

	public void DisableSpring () { }

	public void UpdatePosition () { }

	/// <summary>Measures the content again (the bounds), as the scroll bars follow it.</summary>
	public void UpdateScrollbars ()
	{
		mCalculatedBounds = false;
		Bounds b = bounds;
	}

	/// <summary>Sets the scroll amount (0..1 each way) and, if asked, the scroll bars' values with it; content with no size does not scroll.</summary>
	public virtual void SetDragAmount (float x, float y, bool updateScrollbars)
	{
		Bounds b = bounds;
		if (b.min.x == b.max.x || b.min.y == b.max.y) return;
		if (updateScrollbars)
		{
			mIgnoreCallbacks = true;
			if (horizontalScrollBar != null) horizontalScrollBar.value = x;
			if (verticalScrollBar != null) verticalScrollBar.value = y;
			mIgnoreCallbacks = false;
		}
	}

	/// <summary>Returns the content to its start.</summary>
	public void ResetPosition ()
	{
		mCalculatedBounds = false;
		SetDragAmount(0f, 0f, false);
		SetDragAmount(0f, 0f, true);
	}

	public void OnScrollBar ()
	{
		if (!mIgnoreCallbacks)
		{
			mIgnoreCallbacks = true;
			float x = (horizontalScrollBar != null) ? horizontalScrollBar.value : 0f;
			float y = (verticalScrollBar != null) ? verticalScrollBar.value : 0f;
			SetDragAmount(x, y, false);
			mIgnoreCallbacks = false;
		}
	}

	/// <summary>Moves the content by the offset, and the panel's clipping the other way.</summary>
	public virtual void MoveRelative (Vector3 relative)
	{
		mTrans.localPosition += relative;
		if (panel != null)
		{
			Vector2 co = mPanel.clipOffset;
			co.x -= relative.x;
			co.y -= relative.y;
			mPanel.clipOffset = co;
		}
	}

	/// <summary>A press on the content starts or ends a drag; the end of a drag stops the view.</summary>
	public void Press (bool pressed)
	{
		if (!enabled || !gameObject.activeInHierarchy) return;
		if (pressed)
		{
			mPressed = true;
			mDragStarted = false;
			currentMomentum = Vector3.zero;
		}
		else if (mPressed)
		{
			mPressed = false;
			if (mDragStarted)
			{
				mDragStarted = false;
				mLetGo = true;
				if (onStoppedMoving != null) onStoppedMoving();
			}
		}
	}

	/// <summary>
	/// After a drag NGUI's momentum moves the view on in LateUpdate, each step a clip move (onClipMove: a wrap content
	/// wraps and culls its rows again, the one let go among them); here the view stops where the drag left it, with
	/// that one last clip move.
	/// </summary>
	protected virtual void LateUpdate ()
	{
		if (!mLetGo) return;
		mLetGo = false;
		if (panel != null && mPanel.onClipMove != null) mPanel.onClipMove(mPanel);
	}

	/// <summary>Drags the content by the current touch's delta along the view's movement.</summary>
	public void Drag ()
	{
		if (!enabled || !gameObject.activeInHierarchy || !mPressed || UICamera.currentTouch == null) return;
		if (!mDragStarted)
		{
			mDragStarted = true;
			if (onDragStarted != null) onDragStarted();
		}
		Vector2 delta = UICamera.currentTouch.delta;
		Vector3 offset = Vector3.zero;
		if (movement != Movement.Vertical) offset.x = delta.x;
		if (movement != Movement.Horizontal) offset.y = delta.y;
		MoveRelative(offset);
	}
}

public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;

	protected UIScrollView mScroll;
	protected bool mPressed = false;

	protected virtual void OnEnable ()
	{
		mScroll = scrollView != null ? scrollView : NGUITools.FindInParents<UIScrollView>(gameObject);
	}

	protected virtual void OnDisable ()
	{
		if (mPressed && mScroll != null && mScroll.GetComponentInChildren<UIWrapContent>() == null)
		{
			mScroll.Press(false);
			mScroll = null;
		}
	}

	protected virtual void OnPress (bool pressed)
	{
		if (scrollView != null && scrollView != mScroll) mScroll = scrollView;
		mPressed = pressed;
		if (enabled && gameObject.activeInHierarchy && mScroll != null) mScroll.Press(pressed);
	}

	protected virtual void OnDrag (Vector2 delta)
	{
		if (mScroll != null && enabled && gameObject.activeInHierarchy) mScroll.Drag();
	}
}

public class UIGrid : UIWidgetContainer
{
	public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;

	/// <summary>The children to lay out, in hierarchy order.</summary>
	public List<Transform> GetChildList ()
	{
		Transform myTrans = transform;
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < myTrans.childCount; ++i) list.Add(myTrans.GetChild(i));
		return list;
	}

	static public int SortByName (Transform a, Transform b) { return string.CompareOrdinal(a.name, b.name); }
	static public int SortHorizontal (Transform a, Transform b) { return a.localPosition.x.CompareTo(b.localPosition.x); }
	static public int SortVertical (Transform a, Transform b) { return b.localPosition.y.CompareTo(a.localPosition.y); }

	/// <summary>The grid lays out when it starts and whenever it is enabled again, then disables itself.</summary>
	protected virtual void Start ()
	{
		Reposition();
		enabled = false;
	}

	protected virtual void Update ()
	{
		Reposition();
		enabled = false;
	}

	/// <summary>Places the children in cells along a line, maxPerLine a line (0: one line).</summary>
	public virtual void Reposition ()
	{
		List<Transform> list = GetChildList();
		int x = 0, y = 0;
		for (int i = 0; i < list.Count; ++i)
		{
			Transform t = list[i];
			t.localPosition = new Vector3(cellWidth * x, -cellHeight * y, t.localPosition.z);
			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				++y;
			}
		}
	}
}

public class UITable : UIWidgetContainer
{
	public Vector2 padding = Vector2.zero;
	public System.Comparison<Transform> onCustomSort;

	bool mReposition = false;

	/// <summary>Asks for a layout at the end of the frame.</summary>
	public bool repositionNow
	{
		set
		{
			if (value)
			{
				mReposition = true;
				enabled = true;
			}
		}
	}

	/// <summary>The active children, sorted by onCustomSort when set.</summary>
	public List<Transform> GetChildList ()
	{
		Transform myTrans = transform;
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < myTrans.childCount; ++i)
		{
			Transform t = myTrans.GetChild(i);
			if (t.gameObject.activeSelf) list.Add(t);
		}
		if (onCustomSort != null) list.Sort(onCustomSort);
		return list;
	}

	protected virtual void Start ()
	{
		Reposition();
		enabled = false;
	}

	protected virtual void LateUpdate ()
	{
		if (mReposition) Reposition();
		enabled = false;
	}

	/// <summary>Puts the children one under the other, in list order (a row's height is not measured here: padding.y apart).</summary>
	public virtual void Reposition ()
	{
		mReposition = false;
		List<Transform> list = GetChildList();
		for (int i = 0; i < list.Count; ++i)
		{
			Transform t = list[i];
			t.localPosition = new Vector3(0f, -i * padding.y, t.localPosition.z);
		}
	}
}

public class UIWrapContent : MonoBehaviour
{
	public delegate void OnInitializeItem (GameObject go, int wrapIndex, int realIndex);

	public int itemSize = 100;
	public bool cullContent = true;
	public int minIndex = 0;
	public int maxIndex = 0;
	public OnInitializeItem onInitializeItem;

	protected Transform mTrans;
	protected UIPanel mPanel;
	protected UIScrollView mScroll;
	protected bool mHorizontal = false;
	protected bool mFirstTime = true;
	protected List<Transform> mChildren = new List<Transform>();

	protected virtual void Start ()
	{
		SortBasedOnScrollMovement();
		WrapContent();
		if (mPanel != null) mPanel.onClipMove = OnMove;
		mFirstTime = false;
	}

	/// <summary>The panel scrolled: rows that left the view wrap around.</summary>
	protected virtual void OnMove (UIPanel panel) { WrapContent(); }

	protected bool CacheScrollView ()
	{
		mTrans = transform;
		mPanel = NGUITools.FindInParents<UIPanel>(gameObject);
		mScroll = mPanel != null ? mPanel.GetComponent<UIScrollView>() : null;
		if (mScroll == null) return false;
		mHorizontal = mScroll.movement == UIScrollView.Movement.Horizontal;
		return true;
	}

	/// <summary>Takes the children in the order of their position along the scroll and lays them out again.</summary>
	public void SortBasedOnScrollMovement ()
	{
		if (!CacheScrollView()) return;
		CollectChildren();
		if (mHorizontal) mChildren.Sort(UIGrid.SortHorizontal);
		else mChildren.Sort(UIGrid.SortVertical);
		ResetChildPositions();
	}

	/// <summary>Takes the children in the order of their names and lays them out again.</summary>
	public void SortAlphabetically ()
	{
		if (!CacheScrollView()) return;
		CollectChildren();
		mChildren.Sort(UIGrid.SortByName);
		ResetChildPositions();
	}

	void CollectChildren ()
	{
		mChildren.Clear();
		for (int i = 0; i < mTrans.childCount; ++i)
		{
			mChildren.Add(mTrans.GetChild(i));
		}
	}

	protected virtual void ResetChildPositions ()
	{
		for (int i = 0, imax = mChildren.Count; i < imax; ++i)
		{
			Transform t = mChildren[i];
			t.localPosition = mHorizontal ? new Vector3(i * itemSize, 0f, 0f) : new Vector3(0f, -i * itemSize, 0f);
			UpdateItem(t, i);
		}
	}

	/// <summary>Moves the children that left the panel's view to its other end, each a whole list length further (not
	/// past minIndex..maxIndex); with cullContent, the children within an item of the view are active, the others not.
	/// A child that stays (the list's end) is culled where it stays: nothing is clipped here, so one left active out of
	/// the view would be shown and touched as Unity's clipping does not let it be.</summary>
	public virtual void WrapContent ()
	{
		if (mPanel == null || mTrans == null) return;
		float extents = itemSize * mChildren.Count * 0.5f;
		Vector3[] corners = mPanel.worldCorners;
		for (int i = 0; i < 4; ++i) corners[i] = mTrans.InverseTransformPoint(corners[i]);
		Vector3 center = Vector3.Lerp(corners[0], corners[2], 0.5f);
		bool allWithinRange = true;
		float ext2 = extents * 2f;
		float min = mHorizontal ? corners[0].x - itemSize : corners[0].y - itemSize;
		float max = mHorizontal ? corners[2].x + itemSize : corners[2].y + itemSize;
		for (int i = 0, imax = mChildren.Count; i < imax; ++i)
		{
			Transform t = mChildren[i];
			Vector3 pos = t.localPosition;
			float distance = mHorizontal ? pos.x - center.x : pos.y - center.y;
			if (distance < -extents || distance > extents)
			{
				float shift = distance < 0f ? ext2 : -ext2;
				if (mHorizontal) pos.x += shift; else pos.y += shift;
				int realIndex = Mathf.RoundToInt((mHorizontal ? pos.x : pos.y) / itemSize);
				if (minIndex == maxIndex || (minIndex <= realIndex && realIndex <= maxIndex))
				{
					t.localPosition = pos;
					distance += shift;
					UpdateItem(t, i);
				}
				else allWithinRange = false;
			}
			else if (mFirstTime) UpdateItem(t, i);
			if (cullContent)
			{
				distance += mHorizontal ? mPanel.clipOffset.x - mTrans.localPosition.x : mPanel.clipOffset.y - mTrans.localPosition.y;
				if (!UICamera.IsPressed(t.gameObject)) NGUITools.SetActive(t.gameObject, (distance > min && distance < max), false);
			}
		}
		if (mScroll != null) mScroll.restrictWithinPanel = !allWithinRange;
	}

	/// <summary>Hands the row to onInitializeItem with its real index (from its position).</summary>
	protected virtual void UpdateItem (Transform item, int index)
	{
		if (onInitializeItem != null)
		{
			int realIndex = (mScroll != null && mScroll.movement == UIScrollView.Movement.Vertical) ?
				Mathf.RoundToInt(item.localPosition.y / itemSize) :
				Mathf.RoundToInt(item.localPosition.x / itemSize);
			onInitializeItem(item.gameObject, index, realIndex);
		}
	}
}

public class SpringPanel : MonoBehaviour
{
	public delegate void OnFinished ();
}

public class UICenterOnChild : MonoBehaviour
{
	public delegate void OnCenterCallback (GameObject centeredObject);

	public float springStrength = 8f;
	public OnCenterCallback onCenter;
	public SpringPanel.OnFinished onFinished;

	GameObject mCenteredObject;

	/// <summary>Centres on the child (nothing moves here): onCenter runs, then onFinished (the spring ends at once).</summary>
	public void CenterOn (Transform target)
	{
		if (target == null) return;
		mCenteredObject = target.gameObject;
		if (onCenter != null) onCenter(mCenteredObject);
		if (onFinished != null) onFinished();
	}
}
