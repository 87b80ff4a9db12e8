// Stand-in for NGUI (Tasharen Entertainment): tweens. A tween that plays ends at once: its value is set to the end
// it plays towards, it disables itself and runs onFinished.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop, PingPong }

	static public UITweener current;

	public Style style = Style.Once;
	public float delay = 0f;
	public float duration = 1f;
	public int tweenGroup = 0;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	float mAmountPerDelta = 1000f;
	float mFactor = 0f;

	public float amountPerDelta
	{
		get
		{
			if (duration == 0f) return 1000f;
			if (mDuration != duration)
			{
				mDuration = duration;
				mAmountPerDelta = (mAmountPerDelta < 0f) ? -Mathf.Abs(1f / duration) : Mathf.Abs(1f / duration);
			}
			return mAmountPerDelta;
		}
	}
	float mDuration = 0f;

	public float tweenFactor { get { return mFactor; } set { mFactor = Mathf.Clamp(value, 0f, 1f); } }

	protected virtual void Start () { Update(); }

	/// <summary>Plays to the end at once (a looping tween stays where it is), then disables itself and runs onFinished.</summary>
	protected void Update ()
	{
		if (style != Style.Once) return;
		mFactor = amountPerDelta > 0f ? 1f : 0f;
		Sample(mFactor, true);
		enabled = false;
		if (current != this)
		{
			UITweener before = current;
			current = this;
			if (onFinished != null)
			{
				List<EventDelegate> temp = onFinished;
				onFinished = new List<EventDelegate>();
				EventDelegate.Execute(temp);
				for (int i = 0; i < temp.Count; ++i)
				{
					EventDelegate ed = temp[i];
					if (ed != null && !ed.oneShot) EventDelegate.Add(onFinished, ed, ed.oneShot);
				}
			}
			current = before;
		}
	}

	public void Sample (float factor, bool isFinished) { OnUpdate(Mathf.Clamp(factor, 0f, 1f), isFinished); }

	public void PlayForward () { Play(true); }

	public void PlayReverse () { Play(false); }

	public void Play (bool forward)
	{
		mAmountPerDelta = Mathf.Abs(amountPerDelta);
		if (!forward) mAmountPerDelta = -mAmountPerDelta;
		if (!enabled)
		{
			enabled = true;
		}
		Update();
	}

	public void ResetToBeginning ()
	{
		mFactor = (amountPerDelta < 0f) ? 1f : 0f;
		Sample(mFactor, false);
	}

	public void Toggle ()
	{
		if (mFactor > 0f) mAmountPerDelta = -amountPerDelta;
		else mAmountPerDelta = Mathf.Abs(amountPerDelta);
		enabled = true;
	}

	abstract protected void OnUpdate (float factor, bool isFinished);
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	float mAlpha = 1f;

	public float value
	{
		get { return mAlpha; }
		set
		{
			mAlpha = value;
			UIRect rect = GetComponent<UIRect>();
			if (rect != null) rect.alpha = value;
		}
	}

	protected override void OnUpdate (float factor, bool isFinished) { value = Mathf.Lerp(from, to, factor); }
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	public Vector3 value { get { return transform.localPosition; } set { transform.localPosition = value; } }

	protected override void OnUpdate (float factor, bool isFinished) { value = from * (1f - factor) + to * factor; }
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	public Vector3 value { get { return transform.localScale; } set { transform.localScale = value; } }

	protected override void OnUpdate (float factor, bool isFinished) { value = from * (1f - factor) + to * factor; }
}

public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;

	public Quaternion value { get { return transform.localRotation; } set { transform.localRotation = value; } }

	protected override void OnUpdate (float factor, bool isFinished) { value = Quaternion.Euler(from * (1f - factor) + to * factor); }
}

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	Color mColor = Color.white;

	public Color value
	{
		get { return mColor; }
		set
		{
			mColor = value;
			UIWidget widget = GetComponent<UIWidget>();
			if (widget != null) widget.color = value;
		}
	}

	protected override void OnUpdate (float factor, bool isFinished) { value = Color.Lerp(from, to, factor); }
}

public class TweenOrthoSize : UITweener
{
	public float from = 1f;
	public float to = 1f;

	public float value
	{
		get { Camera cam = GetComponent<Camera>(); return cam != null ? cam.orthographicSize : 0f; }
		set { Camera cam = GetComponent<Camera>(); if (cam != null) cam.orthographicSize = value; }
	}

	protected override void OnUpdate (float factor, bool isFinished) { value = from * (1f - factor) + to * factor; }
}

/// <summary>Plays the tweens of a target (and its children if asked), then runs onFinished.</summary>
public class UIPlayTween : MonoBehaviour
{
	static public UIPlayTween current;

	public GameObject tweenTarget;
	public int tweenGroup = 0;
	public bool includeChildren = false;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	public void Play (bool forward)
	{
		GameObject go = (tweenTarget == null) ? gameObject : tweenTarget;
		UITweener[] tweens = includeChildren ? go.GetComponentsInChildren<UITweener>() : go.GetComponents<UITweener>();
		for (int i = 0; i < tweens.Length; ++i)
		{
			UITweener tw = tweens[i];
			if (tw.tweenGroup == tweenGroup) tw.Play(forward);
		}
		if (current == null)
		{
			current = this;
			EventDelegate.Execute(onFinished);
			current = null;
		}
	}
}
