/*
 * Reads the name of the NGUI button that fired, plays a click sound and branches on that name; the
 * close branch hides the panel and raises OnClickClose. The panel hides itself when it wakes and
 * ShowSnapshot shows it with the captured picture.
 */
using UnityEngine;

public class Snapshot : MonoBehaviour
{
    public event EventClose OnClickClose;
    void Awake(){
        gameObject.SetActive(false);
    }
    public void ShowSnapshot(Texture2D texture){
        gameObject.SetActive(true);
        foreach (UITexture photo in gameObject.GetComponentsInChildren<UITexture>()){
            photo.mainTexture = texture;
        }
    }
    private void OnSnapshotButtonClick(){
        // A button whose name matches no branch only plays the click sound.
        string name = UIButton.current.name;
        Common.PlaySoundEffect("Common:button");
        if (name == "ButtonFacebook"){
			WJUtils.SharePhoto(WJUtils.SaveLastScreenshot(false),string.Empty,"YOUR_FACEBOOK_APP_ID");
        }
        else if (name == "ButtonEmail"){
			WJUtils.SendEMail("|萌宠小英雄之消防员!|找到一个很好玩的儿童游戏，赶快下载下来玩玩吧!\n\n 这是下载地址: https://play.google.com/store/apps/details?id=com.torvilor.petfireman|" + WJUtils.SaveLastScreenshot(false));
        }
        else if (name == "ButtonPhotos"){
            WJUtils.SaveLastScreenshotToSystemAlbum("PetFireman");
        }
        else if (name == "ButtonClose"){
            Common.PlaySoundEffect("Common:close");
            gameObject.SetActive(false);
            // The event is null when nobody has subscribed, so raising it unchecked would throw.
            if (OnClickClose != null){
                OnClickClose();
            }
        }
    }
    public delegate void EventClose();
}
