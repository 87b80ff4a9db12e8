// Stand-in for NGUI (Tasharen Entertainment): buttons, toggles, inputs, popup lists, progress bars and sliders.
// They keep their values and run their EventDelegate lists as NGUI does; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class UIWidgetContainer : MonoBehaviour
{
}

public class UIButtonColor : UIWidgetContainer
{
	public enum State { Normal, Hover, Pressed, Disabled }

	public Color hover = new Color(225f / 255f, 200f / 255f, 150f / 255f, 1f);
	public Color pressed = new Color(183f / 255f, 163f / 255f, 123f / 255f, 1f);

	[System.NonSerialized] protected State mState = State.Normal;
	[System.NonSerialized] protected Color mDefaultColor = Color.white;

	public State state { get { return mState; } set { SetState(value, false); } }
	public Color defaultColor { get { return mDefaultColor; } set { mDefaultColor = value; } }

	public virtual bool isEnabled { get { return enabled; } set { enabled = value; } }

	public virtual void SetState (State state, bool instant) { mState = state; }
}

public class UIButton : UIButtonColor
{
	static public UIButton current;

	public List<EventDelegate> onClick = new List<EventDelegate>();

	[SerializeField] string mNormalSprite;
	public string hoverSprite;

	public string normalSprite { get { return mNormalSprite; } set { mNormalSprite = value; } }

	/// <summary>Whether the button takes clicks: enabled, and its collider (if it has one) enabled.</summary>
	public override bool isEnabled
	{
		get
		{
			if (!enabled) return false;
			Collider col = GetComponent<Collider>();
			return col == null || col.enabled;
		}
		set
		{
			if (isEnabled != value)
			{
				Collider col = GetComponent<Collider>();
				if (col != null)
				{
					col.enabled = value;
					SetState(value ? State.Normal : State.Disabled, false);
				}
				else enabled = value;
			}
		}
	}

	/// <summary>The OnClick message (sent by UICamera on a click): runs onClick.</summary>
	protected virtual void OnClick ()
	{
		if (current == null && isEnabled)
		{
			current = this;
			EventDelegate.Execute(onClick);
			current = null;
		}
	}
}

public class UIToggle : UIWidgetContainer
{
	static public List<UIToggle> list = new List<UIToggle>();
	static public UIToggle current;

	public int group = 0;
	public bool startsActive = false;
	public bool optionCanBeNone = false;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[System.NonSerialized] bool mIsActive = true;
	[System.NonSerialized] bool mStarted = false;

	static public UIToggle GetActiveToggle (int group)
	{
		for (int i = 0; i < list.Count; ++i)
		{
			UIToggle toggle = list[i];
			if (toggle != null && toggle.group == group && toggle.mIsActive) return toggle;
		}
		return null;
	}

	public bool value
	{
		get { return mStarted ? mIsActive : startsActive; }
		set
		{
			if (!mStarted) startsActive = value;
			else if (group == 0 || value || optionCanBeNone) Set(value);
		}
	}

	void OnEnable () { list.Add(this); }
	void OnDisable () { list.Remove(this); }

	void Start ()
	{
		if (mStarted) return;
		mIsActive = !startsActive;
		mStarted = true;
		Set(startsActive);
	}

	/// <summary>The OnClick message: flips the value.</summary>
	void OnClick ()
	{
		if (enabled) value = !value;
	}

	/// <summary>Sets the state; turning on switches off the others of the group; onChange runs with current set.</summary>
	public void Set (bool state, bool notify = true)
	{
		if (!mStarted)
		{
			mIsActive = state;
			startsActive = state;
		}
		else if (mIsActive != state)
		{
			if (group != 0 && state)
			{
				for (int i = 0, imax = list.Count; i < imax; )
				{
					UIToggle cb = list[i];
					if (cb != this && cb.group == group) cb.Set(false);
					if (list.Count != imax)
					{
						imax = list.Count;
						i = 0;
					}
					else ++i;
				}
			}
			mIsActive = state;
			if (notify && current == null)
			{
				UIToggle tog = current;
				current = this;
				EventDelegate.Execute(onChange);
				current = tog;
			}
		}
	}
}

public class UIToggledObjects : MonoBehaviour
{
	public List<GameObject> activate = new List<GameObject>();
	public List<GameObject> deactivate = new List<GameObject>();

	void Awake ()
	{
		UIToggle toggle = GetComponent<UIToggle>();
		if (toggle != null) EventDelegate.Add(toggle.onChange, Toggle);
	}

