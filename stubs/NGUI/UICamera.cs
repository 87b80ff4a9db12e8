// Stand-in for NGUI (Tasharen Entertainment): UICamera, which reads touches through its input hooks and sends
// NGUI's event messages (OnHover, OnPress, OnSelect, OnClick, OnDragStart, OnDrag, OnDragEnd) to the touched object.
// There is no geometry to raycast: a touch lands on hoveredObject (set by whoever drives the input, see Tap), else on fallThrough.
// As in Unity, touches are handled in UICamera's Update: the Player's (finger 0) as Input reports it, on the object it aimed at.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	/// <summary>A touch as the input hooks report it.</summary>
	public class Touch
	{
		public int fingerId;
		public TouchPhase phase = TouchPhase.Began;
		public Vector2 position;
		public int tapCount = 0;
	}

	/// <summary>What NGUI keeps for one tracked touch; it is a Touch, as callers take GetTouch's result for one.</summary>
	public class MouseOrTouch : Touch
	{
		public Vector2 pos;
		public Vector2 delta;
		public Vector2 totalDelta;
		public GameObject last;
		public GameObject current;
		public GameObject pressed;
		public GameObject dragged;
		public bool touchBegan = true;
		public bool dragStarted = false;
	}

	public delegate int GetTouchCountCallback ();
	public delegate Touch GetTouchCallback (int index);

	static public GetTouchCountCallback GetInputTouchCount;
	static public GetTouchCallback GetInputTouch;

	static public List<UICamera> list = new List<UICamera>();
	static public List<MouseOrTouch> activeTouches = new List<MouseOrTouch>();
	static public MouseOrTouch currentTouch = null;
	static public int currentTouchID = -100;
	static public GameObject fallThrough;
	const float dragThreshold = 4f;

	static GameObject mHover;
	static GameObject mSelected;
	static GameObject mAimed;
	static bool mAiming;

	public bool useMouse = true;
	public bool useTouch = true;
	public bool useKeyboard = true;
	public bool useController = true;

	Camera mCam;

	/// <summary>The object under the touch or mouse.</summary>
	static public GameObject hoveredObject
	{
		get { return mHover; }
		set
		{
			if (mHover == value) return;
			if (mHover != null) Notify(mHover, "OnHover", false);
			mHover = value;
			if (mHover != null) Notify(mHover, "OnHover", true);
		}
	}

	/// <summary>The object that has the focus (a press gives it): it gets OnSelect(false) when it loses it and OnSelect(true) when it gains it.</summary>
	static public GameObject selectedObject
	{
		get { return mSelected; }
		set
		{
			if (mSelected == value) return;
			GameObject old = mSelected;
			mSelected = value;
			if (old != null) Notify(old, "OnSelect", false);
			if (mSelected != null) Notify(mSelected, "OnSelect", true);
		}
	}

	/// <summary>The first enabled UICamera: the one that handles input.</summary>
	static UICamera first
	{
		get
		{
			for (int i = 0; i < list.Count; ++i)
				if (list[i] != null && list[i].enabled && list[i].gameObject.activeInHierarchy) return list[i];
			return null;
		}
	}

	public Camera cachedCamera
	{
		get
		{
			if (mCam == null) mCam = GetComponent<Camera>();
			return mCam;
		}
	}

	/// <summary>The tracked touch of that id, made if missing and asked to.</summary>
	static public MouseOrTouch GetTouch (int id, bool createIfMissing)
	{
		for (int i = 0; i < activeTouches.Count; ++i)
			if (activeTouches[i].fingerId == id) return activeTouches[i];
		if (!createIfMissing) return null;
		MouseOrTouch touch = new MouseOrTouch();
		touch.fingerId = id;
		activeTouches.Add(touch);
		return touch;
	}

	static void RemoveTouch (int id)
	{
		for (int i = 0; i < activeTouches.Count; ++i)
		{
			if (activeTouches[i].fingerId == id)
			{
				activeTouches.RemoveAt(i);
				return;
			}
		}
	}

	/// <summary>Whether some touch holds the object pressed.</summary>
	static public bool IsPressed (GameObject go)
	{
		for (int i = 0; i < activeTouches.Count; ++i)
			if (activeTouches[i].pressed == go) return true;
		return false;
	}

	/// <summary>Sends an NGUI event message to the object, if it is active.</summary>
	static public void Notify (GameObject go, string funcName, object obj)
	{
		if (go != null && go.activeInHierarchy)
			go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
	}

	static int DefaultTouchCount () { return Input.touchCount; }

	static Touch DefaultGetTouch (int index)
	{
		UnityEngine.Touch t = Input.GetTouch(index);
		Touch touch = new Touch();
		touch.fingerId = t.fingerId;
		touch.phase = t.phase;
		touch.position = t.position;
		touch.tapCount = t.tapCount;
		return touch;
	}

	void Awake ()
	{
		if (GetInputTouchCount == null) GetInputTouchCount = DefaultTouchCount;
		if (GetInputTouch == null) GetInputTouch = DefaultGetTouch;
	}

	void OnEnable () { list.Add(this); }
	void OnDisable () { list.Remove(this); }

	void Update ()
	{
		if (first != this || !useTouch) return;
		int count = GetInputTouchCount();
		for (int i = 0; i < count; ++i)
		{
			Touch touch = GetInputTouch(i);
			// Touch 0 is the Player's: with no raycast to find what it lands on, it lands on what Tap/Press/Drag aimed at.
			if (touch.fingerId == 0 && !mAiming) continue;
			currentTouchID = touch.fingerId;
			currentTouch = GetTouch(currentTouchID, true);
			bool pressed = (touch.phase == TouchPhase.Began) || currentTouch.touchBegan;
			bool unpressed = (touch.phase == TouchPhase.Canceled) || (touch.phase == TouchPhase.Ended);
			currentTouch.touchBegan = false;
			currentTouch.phase = touch.phase;
			currentTouch.tapCount = touch.tapCount;
			currentTouch.position = touch.position;
			currentTouch.delta = pressed ? Vector2.zero : touch.position - currentTouch.pos;
			currentTouch.pos = touch.position;
			if (touch.fingerId == 0) currentTouch.current = mAimed;
			else if (pressed) currentTouch.current = mHover != null ? mHover : fallThrough;
			currentTouch.last = currentTouch.current;
			ProcessTouch(pressed, unpressed);
			if (unpressed) RemoveTouch(currentTouchID);
			if (unpressed && touch.fingerId == 0) mAiming = false;
			currentTouch = null;
		}
	}

	/// <summary>Runs the messages of one touch step: a press, a move (drag) or a release (click when not dragged).</summary>
	static public void ProcessTouch (bool pressed, bool released)
	{
		MouseOrTouch t = currentTouch;
		if (pressed)
		{
			if (t.pressed != null) Notify(t.pressed, "OnPress", false);
			t.pressed = t.current;
			t.dragged = t.current;
			t.totalDelta = Vector2.zero;
			t.dragStarted = false;
			Notify(t.pressed, "OnPress", true);
			selectedObject = t.pressed;
		}
		else if (t.pressed != null && (t.delta.x != 0f || t.delta.y != 0f))
		{
			t.totalDelta += t.delta;
			if (!t.dragStarted && t.totalDelta.x * t.totalDelta.x + t.totalDelta.y * t.totalDelta.y > dragThreshold * dragThreshold)
			{
				t.dragStarted = true;
				Notify(t.dragged, "OnDragStart", null);
			}
			if (t.dragStarted) Notify(t.dragged, "OnDrag", t.delta);
		}
		if (released)
		{
			GameObject pressedObject = t.pressed;
			if (pressedObject != null)
			{
				Notify(pressedObject, "OnPress", false);
				if (t.dragStarted) Notify(t.dragged, "OnDragEnd", null);
				else if (pressedObject == t.current) Notify(pressedObject, "OnClick", null);
			}
			t.pressed = null;
			t.dragged = null;
			t.dragStarted = false;
		}
	}

	/// <summary>
	/// Stand-in entries for whoever drives the input (the player program): what the touch that Input reports (finger 0)
	/// lands on, handled as Unity does in the next Update of the UICamera: Press aims it at the object (OnPress(true)
	/// once Input reports it down); Drag aims it at another object, which becomes the hovered one (OnDragStart, OnDrag
	/// to what the touch drags, which a press-and-hold drag item hands to its clone, once Input reports the move);
	/// Release leaves it where it is (OnPress(false), then OnDragEnd after a drag or OnClick on the object pressed, once
	/// Input reports it up). With no UICamera to take touches, each runs at once.
	/// </summary>
	static public void Press (GameObject go)
	{
		hoveredObject = go;
		Aim(go);
		if (first == null) StepTouch(true, false, Vector2.zero);
	}

	static public void Drag (GameObject over)
	{
		hoveredObject = over;
		Aim(over);
		if (first == null) StepTouch(false, false, new Vector2(0f, 2f * dragThreshold));
	}

	static public void Release ()
	{
		if (first != null) return;
		StepTouch(false, true, Vector2.zero);
		RemoveTouch(0);
	}

	static void Aim (GameObject go)
	{
		mAimed = go != null ? go : fallThrough;
		mAiming = true;
	}

	static void StepTouch (bool pressed, bool released, Vector2 delta)
	{
		currentTouchID = 0;
		currentTouch = GetTouch(0, true);
		currentTouch.touchBegan = false;
		currentTouch.delta = delta;
		currentTouch.current = mHover != null ? mHover : fallThrough;
		ProcessTouch(pressed, released);
		currentTouch = null;
		currentTouchID = -100;
	}

	/// <summary>
	/// Stand-in entry for whoever drives the input (the player program, a test): the touch that Input reports next
	/// lands on the object, so it gets OnPress(true) in the Update where Input reports it down, then OnPress(false)
	/// and OnClick where Input reports it up, as far as a UICamera takes touches. Returns whether one takes it.
	/// </summary>
	static public bool Tap (GameObject go)
	{
		UICamera cam = first;
		if (cam == null || !cam.useTouch) return false;
		Aim(go);
		return true;
	}
}
