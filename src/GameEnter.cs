/*
 * Shows a popup panel: Show slides the background from x=-280 to x=-30 and turns on the button
 * only after the slide ends. Hide slides it back out, and Disappear fades it out instead. Each of
 * the three first stops any tweens still running on the background, so a new animation never
 * competes with an old one.
 */
using UnityEngine;
using Holoville.HOTween.Core;
using Holoville.HOTween;
using Core.Sound;

public class GameEnter : MonoBehaviour {
///UIBUtton是NGUI里面的按钮类型
public UIButton Button;
public UIButton Getfree;  //领取免费居民按钮
///UISprite是NGUI里面的图片类型
public UISprite Background;
public UISprite Lock;
protected UISprite mSprite;
private void Start()
{
    //获取button组件Sprite属性
    mSprite = Button.gameObject.GetComponent<UISprite>();
    //将Background图隐藏起来
    Background.transform.localPosition = new Vector3(-280, 0, 0);
    // The panel stays hidden until Show is called.
    this.gameObject.SetActive(false);
}
///活动执行
public void Show(string icon ,bool islocked,bool isCanGetFree)
{
    //播放一个弹窗音效
    Common.PlaySoundEffect("Common:013");
    this.gameObject.SetActive(true);

     //设置button的normalSprite图片
    Button.normalSprite = icon;

    //永久停止Tween作用于该物体
    HOTween.Kill(Background.transform);
    // This stops a fade that Disappear left running; the alpha reset below then undoes any partial
    // fade.
    HOTween.Kill(Background);
    Background.alpha = 1;

    //将Button暂时失效
    Button.enabled = false;

    //根据是否锁定显示Lock图
    Lock.gameObject.SetActive(islocked);
    //是否打开领取免费居民图片
    Getfree.gameObject.SetActive(isCanGetFree);

    //实现自动显示Background图
    var animationParams = new TweenParms()
            .Prop("localPosition", new Vector3(-30, 0, 0))
            .Ease(EaseType.EaseOutBack)
            .OnComplete(delegate
                        {
                            // Clicks are accepted only after the slide-in finishes.
                            Button.enabled = true;
                        });
    HOTween.To(Background.transform, 0.3f, animationParams);
}
///活动结束（点击活动中Button后执行）
public void Hide()
{
    //永久停止Tween作用于该物体
    HOTween.Kill(Background.transform);
    //实现隐藏Background图
    var animationParams = new TweenParms()
            .Prop("localPosition", new Vector3(-280, 0, 0))
            .Ease(EaseType.EaseInBack)
            .OnComplete(delegate
                        {
                            this.gameObject.SetActive(false);
                        });
    HOTween.To(Background.transform, 0.3f, animationParams);
    // This takes effect at once, so the button cannot be clicked during the 0.3 second slide-out.
    Button.enabled = false;
}
///活动消失（未点击活动Button，但间隔2秒，又有新活动产生，原活动消失）
public void Disappear()
{
    HOTween.Kill(Background.transform);
    //永久停止Tween作用于该物体
    HOTween.Kill(Background);
    //实现渐变隐藏Background图
    var animationParams = new TweenParms()
            .Prop("alpha", 0)
            .Ease(EaseType.Linear)
            .OnComplete(delegate
                        {
                            // Restoring the off-screen position and full alpha makes the next Show
                            // start from the same state Start sets up.
                            Background.transform.localPosition =new Vector3(-280, 0, 0);
                            Background.alpha = 1;
                            this.gameObject.SetActive(false);
                        });
    HOTween.To(Background, 0.6f, animationParams);
    Button.enabled = false;
}
}