	public void Toggle ()
	{
		bool val = UIToggle.current.value;
		if (enabled)
		{
			for (int i = 0; i < activate.Count; ++i) if (activate[i] != null) activate[i].SetActive(val);
			for (int i = 0; i < deactivate.Count; ++i) if (deactivate[i] != null) deactivate[i].SetActive(!val);
		}
	}
}

public class UIInput : MonoBehaviour
{
	static public UIInput current;
	static public UIInput selection;

	public UILabel label;
	public List<EventDelegate> onSubmit = new List<EventDelegate>();

	[SerializeField] protected string mValue;
	[System.NonSerialized] protected string mDefaultText = "";

	public string defaultText { get { return mDefaultText; } set { mDefaultText = value; } }

	public string value
	{
		get { return mValue ?? ""; }
		set
		{
			if (value == null) value = "";
			if (mValue != value)
			{
				mValue = value;
				if (label != null) label.text = string.IsNullOrEmpty(value) ? mDefaultText : value;
			}
		}
	}

	/// <summary>Whether the input has the focus (UICamera's selected object).</summary>
	public bool isSelected
	{
		get { return selection == this; }
		set
		{
			if (!value) { if (isSelected) UICamera.selectedObject = null; }
			else UICamera.selectedObject = gameObject;
		}
	}

	/// <summary>The OnSelect message: the input gains or loses the focus.</summary>
	protected virtual void OnSelect (bool isSelected)
	{
		if (isSelected) selection = this;
		else if (selection == this) selection = null;
	}

	public void RemoveFocus () { isSelected = false; }

	/// <summary>Submits the input: runs onSubmit with current set.</summary>
	public void Submit ()
	{
		if (current == null)
		{
			current = this;
			EventDelegate.Execute(onSubmit);
			current = null;
		}
	}
}

public class UIPopupList : UIWidgetContainer
{
	static public UIPopupList current;

	public List<string> items = new List<string>();
	public List<object> itemData = new List<object>();
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] protected string mSelectedItem;

	public string value { get { return mSelectedItem; } set { Set(value); } }

	/// <summary>Selects an item; a change runs onChange with current set.</summary>
	public void Set (string value, bool notify = true)
	{
		if (mSelectedItem != value)
		{
			mSelectedItem = value;
			if (mSelectedItem == null) return;
			if (notify) TriggerCallbacks();
		}
	}

	protected void TriggerCallbacks ()
	{
		if (current != this)
		{
			UIPopupList old = current;
			current = this;
			EventDelegate.Execute(onChange);
			current = old;
		}
	}

	public void Clear ()
	{
		items.Clear();
		itemData.Clear();
	}

	/// <summary>
	/// Stand-in entry for whoever drives the input (the player program): the player picks that entry of the opened
	/// list, as a tap on its row does (value, then onChange). False: the list holds no such entry.
	/// </summary>
	public bool Pick (string item)
	{
		if (!items.Contains(item)) return false;
		value = item;
		return true;
	}

	public void AddItem (string text, object data)
	{
		items.Add(text);
		itemData.Add(data);
	}
}

public class UIProgressBar : UIWidgetContainer
{
	static public UIProgressBar current;

	public int numberOfSteps = 0;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] protected UIWidget mFG;
	[SerializeField] protected UIWidget mBG;
	[SerializeField] protected float mValue = 1f;

	public UIWidget foregroundWidget { get { return mFG; } set { mFG = value; } }
	public UIWidget backgroundWidget { get { return mBG; } set { mBG = value; } }

	public float value
	{
		get
		{
			if (numberOfSteps > 1) return Mathf.Round(mValue * (numberOfSteps - 1)) / (numberOfSteps - 1);
			return mValue;
		}
		set { Set(value); }
	}

	/// <summary>As NGUI does at start: onChange runs once with the value the bar starts with.</summary>
	protected virtual void Start ()
	{
		if (current == null && EventDelegate.IsValid(onChange))
		{
			current = this;
			EventDelegate.Execute(onChange);
			current = null;
		}
	}

	/// <summary>Sets the value (0..1); a change runs onChange with current set.</summary>
	protected void Set (float input, bool notify = true)
	{
		float val = Mathf.Clamp(input, 0f, 1f);
		if (mValue != val)
		{
			mValue = val;
			if (notify && current == null && EventDelegate.IsValid(onChange))
			{
				current = this;
				EventDelegate.Execute(onChange);
				current = null;
			}
		}
	}
}

public class UISlider : UIProgressBar
{
}

public class UIScrollBar : UISlider
{
}
