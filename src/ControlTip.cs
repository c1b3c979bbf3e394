/*
 * Spawns a looping hint sprite above the player car. Show instantiates the prefab under the UI
 * root and passes the car to ShowTip, which places the sprite, starts a repeating fade-in, slide
 * and fade-out, and schedules Hide to stop the loop, fade out and destroy the object.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class ControlTip : MonoBehaviour
{
    protected Sequence mSeq;

    public static void Show(PlayerCar car)
    {
        // init from resource
        GameObject copy = WJUtils.InstantiatePrefab("UI/Main/Prefabs/ControlTip", GameObject.Find("UI Root"), true);
        ControlTip tip = copy.GetComponent<ControlTip>();

        // move to car
        tip.ShowTip(car);
    }

    protected void ShowTip(PlayerCar car)
    {
        // Projects a point 3 units above the car, along its own up axis, into screen space; z is
        // cleared so only screen x and y carry over to the UI camera.
        Vector3 uiPoint = Camera.main.WorldToScreenPoint(car.transform.position + car.transform.up * 3.0f);
        uiPoint.z = 0;
        this.gameObject.transform.position = UICamera.mainCamera.ScreenToWorldPoint(uiPoint);

        // animation 
        this.gameObject.GetComponent<UISprite>().alpha = 0;

        mSeq = new Sequence();
        mSeq.Append(HOTween.To(this.gameObject.GetComponent<UISprite>(), 0.3f, new TweenParms().Prop("alpha", 1)));
        mSeq.Append(HOTween.To(this.gameObject.transform, 0.5f, new TweenParms().Prop("localPosition", this.gameObject.transform.localPosition + new Vector3(-180, 0, 0))));
        mSeq.Append(HOTween.To(this.gameObject.GetComponent<UISprite>(), 0.3f, new TweenParms().Prop("alpha", 0)));
        // One cycle lasts 0.3 + 0.5 + 0.3 = 1.1 s, and -1 repeats it until killed; Hide at 3.6 s
        // lands just as the fourth cycle's fade-in ends.
        mSeq.loops = -1;
        mSeq.PlayForward();

        Common.PlaySoundEffect("Main:004");

        // hide after 3.6 secs
        this.Invoke("Hide", 3.6f);
    }

    protected void Hide()
    {
        // Stopping the loop first keeps it from fighting the final 0.6 s fade, whose completion
        // destroys the object.
        mSeq.Kill();
        // animation 
        TweenParms param = new TweenParms();
        param.Prop("alpha", 0);
        param.OnComplete(() =>
        {
            Destroy(this.gameObject);
        });
        HOTween.To(this.gameObject.GetComponent<UISprite>(), 0.6f, param);
    }
}
