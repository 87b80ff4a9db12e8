// Stand-in for NGUI (Tasharen Entertainment): drag and drop of items between containers, driven by UICamera's messages.
using UnityEngine;

/// <summary>
/// Follows UICamera's messages for one item: OnPress keeps the touch, and a drag start (or, with
/// PressAndHold, the delay run out in Update) begins the drag, either of the item or of a clone
/// that takes the touch over. OnDrag then moves it by the delta, and OnDragEnd drops it on the
/// hovered object, under the container found above it.
/// </summary>
public class UIDragDropItem : MonoBehaviour
{
	public enum Restriction { None, Horizontal, Vertical, PressAndHold }

	public Restriction restriction = Restriction.None;
	public bool cloneOnDrag = false;
	public float pressAndHoldDelay = 1f;
	public bool interactable = true;

	[System.NonSerialized] protected Transform mTrans;
	[System.NonSerialized] protected Transform mParent;
	[System.NonSerialized] protected float mDragStartTime = 0f;
	[System.NonSerialized] protected bool mPressed = false;
	[System.NonSerialized] protected bool mDragging = false;
	[System.NonSerialized] protected UICamera.MouseOrTouch mTouch;

	protected virtual void Awake () { mTrans = transform; }

	protected virtual void Start () { }

	/// <summary>Holds the touch while pressed; with PressAndHold, Update starts the drag after the delay.</summary>
	protected virtual void OnPress (bool isPressed)
	{
		if (!interactable || UICamera.currentTouchID == -2 || UICamera.currentTouchID == -3) return;
		if (isPressed)
		{
			if (!mPressed)
			{
				mTouch = UICamera.currentTouch;
				mDragStartTime = Time.realtimeSinceStartup + pressAndHoldDelay;
				mPressed = true;
			}
		}
		else if (mPressed && mTouch == UICamera.currentTouch)
		{
			mPressed = false;
			mTouch = null;
		}
	}

	protected virtual void Update ()
	{
		if (restriction == Restriction.PressAndHold)
		{
			if (mPressed && !mDragging && mDragStartTime < Time.realtimeSinceStartup) StartDragging();
		}
	}

	protected virtual void OnDragStart ()
	{
		if (!interactable) return;
		if (!enabled || mTouch != UICamera.currentTouch) return;
		if (restriction != Restriction.None)
		{
			if (restriction == Restriction.PressAndHold) return;
			Vector2 delta = mTouch.totalDelta;
			if (restriction == Restriction.Horizontal && Mathf.Abs(delta.x) < Mathf.Abs(delta.y)) return;
			if (restriction == Restriction.Vertical && Mathf.Abs(delta.x) > Mathf.Abs(delta.y)) return;
		}
		StartDragging();
	}

	/// <summary>Starts the drag: a clone (cloneOnDrag) takes the touch over and is dragged, else the item itself.</summary>
	protected virtual void StartDragging ()
	{
		if (!interactable || mDragging) return;
		if (cloneOnDrag)
		{
			mPressed = false;
			GameObject clone = NGUITools.AddChild(transform.parent != null ? transform.parent.gameObject : null, gameObject);
			clone.transform.localPosition = transform.localPosition;
			clone.transform.localRotation = transform.localRotation;
			clone.transform.localScale = transform.localScale;
			if (mTouch != null && mTouch.pressed == gameObject)
			{
				mTouch.current = clone;
				mTouch.pressed = clone;
				mTouch.dragged = clone;
				mTouch.last = clone;
			}
			UIDragDropItem item = clone.GetComponent<UIDragDropItem>();
			item.mTouch = mTouch;
			item.mPressed = true;
			item.mDragging = true;
			item.Start();
			item.OnClone(gameObject);
			item.OnDragDropStart();
			if (UICamera.currentTouch == null) UICamera.currentTouch = mTouch;
			mTouch = null;
			UICamera.Notify(gameObject, "OnPress", false);
			UICamera.Notify(gameObject, "OnHover", false);
		}
		else
		{
			mDragging = true;
			OnDragDropStart();
		}
	}

	protected virtual void OnClone (GameObject original) { }

	protected virtual void OnDrag (Vector2 delta)
	{
		if (!interactable) return;
		if (!mDragging || !enabled || mTouch != UICamera.currentTouch) return;
		OnDragDropMove(delta);
	}

	protected virtual void OnDragEnd ()
	{
		if (!interactable) return;
		if (!enabled || mTouch != UICamera.currentTouch) return;
		StopDragging(UICamera.hoveredObject);
	}

	public void StopDragging (GameObject go)
	{
		if (mDragging)
		{
			mDragging = false;
			OnDragDropRelease(go);
		}
	}

	protected virtual void OnDragDropStart ()
	{
		mParent = mTrans.parent;
		if (UIDragDropRoot.root != null) mTrans.SetParent(UIDragDropRoot.root, true);
	}

	protected virtual void OnDragDropMove (Vector2 delta)
	{
		mTrans.localPosition += new Vector3(delta.x, delta.y, 0f);
	}

	/// <summary>Drops on the surface: the clone goes away; the item itself moves into the container under the surface.</summary>
	protected virtual void OnDragDropRelease (GameObject surface)
	{
		if (!cloneOnDrag)
		{
			UIDragDropContainer container = surface != null ? NGUITools.FindInParents<UIDragDropContainer>(surface) : null;
			if (container != null)
			{
				mTrans.SetParent(container.reparentTarget != null ? container.reparentTarget : container.transform, true);
				Vector3 pos = mTrans.localPosition;
				pos.z = 0f;
				mTrans.localPosition = pos;
			}
			else mTrans.SetParent(mParent, true);
		}
		else
		{
			Destroy(gameObject);
		}
		OnDragDropEnd();
	}

	protected virtual void OnDragDropEnd () { }
}

public class UIDragDropContainer : MonoBehaviour
{
	public Transform reparentTarget;
}

public class UIDragDropRoot : MonoBehaviour
{
	static public Transform root;

	void OnEnable () { root = transform; }

	void OnDisable () { if (root == transform) root = null; }
}
