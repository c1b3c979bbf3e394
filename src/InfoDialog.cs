/*
 * Opens the info popup under the UI root and sends all its buttons to one handler. The handler
 * branches on the clicked button's name: close hides the dialog, and the others open a link, start
 * a feedback email that carries the app version, or prompt for a rating.
 */
using UnityEngine;

public class InfoDialog : PopupBoxBase
{
    // 显示窗口
    public static void ShowDialog()
    {
        GameObject dialogRoot = GameObject.Find("UI Root");
        dialogRoot = NGUITools.AddChild(dialogRoot, Resources.Load("UI/Base/Prefabs/InfoDialog") as GameObject);
        dialogRoot.GetComponent<InfoDialog>().Show(0, null);
    }

    public void OnButtonClick()
    {
        // NGUI sets UIButton.current only while it dispatches a click, so this handler works only
        // as a button's onClick target, and the button names in the prefab must match these
        // strings.
        string n = UIButton.current.name;

        if (n == "ButtonClose")
        {
            Hide(null, true);
        }
        else if (n == "ButtonFacebook")
        {
            WJUtils.OpenURL("http://studio.example/t+wxhp");
        }
        else if (n == "ButtonEmail")
        {
            WJUtils.SendEMail("contact@studio.example|反馈 萌宠小英雄之消防员!(Android) V" + WJUtils.GetThisAppVerName());
        }
        else if (n == "ButtonRate")
        {
            WJUtils.PromptForRating("", "If you like this game please rate it to keep free updates coming. Thanks!", "https://play.google.com/store/apps/details?id=com.example.petfireman", false);
        }
    }
}
