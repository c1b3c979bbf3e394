/*
 * Slides the pause button in and out horizontally. Start parks it 200 units to the right, Show
 * tweens it 200 units left and Hide 200 units right, each relative to where it is at the call.
 */
using UnityEngine;
using Holoville.HOTween;

public class PauseButton : MonoBehaviour
{
    public UIButton Button;

	void Start ()
    {
		gameObject.transform.localPosition += new Vector3(200, 0, 0);	
	}
	
	public void Show()
	{
		TweenParms parms = new TweenParms();
		parms.Prop("localPosition", gameObject.transform.localPosition - new Vector3(200, 0, 0));
		parms.Ease(EaseType.EaseOutBack);
		HOTween.To(gameObject.transform, 0.6f, parms);
	}
	
	public void Hide()
	{
		TweenParms parms = new TweenParms();
		parms.Prop("localPosition", gameObject.transform.localPosition + new Vector3(200, 0, 0));
		parms.Ease(EaseType.EaseOutBack);
		HOTween.To(this.gameObject.transform, 0.6f, parms);
	}
}
