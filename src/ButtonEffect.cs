/*
 * On each click of the UIButton on the same object, plays a button animation and, if
 * NeedSoundEffect is set, a click sound.
 */
using UnityEngine;

public class ButtonEffect : MonoBehaviour
{
    public bool NeedSoundEffect = true;

    void Start()
    {
        UIButton button = gameObject.GetComponent<UIButton>();
        
        if (button != null)
        {
            // EventDelegate finds OnButtonEffect by its name, so renaming the method breaks the
            // hookup.
            button.onClick.Add(new EventDelegate(this, "OnButtonEffect"));
        }
    }

    void OnButtonEffect()
    {
        Animation ani = gameObject.GetComponent<Animation>();

        if (ani == null)
        {
            // The Animation and its clip are built on the first click and reused on later clicks.
            ani = gameObject.AddComponent<Animation>();
            ani.clip = Instantiate(Resources.Load("UI/Base/Animation/Button")) as AnimationClip;
            ani.AddClip(ani.clip, "Button(Clone)");
        }

        ani.Play();
        
        if (NeedSoundEffect)
        {
            Common.PlaySoundEffect("Common:button");
        }
    }
}
