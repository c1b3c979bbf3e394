/*
 * Exposes methods with the AER_ prefix that animation events can call to drive a target object.
 * They crossfade to a looping legacy animation or stop it, show or hide a mood box, play or stop
 * sound effects, and flag the story as finished. The target defaults to this object when none is
 * assigned. PStory.InitPlayer points it at the spawned player.
 */
using UnityEngine;

[ExecuteInEditMode()]
public class AniEventReceiver : MonoBehaviour
{
    public GameObject BehaviourTarget;

    void Awake()
    {
        // With ExecuteInEditMode this rename also happens in the editor, and OnDestroy renames the
        // object again when the component goes away.
        gameObject.name = "===> Controlled <===";
        if (BehaviourTarget == null)
        {
            BehaviourTarget = gameObject;
        }
    }

    void OnDestroy()
    {
        gameObject.name = "Not be Controlled";
    }

    public void AER_PlayAnimation(string animationName)
    {
        if (BehaviourTarget != null && BehaviourTarget.animation != null)
        {
            BehaviourTarget.animation.CrossFade(animationName, 0.1f);
            // The wrap mode is set after the crossfade and applies to the animation component as a
            // whole, so the played clip loops.
            BehaviourTarget.animation.wrapMode = WrapMode.Loop;
        }
    }

    public void AER_StopAnimation()
    {
        if (BehaviourTarget != null && BehaviourTarget.animation != null)
        {
            BehaviourTarget.animation.Stop();
        }
    }

    public void AER_ShowMood(MoodType type)
    {
        if (BehaviourTarget)
        {
            Moodbox.ShowMoodbox(BehaviourTarget, type);
        }
    }

    public void AER_HideMood()
    {
        if (BehaviourTarget)
        {
            Moodbox.HideMoodbox(BehaviourTarget);
        }
    }

    public void AER_PlaySound(string soundKey)
    {
        Common.PlaySoundEffect(soundKey);
    }

    public void AER_StopSound(string soundKey)
    {
        Common.StopSoundEffect(soundKey);
    }

    public void AER_Finish()
    {
        // Setting this static flag makes PStory.Update start loading the next page on its
        // following frame.
        PStory.sIsFinished = true;
    }
}
