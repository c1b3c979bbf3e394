/*
 * Static helpers for NGUI interfaces that build buttons and sprites and walk a GameObject's
 * subtree recursively to fade, tint, re-depth or re-atlas every widget in it. The fade helpers
 * start HOTween tweens on each widget's color and return at once, so the visual change happens
 * over the following frames. The fade-out helper can deactivate the root it was called on when one
 * tween finishes. Apart from the tweens, no state is shared between calls.
 */
using UnityEngine;
using Holoville.HOTween;

public class WJNGUITools
{
	/// <summary>
	/// Looks the root up by the object name "UI Root" and returns null when no active object has
	/// that name.
	/// </summary>
	public static UIRoot GetActiveUIRoot ()
	{
		GameObject go = GameObject.Find ("UI Root");
		if (go) {
			return go.GetComponent<UIRoot> ();
		}
		return null;
	}
	
	public static GameObject GetActiveUIRootGameObject ()
	{
		return GameObject.Find ("UI Root");
	}
	
	/// <summary>
	/// The object stays inactive while its components are added and sized, and is switched on only
	/// at the end. The click handler is registered only when a target is given, and the method is
	/// then bound by name.
	/// </summary>
	public static GameObject AddButton(GameObject parent, UIAtlas atlas,
	   	string spriteName, int depth = 0, MonoBehaviour onClickTarget = null, string onClickMethod = null)
	{
		GameObject go = NGUITools.AddChild (parent);
		go.SetActive (false);
		go.name = spriteName;
		UIButton button = go.AddComponent<UIButton> ();
		UISprite sprite = AddSprite (go, atlas, spriteName, depth);
		UISpriteData data = sprite.GetAtlasSprite ();
		button.tweenTarget = sprite.gameObject;
		BoxCollider collider = go.AddComponent<BoxCollider> ();
		// The collider is sized from the sprite's pixel size in the atlas, so it matches the
		// pixel-perfect sprite added just above.
		collider.size = new Vector3 (data.width, data.height, 0);
		go.SetActive (true);	
		if (onClickTarget != null) {
			button.onClick.Add(new EventDelegate(onClickTarget, onClickMethod));	
		}
		return go;
	}
	
	public static UISprite AddSprite(GameObject go, UIAtlas atlas, string spriteName, int depth = 0)
	{
		UISprite sprite = NGUITools.AddSprite(go, atlas, spriteName);
		sprite.depth = depth;
		sprite.name = spriteName;
		// Sizes the widget to the sprite's native pixel dimensions, so callers get the image at
		// its atlas size.
		sprite.MakePixelPerfect ();			
		return sprite;
	}
	
	/// <summary>
	/// Width and height are copied from the source widget, so a resized source keeps its on-screen
	/// size, while depth comes from the argument.
	/// </summary>
	public static UISprite CloneSprite(UISprite fromSprite, GameObject toParent, int depth = 0)
	{
		UISprite sprite = NGUITools.AddSprite(toParent, fromSprite.atlas, fromSprite.spriteName);
		sprite.depth = depth;
		sprite.name = fromSprite.name + "(Clone)";
		sprite.width = fromSprite.width;
		sprite.height = fromSprite.height;
		return sprite;
	}
	
	public static void FadeOutChildren (GameObject go, float time, bool stopAllAction = true, bool inactive = true)
	{
		FadeOutChildren (go, time, stopAllAction, inactive, go);
	}
	
	/// <summary>
	/// Only the first widget reached depth-first gets the completion handler that deactivates the
	/// root. The flag is cleared once a widget has taken it, and each call returns whether it is
	/// still untaken, so only one tween ever carries it. Inactive objects and their children are
	/// skipped entirely.
	/// </summary>
	private static bool FadeOutChildren (GameObject go, float time, bool stopAllAction, bool inactive, GameObject inActiveGo)
	{
		if (!go.activeSelf) {
			return inactive;
		}
		UIWidget widget = go.GetComponent<UIWidget>();
		if (widget != null)
		{
			if (stopAllAction) {
				HOTween.Kill(widget);
			}
			TweenParms parms = new TweenParms();
			// The target keeps the widget's RGB and only drops alpha to zero.
			Color targetColor = widget.color;
			targetColor.a = 0.0f;
			parms.Prop("color", targetColor);	
			if (inactive)
			{	
				parms.OnComplete(delegate(TweenEvent te) {
					inActiveGo.SetActive(false);
				});
				inactive = false;
			}
			HOTween.To(widget, time, parms);
		}
		Transform t = go.transform;
		for (int i = 0; i < t.childCount; i++) {
			inactive = FadeOutChildren (t.GetChild (i).gameObject, time, stopAllAction, inactive, inActiveGo);
		}
		return inactive;
	}
	
