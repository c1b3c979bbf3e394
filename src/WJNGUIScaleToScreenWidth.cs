using UnityEngine;

/// <summary>
/// 讓 NGUI 的 UI 以 4:3 為基準，依螢幕寬度等比例縮放
/// Iphone5 的螢幕是 1136 x 640 = 1.775 ，也要可以 scale 到範例圖
/// </summary>
public class WJNGUIScaleToScreenWidth : MonoBehaviour
{
    void Start()
    {
        float aspect;
        if (Screen.width < Screen.height)
        {
            aspect = 3f / 4;
        }
        else
        {
            aspect = 4f / 3;
        }

        float standardWidth = Screen.height * aspect;
        float scale = Screen.width / standardWidth;
        transform.localScale = new Vector3(scale, scale, 0);
    }
}
