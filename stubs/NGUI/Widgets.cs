// Stands in for NGUI in the headless build: widgets (UIRect, UIWidget, UILabel, UISprite, UIAtlas) and UIPanel.
using UnityEngine;

/// <summary>Something laid out on screen: its anchors tie its edges to a target's. Nothing is laid out here.</summary>
public class UIRect : MonoBehaviour
{
    /// <summary>An edge tied to a point of the target: relative 0 is its left or bottom, 1 its right or top, plus absolute units.</summary>
    [System.Serializable]
    public class AnchorPoint
    {
        public Transform target;
        public float relative;
        public int absolute;

        public AnchorPoint() { }
        public AnchorPoint(float relative) { this.relative = relative; }
    }

    public AnchorPoint leftAnchor = new AnchorPoint(0f);
    public AnchorPoint rightAnchor = new AnchorPoint(1f);
    public AnchorPoint bottomAnchor = new AnchorPoint(0f);
    public AnchorPoint topAnchor = new AnchorPoint(1f);

    /// <summary>Ties each edge to the same edge of go, moved by the given units.</summary>
    public void SetAnchor(GameObject go, int left, int bottom, int right, int top)
    {
        Transform t = go != null ? go.transform : null;
        leftAnchor = new AnchorPoint(0f) { target = t, absolute = left };
        bottomAnchor = new AnchorPoint(0f) { target = t, absolute = bottom };
        rightAnchor = new AnchorPoint(1f) { target = t, absolute = right };
        topAnchor = new AnchorPoint(1f) { target = t, absolute = top };
    }
}

/// <summary>Something drawn on screen: tint, depth and size. Nothing is drawn here.</summary>
public class UIWidget : UIRect
{
    public Color color = Color.white;
    public int depth;
    public int width = 100;
    public int height = 100;

    public float alpha
    {
        get { return color.a; }
        set { Color c = color; c.a = value; color = c; }
    }

    /// <summary>Would fit the size to the art; there is no art, so the size stays.</summary>
    public virtual void MakePixelPerfect() { }
}

public class UILabel : UIWidget
{
    public string text = "";

    protected internal override string ScreenText() { return text; }
}

public class UISprite : UIWidget
{
    public UIAtlas atlas;
    public string spriteName = "";
    public float fillAmount = 1f;

    protected internal override string ScreenText() { return spriteName; }
}

/// <summary>A sprite sheet; it carries no data here.</summary>
public class UIAtlas : MonoBehaviour { }

/// <summary>A group of widgets. Without clipping a panel covers the screen.</summary>
public class UIPanel : MonoBehaviour
{
    public int depth;
    public float alpha = 1f;
    public Vector2 clipOffset;

    public float width { get { return NGUITools.screenSize.x; } }
}
