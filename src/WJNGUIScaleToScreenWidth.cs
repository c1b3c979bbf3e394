using UnityEngine;

/// <summary>
/// 讓 NGUI 的 UI 以 4:3 為基準，依螢幕寬度等比例縮放
/// Iphone5 的螢幕是 1136 x 640 = 1.775 ，也要可以 scale 到範例圖
/// </summary>
public class WJNGUIScaleToScreenWidth : MonoBehaviour
{
    void Start()
    {
        float width;
        if (Screen.width < Screen.height)
        {
            width = 3f / 4;
        }
        else
        {
            width = 4f / 3;
        }

        float standardHeight = Screen.height * width;
        float scale = Screen.width / standardHeight;
        transform.localScale = new Vector3(scale, scale, 0);
    }
}
