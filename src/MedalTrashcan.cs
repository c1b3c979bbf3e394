/*
 * Disposes of a dropped medal when it is released within 100 screen units of the trashcan's entry
 * point.
 */
using UnityEngine;
using Holoville.HOTween;


public class MedalTrashcan : MonoBehaviour
{
	protected UISprite Front;
	protected GameObject EnterPt;
	
	void Start()
	{
		Front = WJUtils.FindGameObjectByName(gameObject, "front").GetComponent<UISprite>();
		EnterPt = WJUtils.FindGameObjectByName(gameObject, "pt");
	}
	
	/// <summary>
	/// 扔掉奖章，销毁奖章
	/// </summary>
	/// <returns><c>true</c>, if away was thrown, <c>false</c> otherwise.</returns>
	/// <param name="medal">Medal.</param>
	public bool ThrowAway(DragObject medal)
	{
		// The medal first moves to the entry point over 0.15 s. It is then drawn one depth below
		// the front sprite so it appears to fall inside. It fades for 0.6 s and is destroyed,
		// while it spins, drops 60 units and shrinks over 0.3 s. The return value tells the caller
		// whether the medal was taken.
		bool thrown = false;
		UISprite sprite = medal.gameObject.GetComponent<UISprite>();
		if (WJUtils.QueryDistanceInScreen(medal.gameObject, EnterPt) < 100)
		{
			medal.RemoveEventFocus();
			// Disabling the DragObject stops further drag handling during the animation.
			medal.enabled = false;
			TweenParms param = new TweenParms();
			param.Prop("position", EnterPt.transform.position);
			param.OnComplete(delegate () {
				sprite.depth = Front.depth - 1;
				param = new TweenParms();
				param.Prop("alpha", 0);
				param.OnComplete(delegate() {
					GameObject.Destroy(sprite.gameObject);
				});
				HOTween.To(sprite, 0.6f, param);
				
				param = new TweenParms();
				param.Prop("localRotation", new Vector3(0, 0, 180));
				param.Prop("localPosition", sprite.transform.localPosition + new Vector3(0, -60, 0));
				param.Prop("localScale", Vector3.one * 0.3f);
				HOTween.To(sprite.transform, 0.3f, param);
				AutoDestructParticleSystem.Generate(EnterPt, "Particles/DragMedal/DragMedal", true);
			});
			HOTween.To(sprite.transform, 0.15f, param);
			
			thrown = true;
		}
		return thrown;
	}
}
