// Stands in for NGUI in the headless build: widgets (UIWidget, UILabel, UISprite, UIAtlas) and UIPanel.
using UnityEngine;

/// <summary>Something drawn on screen: tint, depth and size. Nothing is drawn here.</summary>
public class UIWidget : MonoBehaviour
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
