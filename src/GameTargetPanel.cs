/*
 * Displays the row of level targets as icons on a background strip that slides down from 200 units
 * above. Refresh rebuilds the row for a count and icon. Complete fades out the rightmost icon
 * still shown, and Punish fades the most recently hidden one back in, each with a particle burst.
 * mValidCount is the number of icons still shown and stays between 0 and the row length; both
 * calls return it.
 */
using System;
using System.Collections.Generic;
using Holoville.HOTween;
using UnityEngine;

public class GameTargetPanel : MonoBehaviour
{
	protected int mValidCount;
	protected UISprite mBackground;
	protected List<UISprite> mTargets = new List<UISprite>();

	public int TargetCount
	{
		get
		{
			return mValidCount;
		}
	}

	protected void Init()
	{
		this.gameObject.transform.localPosition = new Vector3(0, 200, 0);
		this.mBackground = WJUtils.FindGameObjectByNameInAllChildren(this.gameObject, "background").GetComponent<UISprite>();		
	}

	public void Refresh(int targetCount, string icon)
	{
		// Init runs on every Refresh and puts the panel back at its hidden spot 200 units up, so
		// the row needs Show again after each rebuild.
		this.Init();
		// 首先清空
		for (int i = 0; i < this.mTargets.Count; ++i)
		{
			Destroy(this.mTargets[i].gameObject);
		}
		this.mTargets.Clear();
		int startX;

		// 生成节点
		UIAtlas atlas = Resources.Load("UI/Common/Atlas/CommonUI", typeof(UIAtlas)) as UIAtlas;// 图集

        // A throwaway sprite is made only to measure the icon and is destroyed right after.
        UISprite tempSprite = WJNGUITools.AddSprite(this.mBackground.gameObject, atlas, icon, 0);
		// Example: 3 icons 40 wide give startX -40, so they sit at -40, 0 and 40, centred; the
		// background becomes 3*40+16 = 136 wide and 80% of the icon height.
		startX = -tempSprite.width * (targetCount - 1) / 2;
		this.mBackground.SetDimensions(tempSprite.width * targetCount + 16, (int)(tempSprite.height * 0.8f));
		Destroy(tempSprite.gameObject);
		for (int i = 0; i < targetCount; ++i)
		{
            tempSprite = WJNGUITools.AddSprite(this.mBackground.gameObject, atlas, icon, this.mBackground.depth + 1);
			tempSprite.transform.localPosition = new Vector3(startX, 0);
			startX += tempSprite.width;
			this.mTargets.Add(tempSprite);
		}
		this.mValidCount = this.mTargets.Count;
	}

    // 显示
	public void Show(float delay = 0.3f)
	{
		TweenParms parms = new TweenParms();
		parms.Prop("localPosition", Vector3.zero);
		parms.Ease(EaseType.EaseOutBack);
		parms.Delay(delay);
		HOTween.To(this.gameObject.transform, 0.6f, parms);
	}

	public void Hide()
	{
		TweenParms parms = new TweenParms();
		parms.Prop("localPosition", new Vector3(0, 200, 0));
		parms.Ease(EaseType.EaseOutBack);
		HOTween.To(this.gameObject.transform, 0.6f, parms);
	}

	public int Complete()
	{
		if (this.mValidCount > 0)
		{
			UISprite current = this.mTargets[this.mValidCount - 1];
			// Killing running tweens first stops an earlier Punish fade on the same icon from
			// fighting this one.
			HOTween.Kill(current);
			HOTween.To(current, 0.6f, "alpha", 0);
			AutoDestructParticleSystem.Generate(current.gameObject, "Particles/DragMedal/DragMedal", true);
			this.mValidCount--;
		}
		return this.mValidCount;
	}
	
	public int Punish()
	{
		if (this.mValidCount < this.mTargets.Count)
		{
			// Complete hid the icon at index count-1 and then decremented, so reading at the
			// current count before incrementing restores the icon hidden last.
			UISprite current = this.mTargets[this.mValidCount++];
			HOTween.Kill(current);
			HOTween.To(current, 0.6f, "alpha", 1);
			AutoDestructParticleSystem.Generate(current.gameObject, "Particles/DragMedal/DragMedal", true);
		}		
		return this.mValidCount;
	}
}
