/*
 * The fire station: the hub of the three training games. Its buttons "P011", "P012" and "P013" start
 * those scenes. A training game that is locked and neither bought nor unlocked for free opens the
 * store instead, as a locked mission does in Main.
 */
using UnityEngine;

public class FireStationScene : PBase
{
    protected override void InitGame()
    {
        base.InitGame();

        this.InitButton(PageNumber.P011.ToString());
        this.InitButton(PageNumber.P012.ToString());
        this.InitButton(PageNumber.P013.ToString());
    }

    protected override PageNumber GetPageNum()
    {
        return PageNumber.FireStation;
    }

    protected UIButton InitButton(string buttonName)
    {
        UIButton btn = GameObject.Find(buttonName).GetComponent<UIButton>();
        btn.onClick.Add(new EventDelegate(this, "OnClick" + buttonName));
        return btn;
    }

    protected void OnClickP011()
    {
        GotoTraining(PageNumber.P011);
    }

    protected void OnClickP012()
    {
        GotoTraining(PageNumber.P012);
    }

    protected void OnClickP013()
    {
        GotoTraining(PageNumber.P013);
    }

    protected void GotoTraining(PageNumber page)
    {
        MissionTemplate tem = MissionTemplate.Tem(page);
        if (tem.IsLocked && !Common.IsInAppPurchased() && !WJUtils.IsGetFreeUnlocked(tem.key))
        {
            Store.ShowDialog();
            return;
        }

        this.HideAds();
        this.GotoScene(page.ToString());
    }
}
