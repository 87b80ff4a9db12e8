// Stand-in for NGUI (Tasharen Entertainment): NGUITools and NGUIMath helpers, and TypewriterEffect.
using System.Collections.Generic;
using UnityEngine;

static public class NGUITools
{
	/// <summary>The component T on the object or the nearest parent that has one.</summary>
	static public T FindInParents<T> (GameObject go) where T : Component
	{
		if (go == null) return null;
		Transform t = go.transform;
		while (t != null)
		{
			T comp = t.GetComponent<T>();
			if (comp != null) return comp;
			t = t.parent;
		}
		return null;
	}

	/// <summary>A copy of the prefab made a child of parent, on its layer.</summary>
	static public GameObject AddChild (GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab) as GameObject;
		if (go != null && parent != null)
		{
			Transform t = go.transform;
			t.SetParent(parent.transform, false);
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	/// <summary>A new child object holding a UISprite of that atlas and sprite.</summary>
	static public UISprite AddSprite (GameObject go, UIAtlas atlas, string spriteName)
	{
		GameObject child = new GameObject("UISprite");
		if (go != null)
		{
			child.transform.SetParent(go.transform, false);
			child.layer = go.layer;
		}
		UISprite sprite = child.AddComponent<UISprite>();
		sprite.atlas = atlas;
		sprite.spriteName = spriteName;
		return sprite;
	}

	static public void SetActive (GameObject go, bool state, bool compatibilityMode)
	{
		if (go != null && go.activeSelf != state) go.SetActive(state);
	}

	/// <summary>Destroys every child of the transform.</summary>
	static public void DestroyChildren (this Transform t)
	{
		for (int i = t.childCount - 1; i >= 0; --i)
		{
			Transform child = t.GetChild(i);
			child.SetParent(null, false);
			Object.Destroy(child.gameObject);
		}
	}
}

static public class NGUIMath
{
	static public Vector2 GetPivotOffset (UIWidget.Pivot pv)
	{
		Vector2 v = Vector2.zero;
		if (pv == UIWidget.Pivot.Top || pv == UIWidget.Pivot.Center || pv == UIWidget.Pivot.Bottom) v.x = 0.5f;
		else if (pv == UIWidget.Pivot.TopRight || pv == UIWidget.Pivot.Right || pv == UIWidget.Pivot.BottomRight) v.x = 1f;
		if (pv == UIWidget.Pivot.Left || pv == UIWidget.Pivot.Center || pv == UIWidget.Pivot.Right) v.y = 0.5f;
		else if (pv == UIWidget.Pivot.TopLeft || pv == UIWidget.Pivot.Top || pv == UIWidget.Pivot.TopRight) v.y = 1f;
		return v;
	}

	/// <summary>Bounds, in relativeTo's space, of the active widgets under content (each its width and height around its centre).</summary>
	static public Bounds CalculateRelativeWidgetBounds (Transform relativeTo, Transform content)
	{
		UIWidget[] widgets = content.GetComponentsInChildren<UIWidget>();
		bool any = false;
		Vector3 vMin = Vector3.zero, vMax = Vector3.zero;
		for (int i = 0; i < widgets.Length; ++i)
		{
			UIWidget w = widgets[i];
			if (!w.enabled) continue;
			Vector3 c = w.localCenter;
			Vector3 half = new Vector3(w.width * 0.5f, w.height * 0.5f, 0f);
			Vector3 a = relativeTo.InverseTransformPoint(w.transform.TransformPoint(c - half));
			Vector3 b = relativeTo.InverseTransformPoint(w.transform.TransformPoint(c + half));
			if (!any)
			{
				vMin = a;
				vMax = a;
				any = true;
			}
			vMin = new Vector3(Mathf.Min(vMin.x, Mathf.Min(a.x, b.x)), Mathf.Min(vMin.y, Mathf.Min(a.y, b.y)), Mathf.Min(vMin.z, Mathf.Min(a.z, b.z)));
			vMax = new Vector3(Mathf.Max(vMax.x, Mathf.Max(a.x, b.x)), Mathf.Max(vMax.y, Mathf.Max(a.y, b.y)), Mathf.Max(vMax.z, Mathf.Max(a.z, b.z)));
		}
		if (!any) return new Bounds(Vector3.zero, Vector3.zero);
		return new Bounds((vMin + vMax) * 0.5f, vMax - vMin);
	}
}

/// <summary>Shows a label's text a character at a time; here the whole text is shown at once.</summary>
public class TypewriterEffect : MonoBehaviour
{
	public int charsPerSecond = 20;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	static public TypewriterEffect current;

	bool mActive = false;

	public void ResetToBeginning () { mActive = true; }

	/// <summary>Ends the effect: the text is all shown and onFinished runs.</summary>
	public void Finish ()
	{
		if (mActive)
		{
			mActive = false;
			current = this;
			EventDelegate.Execute(onFinished);
			current = null;
		}
	}

	protected virtual void Update () { Finish(); }
}
