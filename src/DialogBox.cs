/*
 * Drives a mission dialogue box. Start hides the label, shrinks the background to 32 wide, creates
 * an idle player figure and hooks the mask and figure clicks. ShowDialogue fills in the mission's
 * talk text and widens the background to 800, then reveals the text, enables the skip mask and
 * plays the talk sound. HideDialogue, reached by a mask tap or after 10 s, reverses this and
 * passes the mission to OnHide once the box has shrunk.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class DialogBox : MonoBehaviour
{
    // 对话框类
    public delegate void EventHide(Mission mission);
    public delegate void EventClick();

    // change in inspector
    public GameObject AnimalRoot;
    public UILabel Label;
    public DragObject Mask;
    public UISprite MaskSprite;
    public DragObject Animal;
    public UISprite Background;

    [HideInInspector]
    public Mission CurMission;
    [HideInInspector]
    public EventHide OnHide;
    [HideInInspector]
    public EventClick OnClickFireman;

    public void ShowDialogue(Mission mission, EventHide callback)
    {
        this.CurMission = mission;
        this.OnHide = callback;
        this.Label.text = mission.CurrentMissionTemp.TalkContent;

        // animation 
        HOTween.To(MaskSprite, 0.3f, "alpha", 0.3f);
        HOTween.To(Background, 0.3f, "alpha", 1);

        TweenParms param = new TweenParms();
        param.Prop("width", 800);
        param.Ease(EaseType.EaseInOutBack);
        param.OnComplete(() =>
            {
                HOTween.To(Label, 0.3f, "alpha", 1);
                Mask.enabled = true;
                Common.PlaySoundEffect(mission.CurrentMissionTemp.TalkSoundID);
            });
        HOTween.To(Background, 0.6f, param);

        // hide after 10s
        this.Invoke("HideDialogue", 10.0f);
    }

    protected void HideDialogue()
    {
        Common.StopSoundEffect(this.CurMission.CurrentMissionTemp.TalkSoundID);

        // Cancels the 10 s timer so that hiding through a skip tap isn't followed by a second hide
        // later.
        this.CancelInvoke("HideDialogue");

        // kill
        HOTween.Kill(Background);
        HOTween.Kill(MaskSprite);
        HOTween.Kill(Label);

        // Disabled before the fade so further mask taps can't re-enter HideDialogue.
        Mask.enabled = false;

        HOTween.To(MaskSprite, 0.3f, "alpha", 0);
        HOTween.To(Label, 0.3f, "alpha", 0);
        TweenParms param = new TweenParms();
        param.Prop("width", 32);
        param.Ease(EaseType.EaseInOutBack);
        // The shrink waits for the 0.3 s fades, so OnHide fires about 0.6 s after hiding starts;
        // the background alpha fade below uses the same delay and duration, so it ends at the same
        // moment.
        param.Delay(0.3f);
        param.OnComplete(() =>
            {
                if (this.OnHide != null)
                {
                    OnHide(CurMission);
                }
            });
        HOTween.To(Background, 0.3f, param);

        HOTween.To(Background, 0.3f, "alpha", 0, false, EaseType.Linear, 0.3f);
    }

    protected void Awake()
    {
        // Centres the box within its parent as soon as it wakes.
        this.Popup();
    }

    protected void Start()
    {
        this.MaskSprite.alpha = 0;

        Mask.OnClick += new DragObject.EventClick(OnClickSkip);
        this.Mask.enabled = false;

        // animal
        Entity item = Singleton<GameManager>.Instance.GeneratePlayer(this.AnimalRoot);
        item.transform.localScale = Vector3.one * 100;
        item.gameObject.AddComponent<AutoPlayIdle>().IsNeedSound = false;
        WJUtils.SetShader(item.gameObject, Shader.Find("Unlit/Texture"));

        this.Animal.OnClick += new DragObject.EventClick(OnClickAnimal);

        // animation 
        this.Background.alpha = 0;
        // These are the start values that ShowDialogue animates from.
        this.Background.width = 32;
        this.Label.alpha = 0;
    }

    protected void Popup()
    {
        this.gameObject.transform.localPosition = Vector3.zero;
    }

    protected bool OnClickSkip(DragObject sender)
    {
        this.HideDialogue();
        return false;
    }

    protected bool OnClickAnimal(DragObject sender)
    {
        if (this.OnClickFireman != null)
        {
            this.OnClickFireman();
        }

        Common.PlaySoundEffect("Main:009");

        return false;
    }
}
