/*
 * Shows a modal confirmation panel for abandoning the radar's current mission. The static Show
 * instantiates the prefab and hands it the Radar before Start runs. Start then fills in the
 * description and plays the opening animation, which pauses the car. Closing or giving up destroys
 * the panel after its hide animation; giving up first asks for confirmation, and answering No
 * opens a new panel.
 */
using UnityEngine;
using priratix;
using Holoville.HOTween;

public class GiveupPanel : MonoBehaviour 
{
    public UILabel DesLabel;
    public UISprite Mask;

    /// <summary>
    /// Assigned by the static Show right after instantiation; Start and every handler dereference
    /// it.
    /// </summary>
    [HideInInspector]
    public Radar RadarPanel;

	// Use this for initialization
	void Start () 
    {
        DesLabel.text = RadarPanel.CurMission.CurrentMissionTemp.Description;
        Show();
	}

    public static void Show(Radar radar)
    {
        GameObject go = GameObject.Find("UI Root/Screen_Center");
        GameObject sub = NGUITools.AddChild(go, (Resources.Load("UI/Main/Prefabs/GiveupPanel") as GameObject));
        sub.GetComponent<GiveupPanel>().RadarPanel = radar;

      
    }

    protected void Show()
    {
        Common.PlaySoundEffect("Common:popup");

        GameObject go = transform.Find("content").gameObject;
        WJAction.ActionShowDialog(go, WJAction.DialogAnimationType.Scale);

        // The mask fades from nearly transparent to 0.3 alpha alongside the scale-in.
        Mask.alpha = 0.01f;

        Holoville.HOTween.TweenParms parms = new TweenParms();
        parms.Prop("alpha", 0.3f);
        HOTween.To(Mask, 0.3f, parms);

        RadarPanel.Car.Pause();
    }

    protected void Hide()
    {
        Common.PlaySoundEffect("Common:close");
        GameObject go =  transform.Find("content").gameObject;

        HOTween.Kill(go);
        HOTween.Kill(Mask);

        WJAction.ActionHideDialog(go, WJAction.DialogAnimationType.Scale, delegate(GameObject param) { Destroy(gameObject); });

        Holoville.HOTween.TweenParms parms = new TweenParms();
        parms.Prop("alpha", 0.01f);
        HOTween.To(Mask, 0.3f, parms);


        // Disabling the buttons means no further clicks are handled while the panel animates out.
        WJUtils.FindGameObjectByNameInAllChildren(go, "close").GetComponent<UIButton>().enabled = false;
        WJUtils.FindGameObjectByNameInAllChildren(go, "giveup").GetComponent<UIButton>().enabled = false;

        RadarPanel.Car.Resume();
    }

    public void OnClickGiveup()
    {        
        Hide();
        // Hide resumes the car, so the car is paused again here while the Yes/No box is open. Yes
        // resumes it, and No opens a new panel whose Start pauses it again.
        RadarPanel.Car.Pause();
        // exit
        Common.PlaySoundEffect("Main:005");
        MessageBoxDialog.ShowMessageYesNo("Are you sure you want to give up this mission?", delegate(MessageBoxDialog.MessageBoxResult result)
        {
            if (result == MessageBoxDialog.MessageBoxResult.Yes)
            {
                RadarPanel.CurMission.State = MissionState.Unopened;
                RadarPanel.Hide(true);
                RadarPanel.Car.Resume();
            }
            else
            {
                Show(RadarPanel);
            }
            Common.StopSoundEffect("Main:005");
        });
    }

    protected void Giveup()
    {
        Hide();

        RadarPanel.CurMission.State = MissionState.Unopened;
        RadarPanel.Hide(true);
    }

    public void OnClickClose()
    {
        Hide();
    }
}
