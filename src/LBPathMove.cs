/*
 * Tweens this object's position along the HOPath on the same GameObject, oriented to the path over
 * Duration seconds. When IsLoop is set, it restarts each run either from the completion callback
 * or, if looping was switched on while idle, from Update.
 */
using UnityEngine;

using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Path;

[RequireComponent(typeof(HOPath))]
public class LBPathMove : MonoBehaviour {

    #region 成员变量
    protected HOPath mPath;
    /// <summary>
    /// True from the start of a tween until its completion callback; this stops Update from
    /// starting a second tween.
    /// </summary>
    protected bool mMoving;
    #endregion

    #region 成员属性
    public float Duration = 1.0f;
    public bool IsLoop = false;
    public EaseType Ease = EaseType.Linear;
    #endregion

    void Start() {
        mPath = GetComponent<HOPath>();
        MoveHOPath(OnMoveCompleted);
    }

    void Update() {
        // Handles IsLoop being switched on after a non-looping run has already finished.
        if(mMoving == false && IsLoop) {
            MoveHOPath(OnMoveCompleted);
        }
    }

    protected void OnMoveCompleted() {
        mMoving = false;
        if(IsLoop) {
            MoveHOPath(OnMoveCompleted);
        }
    }
    protected void MoveHOPath(TweenDelegate.TweenCallback callback) {
        // The path is rebuilt for each run, so edits to the HOPath take effect on the next loop.
        TweenParms tweenParms = new TweenParms();
        tweenParms.Prop("position", mPath.MakePlugVector3Path().OrientToPath());
        tweenParms.Ease(Ease);
        tweenParms.OnComplete(callback);
        HOTween.To(transform, Duration, tweenParms);
        mMoving = true;
    }
}