	/// <summary>
	/// Only the root is activated; children are visited with the flag off, so inactive children
	/// stay inactive and are skipped by the check below.
	/// </summary>
	public static void FadeInChildren (GameObject go, float time, bool stopAllAction = true, bool active = true)
	{
		if(active)
		{
			go.SetActive(true);			
		}
		
		if (!go.activeSelf) {
			return;
		}
		UIWidget widget = go.GetComponent<UIWidget>();
		if (widget != null)
		{
			if (stopAllAction) {
				HOTween.Kill(widget);
			}
			// Alpha is forced to 0 and tweened to 1, so widgets end fully opaque whatever alpha
			// they had before.
			Color orgColor = widget.color;
			orgColor.a = 0.0f;
			widget.color = orgColor;
			orgColor.a = 1.0f;
			HOTween.To(widget, time, "color", orgColor);				
		}
		Transform t = go.transform;
		for (int i = 0; i < t.childCount; i++) {
			FadeInChildren (t.GetChild (i).gameObject, time, stopAllAction, false);				
		}
	}

	/// <summary>
	/// Existing tweens on each widget are always killed, and the full color, including alpha, is
	/// tweened to the given value.
	/// </summary>
	public static void TintToChildren (GameObject go, Color color, float time)
	{
		UIWidget widget = go.GetComponent<UIWidget>();
		if (widget != null)
		{
			HOTween.Kill(widget);
			TweenParms parms = new TweenParms();
			parms.Prop("color", color);
			HOTween.To(widget, time, parms);			
		}
		Transform t = go.transform;
		for (int i = 0; i < t.childCount; i++) {
			TintToChildren (t.GetChild (i).gameObject, color, time);				
		}
	}	
	
	/// <summary>
	/// Adds the offset to every widget depth in the subtree, keeping their relative order; for
	/// example, depth 3 with offset 10 becomes 13, and a negative offset lowers it.
	/// </summary>
	public static void SetChildrenZOrder(GameObject go, int offset)
	{
		UIWidget widget = go.GetComponent<UIWidget>();
		if (widget)
		{
			widget.depth += offset;				
		}
		for (int i = 0; i < go.transform.childCount; i++)
		{
			SetChildrenZOrder(go.transform.GetChild(i).gameObject, offset);			
		}
	}
	
	/// <summary>
	/// The view is reset, pushed one full content size past its start, and clamped to its bounds.
	/// It then springs back to its start position, so the list visibly scrolls through its content.
	/// Views with any other movement mode are left reset and do nothing more.
	/// </summary>
	public static void ScrollViewAutoScroll(UIScrollView scrollView, float strength = 5, float delay = 0)
	{
		scrollView.ResetPosition ();
		Vector3 posStart = scrollView.transform.localPosition;
		if (scrollView.movement == UIScrollView.Movement.Vertical)
		{ 
			scrollView.MoveRelative(new Vector3(0, scrollView.bounds.size.y, 0));
		}
		else if (scrollView.movement == UIScrollView.Movement.Horizontal)
		{
			scrollView.MoveRelative(new Vector3(-scrollView.bounds.size.x, 0, 0));
		}
		else 
		{
			return;
		}
		scrollView.RestrictWithinBounds(true);
		if (delay > 0.001f)
		{
			HOTween.Kill(scrollView.transform);
			TweenParms parms = new TweenParms();
			// Tweening localScale to its own current value changes nothing; the tween only serves
			// as a timer so the spring starts after the delay.
			parms.Prop("localScale", scrollView.transform.localScale);
			parms.OnComplete(delegate() {
				SpringPanel.Begin(scrollView.gameObject, posStart, strength);
			});
			HOTween.To(scrollView.transform, delay, parms);
		}
		else
		{
			SpringPanel.Begin(scrollView.gameObject, posStart, strength);
		}		
	}
	
	public static void ChangeChildrenUISpriteAtlas(GameObject go, UIAtlas atlas)
	{
		if (!go)
		{
			return;
		}
		UISprite sprite = go.GetComponent<UISprite>();
		// A sprite switches atlas only when the new atlas has a sprite of the same name, so
		// sprites missing from it keep their old atlas.
		if (sprite && atlas.GetSprite(sprite.spriteName) != null)
		{
			sprite.atlas = atlas;			
		}
		Transform t = go.transform;
		for (int i = 0; i < t.childCount; i++) {
			ChangeChildrenUISpriteAtlas (t.GetChild (i).gameObject, atlas);				
		}
		
	}
}
