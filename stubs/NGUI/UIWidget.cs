// Stand-in for NGUI (Tasharen Entertainment): rectangles, widgets, labels, sprites, atlases, panels and the root.
// They keep the values they are given; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the NGUI widget, label, sprite, atlas, panel and root values it is given, and works out
/// sizes, centres and clip corners from them through NGUIMath's pivot offsets. A panel's clipOffset
/// setter raises onClipMove when the offset changes.
/// </summary>
public abstract class UIRect : MonoBehaviour
{
	[System.Serializable]
	public class AnchorPoint
	{
		public int absolute = 0;
	}

	public AnchorPoint topAnchor = new AnchorPoint();

	public abstract float alpha { get; set; }

	public UIRect parent
	{
		get
		{
			Transform t = transform.parent;
			return t != null ? t.GetComponentInParent<UIRect>() : null;
		}
	}

	/// <summary>
	/// These two are empty here, unlike NGUI, where they recompute anchored edges, so the anchors
	/// set on these rects move nothing.
	/// </summary>
	public void ResetAnchors () { }
	public void UpdateAnchors () { }
	public virtual void ParentHasChanged () { }
	public virtual void Invalidate (bool includeChildren) { }
}

public class UIWidget : UIRect
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected Pivot mPivot = Pivot.Center;
	[SerializeField] protected int mWidth = 100;
	[SerializeField] protected int mHeight = 100;
	[SerializeField] protected int mDepth = 0;

	public Color color { get { return mColor; } set { mColor = value; } }
	public override float alpha { get { return mColor.a; } set { mColor.a = value; } }
	public int depth { get { return mDepth; } set { mDepth = value; } }
	public int width { get { return mWidth; } set { mWidth = value; } }
	public int height { get { return mHeight; } set { mHeight = value; } }

	public Vector2 localSize { get { return new Vector2(mWidth, mHeight); } }

	public Vector3 localCenter
	{
		get
		{
			Vector2 po = NGUIMath.GetPivotOffset(mPivot);
			return new Vector3((0.5f - po.x) * mWidth, (0.5f - po.y) * mHeight, 0f);
		}
	}

	public virtual Material material { get; set; }

	public void SetDimensions (int w, int h) { mWidth = w; mHeight = h; }

	public void SetRect (float x, float y, float width, float height)
	{
		mWidth = Mathf.RoundToInt(width);
		mHeight = Mathf.RoundToInt(height);
		Vector2 po = NGUIMath.GetPivotOffset(mPivot);
		transform.localPosition = new Vector3(x + po.x * width, y + po.y * height, transform.localPosition.z);
	}

	/// <summary>
	/// Empty here, unlike NGUI, where it snaps the widget's size and position to whole pixels.
	/// </summary>
	public virtual void MakePixelPerfect () { }
}

public class UILabel : UIWidget
{
	[SerializeField] string mText = "";
	[SerializeField] int mFontSize = 16;

	public Color effectColor = Color.black;
	public Color gradientTop = Color.white;
	public Color gradientBottom = new Color(0.7f, 0.7f, 0.7f);
	public bool applyGradient = false;

	public string text { get { return mText; } set { mText = value; } }

	/// <summary>The text as drawn; there is no font layout here, so it is the text as set.</summary>
	public string processedText { get { return mText; } }

	public int fontSize { get { return mFontSize; } set { mFontSize = value; } }
}

public abstract class UIBasicSprite : UIWidget
{
}

public class UISprite : UIBasicSprite
{
	[SerializeField] UIAtlas mAtlas;
	[SerializeField] string mSpriteName;

	public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }
	public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }
}

[System.Serializable]
public class UISpriteData
{
	public string name = "Sprite";
}

public class UIAtlas : MonoBehaviour
{
	[SerializeField] List<UISpriteData> mSprites = new List<UISpriteData>();

	public List<UISpriteData> spriteList { get { return mSprites; } set { mSprites = value; } }
}

public class UIPanel : UIRect
{
	public delegate void OnClippingMoved (UIPanel panel);

	public OnClippingMoved onClipMove;

	[SerializeField] float mAlpha = 1f;
	[SerializeField] int mDepth = 0;
	[SerializeField] Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);
	[SerializeField] Vector2 mClipOffset = Vector2.zero;

	public override float alpha { get { return mAlpha; } set { mAlpha = value; } }
	public int depth { get { return mDepth; } set { mDepth = value; } }
	/// <summary>The scroll of the clipped area; a change runs onClipMove.</summary>
	public Vector2 clipOffset
	{
		get { return mClipOffset; }
		set
		{
			if (mClipOffset.x != value.x || mClipOffset.y != value.y)
			{
				mClipOffset = value;
				if (onClipMove != null) onClipMove(this);
			}
		}
	}
	public float height { get { return mClipRange.w; } }

	public Vector4 finalClipRegion
	{
		get { return new Vector4(mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y, mClipRange.z, mClipRange.w); }
	}

	/// <summary>Corners of the clipped area in world space: bottom-left, top-left, top-right, bottom-right.</summary>
	public Vector3[] worldCorners
	{
		get
		{
			Vector4 cr = finalClipRegion;
			float x0 = cr.x - 0.5f * cr.z, y0 = cr.y - 0.5f * cr.w, x1 = x0 + cr.z, y1 = y0 + cr.w;
			Transform t = transform;
			return new Vector3[] {
				t.TransformPoint(new Vector3(x0, y0, 0f)),
				t.TransformPoint(new Vector3(x0, y1, 0f)),
				t.TransformPoint(new Vector3(x1, y1, 0f)),
				t.TransformPoint(new Vector3(x1, y0, 0f)) };
		}
	}

	public Vector2 GetViewSize () { return new Vector2(mClipRange.z, mClipRange.w); }

	public void SetRect (float x, float y, float width, float height) { mClipRange = new Vector4(x, y, width, height); }

	/// <summary>
	/// Does nothing here; in NGUI it marks the panel's draw calls for a rebuild.
	/// </summary>
	public void SetDirty () { }
}

public class UIRoot : MonoBehaviour
{
	public int manualWidth = 1280;
	public int manualHeight = 720;
}

/// <summary>NGUI add-on: a widget that has a Unity Renderer drawn in its panel's order.</summary>
public class UIUnityRenderer : UIWidget
{
	public bool allowControlRenderQueue = false;

	/// <summary>The material of the Renderer it draws.</summary>
	public override Material material
	{
		get
		{
			Renderer r = GetComponent<Renderer>();
			return r != null ? r.material : base.material;
		}
		set
		{
			Renderer r = GetComponent<Renderer>();
			if (r != null) r.material = value;
			else base.material = value;
		}
	}
}
