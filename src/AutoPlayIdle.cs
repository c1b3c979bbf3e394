/*
 * Keeps an attached Entity cycling through idle animations. It starts with Idle, picks a random
 * next clip each time Idle finishes, and goes back to Idle after any other clip.
 */
using UnityEngine;

public class AutoPlayIdle : MonoBehaviour
{
    protected Entity mEntity;

    protected string[] mAniNames = new string[4] { "Idle", "Idle", "Call", "Choose_Idle" };
    public bool IsNeedSound = true;
    // Use this for initialization
    void Start()
    {
        mEntity = gameObject.GetComponent<Entity>();

        if (mEntity == null)
        {
            mEntity = gameObject.AddComponent<Entity>();
        }

        mEntity.OnAnimationCompletedWithName += OnAnimationCompleted;
        mEntity.PlayAnimation("Idle", 0.1f);
    }

    protected void OnAnimationCompleted(string name, Entity sender)
    {
        if (name == "Idle")
        {
            // Random.Range with ints excludes the upper bound, so the index runs from 0 to 3; Idle
            // fills two slots, so it gets half the picks and Call and Choose_Idle get a quarter
            // each.
            string aniName = mAniNames[Random.Range(0, mAniNames.Length)];

            if (aniName != "Idle" && !Common.IsPlaySoundEffect("Medal:006") && IsNeedSound)
            {
                Common.PlaySoundEffect("Medal:006");
            }

            sender.PlayAnimation(aniName, 0.1f);
        }
        else
        {
            sender.PlayAnimation("Idle", 0.1f);
        }
    }
}
