// Stand-in for NGUI (UIRect, UIWidget, UIBasicSprite, UISprite, UILabel, UITexture, UIAtlas, UISpriteData, UIPanel):
// the UI is not drawn, so widgets and panels keep their values (depth, color and alpha, size, pivot, sprite and atlas,
// text, texture and uv rectangle) and work out only what callers read back from them (a sprite's atlas size, a
// panel's size).
using System;
using System.Collections.Generic;
using UnityEngine;

// Anything with an alpha: widgets and panels.
public abstract class UIRect : MonoBehaviour
{
    public abstract float alpha { get; set; }
}

public class UIWidget : UIRect
{
    public enum Pivot { Top, Center, Bottom }

    // Auto-properties: a copy (Instantiate) keeps their values, as Unity keeps NGUI's serialized fields.
    public Color color { get; set; } = Color.white;

    public override float alpha
    {
        get { return color.a; }
        set { Color c = color; c.a = value; color = c; }
    }

    public Pivot pivot { get; set; } = Pivot.Center;

    public int depth { get; set; }

    public int width { get; set; } = 100;

    public int height { get; set; } = 100;

    public virtual Texture mainTexture
    {
        get { return null; }
        set { throw new NotImplementedException(GetType().Name + " takes no texture of its own"); }
    }

    public void SetDimensions(int w, int h)
    {
        width = w;
        height = h;
    }

    // Puts the widget on whole pixels of its parent.
    public virtual void MakePixelPerfect()
    {
        Vector3 p = transform.localPosition;
        transform.localPosition = new Vector3((float)Math.Round(p.x), (float)Math.Round(p.y), p.z);
    }

    // The rectangle the widget covers in its own space (x, y: its lower left corner), from its size and pivot.
    internal Rect localRect
    {
        get
        {
            float below = pivot == Pivot.Top ? 1f : (pivot == Pivot.Bottom ? 0f : 0.5f);
            return new Rect(-0.5f * width, -below * height, width, height);
        }
    }
}

public abstract class UIBasicSprite : UIWidget
{
    public enum Flip { Nothing, Horizontally }

    public Flip flip { get; set; } = Flip.Nothing;
}

public class UISprite : UIBasicSprite
{
    public UIAtlas atlas { get; set; }

    public string spriteName { get; set; }

    // The atlas's entry for the sprite's name, or null.
    public UISpriteData GetAtlasSprite()
    {
        return atlas != null ? atlas.GetSprite(spriteName) : null;
    }

    // Sizes the sprite to its picture's size in the atlas.
    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        UISpriteData sd = GetAtlasSprite();
        if (sd != null)
        {
            width = sd.width;
            height = sd.height;
        }
    }
}

public class UILabel : UIWidget
{
    public string text { get; set; } = "";
}

public class UITexture : UIBasicSprite
{
    public override Texture mainTexture { get; set; }

    // The part of the texture shown, in uv units.
    public Rect uvRect { get; set; } = new Rect(0f, 0f, 1f, 1f);
}

// One picture of an atlas: its name and its size in pixels.
public class UISpriteData
{
    public string name = "Sprite";
    public int width;
    public int height;
}

public class UIAtlas : MonoBehaviour
{
    public List<UISpriteData> spriteList = new List<UISpriteData>();

    // The atlas's picture of that name, or null.
    public UISpriteData GetSprite(string name)
    {
        if (string.IsNullOrEmpty(name))
        {
            return null;
        }
        for (int i = 0; i < spriteList.Count; ++i)
        {
            if (spriteList[i] != null && spriteList[i].name == name)
            {
                return spriteList[i];
            }
        }
        return null;
    }
}

public class UIPanel : UIRect
{
    float mAlpha { get; set; } = 1f;    // an auto-property, kept by a copy

    // The stand-in's own: the size of the clipping rectangle a clipped panel (a scroll view's) has in its prefab,
    // centred on the panel. Zero: not clipped, the panel sees the whole screen.
    public Vector2 clipSize = Vector2.zero;

    // How far the clipping rectangle's centre has moved in the panel's space while a scroll view moved the panel.
    internal Vector2 clipOffset = Vector2.zero;

    public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp(value, 0f, 1f); } }

    public float width { get { return clipSize.x > 0f ? clipSize.x : Screen.width * PixelSizeAdjustment(); } }

    public float height { get { return clipSize.y > 0f ? clipSize.y : Screen.height * PixelSizeAdjustment(); } }

    float PixelSizeAdjustment()
    {
        UIRoot root = NGUITools.FindInParents<UIRoot>(gameObject);
        return root != null ? root.pixelSizeAdjustment : 1f;
    }

    // Moves the panel to pos in its parent's space, its clipping rectangle staying where it was on screen.
    internal void MoveTo(Vector3 pos)
    {
        Vector3 delta = pos - transform.localPosition;
        transform.localPosition = pos;
        clipOffset = clipOffset - new Vector2(delta.x, delta.y);
    }
}
