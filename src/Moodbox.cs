/*
 * Shows a pop-up mood icon over a game object, keeping at most one box per key object in a static
 * map. The static ShowMoodbox builds the box from a prefab on first use, then sets its target,
 * mood and offset; HideMoodbox tweens it out and destroys it, and OnDestroy drops the map entry.
 * Each frame the box follows the target at its local offset, faces the camera, and mirrors its
 * background toward its side.
 */
using System.Collections.Generic;
using Holoville.HOTween;
using UnityEngine;

public class Moodbox : BillBoard
{
	protected UISprite mBackground;
	
	protected UISprite mIcon;
	
	protected UIPanel mPanel;
	
	protected bool mIsOpened;
	
	protected MoodType mType;
	
	/// <summary>
	/// HideMoodbox looks up the "Locator01" child, which matches the keys made by the two-argument
	/// ShowMoodbox.
	/// </summary>
	protected static Dictionary<GameObject, Moodbox> mMoodboxes = new Dictionary<GameObject, Moodbox>();
	
	public static void ShowMoodbox(GameObject target, MoodType type)
	{
		target = WJUtils.FindGameObjectByNameInAllChildren(target, "Locator01");
		ShowMoodbox(target, type, new Vector3(-0.5f, 0.6f, -0.6f));
	}
	
	public static void ShowMoodbox(GameObject target, MoodType type, Vector3 localOffset)
	{
		if (!mMoodboxes.ContainsKey(target)) 
		{
			Moodbox mb = WJUtils.InstantiatePrefab("UI/Common/Prefabs/Moodbox").GetComponent<Moodbox>();
			mMoodboxes.Add(target, mb);
		}
		mMoodboxes[target].Target = target;
		mMoodboxes[target].Show(type);
		mMoodboxes[target].Offset = localOffset;
	}
	
	public static void HideMoodbox(GameObject target)
	{
		target = WJUtils.FindGameObjectByNameInAllChildren(target, "Locator01");
		if (mMoodboxes.ContainsKey(target))
		{
			mMoodboxes[target].Hide();
		}
	}
	
	private void Awake()
	{
		BindElement();
		// Starts hidden at 30% scale, so the open tween in Show grows it from there to full size.
		mPanel.alpha = 0;
		mPanel.transform.localScale = Vector3.one * 0.3f;
	}
	
	private void OnDestroy()
	{
		mMoodboxes.Remove(Target);
	}
	
	protected void BindElement()
	{
		GameObject obj;
		obj = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "background");
		mBackground = obj.GetComponent<UISprite>();
		
		obj = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "mood");
		mIcon = obj.GetComponent<UISprite>();
		
		mPanel = gameObject.GetComponent<UIPanel>();
	}
	
	protected override void OnUpdate()
	{
		transform.position = Target.transform.localToWorldMatrix.MultiplyPoint(Offset);
		
		Vector3 target = transform.position + Camera.main.transform.forward;
		transform.LookAt(target);
		
		Vector3 a = Camera.main.WorldToScreenPoint(Target.transform.position);
		Vector3 b = Camera.main.WorldToScreenPoint(transform.position);
		
		// Mirrors the background when the box sits left of the target on screen, e.g. the target
		// at x=400 and the box at x=350.
		mBackground.flip = (b.x < a.x ? UIBasicSprite.Flip.Horizontally : UIBasicSprite.Flip.Nothing);
	}

	public void Show(MoodType type)
	{
		mType = type;
		
		HOTween.Kill(mPanel);
		HOTween.Kill(mPanel.transform);
		HOTween.Kill(mIcon);
		
		// mIsOpened turns true only when the open tween completes, so a Show during opening
		// replays the open tween instead of cross-fading.
		if (!mIsOpened)
		{
			mIcon.spriteName = mType.ToString();
			HOTween.To(mPanel, 0.3f, "alpha", 1f);
			
			TweenParms p = new TweenParms();
			p.Prop("localScale", Vector3.one);
			p.Ease(EaseType.EaseInOutBack);
			p.OnComplete(delegate {mIsOpened = true;});
			
			HOTween.To(mPanel.transform, 0.3f, p);
			return;
		}
		
		// Cross-fade: the old icon fades out over 0.3s and is then destroyed, while a clone under
		// the background fades in.
		UISprite old = mIcon;
		
		TweenParms t = new TweenParms();
		t.Prop("alpha", 0);
		t.OnComplete(delegate {Destroy(old.gameObject);});
		HOTween.To(old, 0.3f, t);
		
		mIcon = (Instantiate(mIcon.gameObject) as GameObject).GetComponent<UISprite>();
		mIcon.alpha = 0;
		mIcon.spriteName = mType.ToString();
		mIcon.gameObject.layer = mBackground.gameObject.layer;
		mIcon.transform.parent = mBackground.transform;
		mIcon.transform.localPosition = Vector3.zero;
		mIcon.transform.localRotation = Quaternion.identity;
		mIcon.transform.localScale = Vector3.one;
		mIcon.name = "mood";
		
		HOTween.To(mIcon, 0.3f, "alpha", 1);
	}

	public void Hide()
	{
		HOTween.Kill(mPanel);
		HOTween.Kill(mIcon);
		
		HOTween.To(mPanel, 0.3f, "alpha", 0);
		
		TweenParms p = new TweenParms();
		p.Prop("localScale", Vector3.one * 0.3f);
		p.Ease(EaseType.EaseInOutBack);
		// Destroying runs OnDestroy, which removes the map entry so the next Show creates a fresh
		// box.
		p.OnComplete(delegate {Destroy(gameObject);});
		HOTween.To(mPanel.transform, 0.3f, p);
		
		// A Show before this tween ends kills the scale tween and its destroy callback, reopening
		// the same box.
		mIsOpened = false;
	}
}
