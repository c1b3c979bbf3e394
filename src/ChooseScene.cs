/*
 * Runs the character selection page, with every player template placed on a circle under a
 * turntable. Dragging any character spins the turntable, and releasing snaps it to the nearest
 * slot and selects the character there. Tapping another character rotates it into place. Tapping
 * the one already there either opens the store for a locked character or saves the choice and
 * plays a walk-to-pole sequence that ends by loading Main. A Getfree button fades in for locked
 * characters when a reward video is ready, and keeps its target player id in a MonoTag.
 */
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using Holoville.HOTween.Core;
using Holoville.HOTween.Core.Easing;
using UnityEngine;

public class ChooseScene : PBase
{
    protected GameObject mTurntable;
    protected DragObject mGetfree;
    /// <summary>
    /// Reset on touch begin and set by the first move; touch end reads it to tell a tap from a
    /// drag.
    /// </summary>
    protected bool mIsMoved;
    protected List<Player> mPlayers = new List<Player>();

    protected override void SuperAwake()
    {
        CloseTheMultiTouch();
        AutoInitEventMask();
        AutoInitTopAnchor();
    }

    protected override void SuperStart()
    {
        base.SuperStart();
        WJUtils.IsGetFreeRewardVideoReady();
    }

    protected override void InitGame()
    {
        base.InitGame();
        // The turntable must be found first, since characters are created under its Characters
        // child.
        InitTurntable();
        InitCharacters();
        InitGetfree();
        Common.PlaySoundEffect("Choose:002");
        WJUtils.OnGetFreeRewardVideoClose += OnRewardVideoDone;
    }

    protected override void SuperDestroy()
    {
        base.SuperDestroy();
        WJUtils.OnGetFreeRewardVideoClose -= OnRewardVideoDone;
    }

    protected void InitGetfree()
    {
        mGetfree = GameObject.Find("Getfree").GetComponent<DragObject>();
        mGetfree.OnClick += OnClickGetfree;
        // The tag starts as the saved choice and is overwritten whenever Getfree is shown for
        // another character.
        mGetfree.gameObject.AddComponent<MonoTag>().Tags["PlayerID"] = Singleton<GameManager>.Instance.QueryChoosedPlayerID();
    }

    protected void InitTurntable()
    {
        mTurntable = GameObject.Find("Turntable");
        // Restores the angle SaveChoose stored (index times slot gap), so the saved character
        // returns to its slot.
        mTurntable.transform.rotation = Quaternion.Euler(0, Singleton<GameManager>.Instance.QueryChooseSceneRotation(), 0);
    }

    protected void InitCharacters()
    {
        // Spacing in radians; with four templates it is π/2, placing players at (2,0,0), (0,0,2),
        // (-2,0,0) and (0,0,-2) locally.
        float span = (Mathf.PI * 2) / CharacterTemplate.Lis("Player").Count;
        mPlayers.Clear();
        for (int i = 0; i < CharacterTemplate.Lis("Player").Count; i++)
        {
            Player player = Player.Generate(CharacterTemplate.Lis("Player")[i].key, WJUtils.FindGameObjectByNameInAllChildren(mTurntable, "Characters"));
            player.transform.localPosition = new Vector3(Mathf.Cos(i * span) * 2, 0, Mathf.Sin(i * span) * 2);
            player.GetComponent<BoxCollider>().size = Vector3.one * 1.5f;
            player.IsSelected = Singleton<GameManager>.Instance.QueryChoosedPlayerID() == player.Id;
            player.PlayAnimation(player.IsSelected ? "Choose_Idle" : "Idle", WrapMode.Loop, 0.1f, 0.9f);
            Vector3 target = mTurntable.transform.position;
            target.y = player.transform.position.y;
            // The target is flattened to the player's height and mirrored away from the centre, so
            // each player faces outward horizontally.
            player.transform.LookAt(player.transform.position + (player.transform.position - target));
            DragObject drag = player.gameObject.AddComponent<DragObject>();
            drag.OnMoving += OnCharacterMoving;
            drag.OnTouchBegin += OnTouchCharacterBegin;
            drag.OnTouchEnd += OnTouchCharacterEnd;
            drag.TouchEffectPositionBy = Vector3.zero;
            drag.TouchEffectRotationBy = Vector3.zero;
            drag.TouchEffectScaleBy = Vector3.zero;
            drag.NoTouchEffect = true;
            // Characters never follow the finger; their drags only spin the turntable.
            drag.CanDragMove = false;
            player.GetComponent<BoxCollider>().size = new Vector3(1.5f, 3.0f, 1.5f);
            mPlayers.Add(player);
        }
    }

    protected void RefreshPlayers()
    {
        for (int i = 0; i < mPlayers.Count; i++)
        {
            mPlayers[i].Dirty = true;
        }
    }

    protected void SelectedCharacter(Player player)
    {
        for (int i = 0; i < mPlayers.Count; i++)
        {
            if (mPlayers[i] != player)
            {
                mPlayers[i].IsSelected = false;
                mPlayers[i].PlayAnimation("Idle", WrapMode.Loop, 0.3f, 0.9f);
                mPlayers[i].OnAnimationCompletedWithName -= OnCompleteAniamtionChoose;
            }
        }
        player.IsSelected = true;
        player.PlayAnimation("Choose_Yes", 0.1f, 0.9f);
        player.OnAnimationCompletedWithName += OnCompleteAniamtionChoose;
    }

    protected void OnCompleteAniamtionChoose(string name, Entity sender)
    {
        // Removes itself so the Choose_Idle loop starts once, after Choose_Yes ends.
        sender.OnAnimationCompletedWithName -= OnCompleteAniamtionChoose;
        sender.PlayAnimation("Choose_Idle", WrapMode.Loop, 0.1f, 0.9f);
    }

    /// <summary>
    /// Chains tweens through OnComplete: turn 180 degrees in 0.6 s while stepping one unit back
    /// over 1 s, then play Start, move 0.4 along forward plus half up while turning -60 degrees,
    /// then reparent to PoleRoot and spin the pole a relative 360 degrees over 3 s. The scene
    /// change is requested 1.6 s into that 3 s stage.
    /// </summary>
    protected void DispathCharacter(Player player)
    {
        SetSceneTouchEnable(false);
        player.PlayAnimation("Walk", WrapMode.Loop, 0.1f, 0.9f);
        HOTween.To(player.transform, 0.6f, "rotation", player.transform.rotation * Quaternion.Euler(0, 180, 0));
        TweenParms param = new TweenParms();
        param.Prop("position", player.transform.position - player.transform.forward);
        param.Ease(EaseType.Linear);
        param.OnComplete(() =>
        {
            player.PlayAnimation("Start", 0.1f, 0.9f);
            param = new TweenParms();
            param.Prop("position", player.transform.position + (player.transform.forward + player.transform.up / 2.0f) * 0.4f);
            param.Prop("localRotation", player.transform.localRotation * Quaternion.Euler(0, -60, 0));
            param.Ease(EaseType.Linear);
            param.OnComplete(() =>
            {
                GameObject pole = GameObject.Find("PoleRoot");
                player.transform.parent = pole.transform;
                HOTween.To(pole.transform, 3, "localRotation", new Vector3(0, 360, 0), true);

                param = new TweenParms();
                param.Prop("localPosition", player.transform.position - player.transform.up * 4);
                param.Ease(EaseType.Linear);
                HOTween.To(player.transform, 3, param);

                Invoke("OnGoToMainScene", 1.6f);
            });
            HOTween.To(player.transform, 0.6f, param);
        });
        HOTween.To(player.transform, 1.0f, param);
    }

    protected void ShowGetfree()
    {
        UISprite sprite = mGetfree.gameObject.GetComponent<UISprite>();
        // Killing earlier tweens lets a show interrupt a running hide fade and vice versa.
        HOTween.Kill(sprite);
        TweenParms param = new TweenParms();
        param.Prop("alpha", 1);
        param.OnComplete(() =>
        {
            mGetfree.gameObject.GetComponent<BoxCollider>().enabled = true;
        });
        HOTween.To(sprite, 0.3f, param);

        // Disabled now and re-enabled only in OnComplete, so the button can't be clicked while
        // fading in.
        mGetfree.gameObject.GetComponent<BoxCollider>().enabled = false;
    }

    protected void HideGetfree()
    {
        mGetfree.gameObject.GetComponent<BoxCollider>().enabled = false;
        UISprite sprite = mGetfree.gameObject.GetComponent<UISprite>();
        HOTween.Kill(sprite);
        HOTween.To(sprite, 0.3f, "alpha", 0);
    }

    protected bool CanShowGetfree(Player player)
    {
        bool canShow = false;

        // All four must hold: no in-app purchase, locked template, not unlocked by a reward video,
        // and a video ready.
        canShow = !Common.IsInAppPurchased() &&
                  CharacterTemplate.Tem(player.Id).IsLocked &&
                  !WJUtils.IsGetFreeUnlocked(CharacterTemplate.Tem(player.Id).key) &&
                  WJUtils.IsGetFreeRewardVideoReady();

        return canShow;
    }

    protected void OnRewardVideoDone(string getFreeLockKey, int rewarded)
    {
        // Invoked by method name, so RefreshPlayers must keep that name.
        Invoke("RefreshPlayers", 0.1f);
    }

    protected bool OnClickGetfree(DragObject sender)
    {
        HideGetfree();
        Common.PlaySoundEffect("Common:button");
        if (WJUtils.IsGetFreeRewardVideoReady())
        {
            WJUtils.PlayGetFreeRewardVideo((string)mGetfree.gameObject.GetComponent<MonoTag>().Tags["PlayerID"]);
        }
        return false;
    }

    protected bool OnTouchCharacterBegin(DragObject sender)
    {
        HOTween.Kill(mTurntable.transform);
        mIsMoved = false;
        return false;
    }

    protected bool OnTouchCharacterEnd(DragObject sender)
    {
        // Integer slot width, e.g. 90 for four players; slot i sits at turntable yaw i*gaps, as
        // SaveChoose stores.
        int gaps = 360 / CharacterTemplate.Lis("Player").Count;
        HOTween.Kill(mTurntable.transform);
        Vector3 eulerAngles = mTurntable.transform.rotation.eulerAngles;
        // Rounds yaw to the nearest slot by integer division: with gaps 90, yaw 130 gives
        // 175/90*90 = 90 and yaw 350 gives 360. eulerAngles keeps this snap target.
        float curY = (int)(eulerAngles.y + gaps / 2) / gaps * gaps;
        eulerAngles.y = curY;
        curY = curY < 0.0f ? curY + 360.0f : curY;
        // The half-slot shift and wrap turn the snapped angle into an index: 360 becomes 45, index
        // 0; 90 becomes 135, index 1.
        curY += gaps / 2f;
        curY = curY > 360 ? curY - 360 : curY;
        int index = (int)curY / gaps;

        bool inPurchased = true;
        // True when the snapped character is still locked: no purchase, locked template, no
        // reward-video unlock.
        inPurchased = !Common.IsInAppPurchased() &&
                       CharacterTemplate.Tem(mPlayers[index].Id).IsLocked &&
                       !WJUtils.IsGetFreeUnlocked(CharacterTemplate.Tem(mPlayers[index].Id).key);

        if (!mIsMoved)
        {
            // A tap on the character already in the snapped slot confirms it, or opens the store
            // if locked.
            if (sender.gameObject == mPlayers[index].gameObject)
            {
                if (inPurchased)
                {
                    Store.ShowDialog();
                }
                else
                {
                    SaveChoose(index);
                    OnClickNextStep();
                }
                return true;
            }

            int curIndex = -1;
            for (int i = 0; i < mPlayers.Count; i++)
            {
                if (mPlayers[i].gameObject == sender.gameObject)
                {
                    curIndex = i;
                    break;
                }
            }

            HideGetfree();

            // Touch stays off during the 0.3 s rotation and is restored in OnComplete after
            // Getfree and selection are updated.
            SetSceneTouchEnable(false);
            TweenParms param = new TweenParms();
            eulerAngles.y = curIndex * gaps;
            param.Prop("rotation", eulerAngles);
            param.OnComplete(() =>
            {
                if (CanShowGetfree(mPlayers[curIndex]))
                {
                    ShowGetfree();
                    mGetfree.gameObject.GetComponent<MonoTag>().Tags["PlayerID"] = mPlayers[curIndex].Id;
                }
                SelectedCharacter(mPlayers[curIndex]);
                SetSceneTouchEnable(true);
            });
            HOTween.To(mTurntable.transform, 0.3f, param);
            Common.PlaySoundEffect("Common:button");
        }
        else
        {
            // After a drag the turntable settles on the snap target, selecting that slot's
            // character unless it already is.
            SetSceneTouchEnable(false);
            TweenParms param = new TweenParms();
            param.Prop("rotation", eulerAngles);
            param.OnComplete(() =>
            {
                if (CanShowGetfree(mPlayers[index]))
                {
                    ShowGetfree();
                    mGetfree.gameObject.GetComponent<MonoTag>().Tags["PlayerID"] = mPlayers[index].Id;
                }
                if (!mPlayers[index].IsSelected)
                {
                    SelectedCharacter(mPlayers[index]);
                }
                SetSceneTouchEnable(true);
            });
            HOTween.To(mTurntable.transform, 0.3f, param);
        }
        return false;
    }

    protected bool OnCharacterMoving(DragObject sender, Vector2 delta)
    {
        float speed = WJUtils.Pixel2Ngui(-delta.x);
        // Turns by the NGUI-scaled horizontal delta over 7, in degrees about local y; a rightward
        // drag gives a negative turn.
        mTurntable.transform.rotation *= Quaternion.Euler(0, speed / 7.0f, 0);
        if (!mIsMoved)
        {
            HideGetfree();
        }
        mIsMoved = true;
        return false;
    }

    protected void OnClickNextStep()
    {
        Player toPlayer = null;
        // Takes the first selected player; SelectedCharacter clears the others when it marks one.
        for (int i = 0; i < mPlayers.Count; i++)
        {
            if (mPlayers[i].IsSelected)
            {
                toPlayer = mPlayers[i];
                break;
            }
        }

        SetSceneTouchEnable(false);
        toPlayer.ShowHalo(false);
        DispathCharacter(toPlayer);
        Common.PlaySoundEffect("Choose:003");
    }

    protected void OnGoToMainScene()
    {
        HideAds();
        GotoScene("Main");
    }

    protected void SaveChoose(int index)
    {
        // Stores the slot angle InitTurntable restores, plus the chosen player's id.
        Singleton<GameManager>.Instance.SetChooseSceneRotation(index * (360 / CharacterTemplate.Lis("Player").Count));
        Singleton<GameManager>.Instance.SetChoosePlayer(mPlayers[index].Id);
    }

    protected override void OnNotityPurchased()
    {
        base.OnNotityPurchased();
        RefreshPlayers();
        HideGetfree();
    }

    protected override PageNumber GetPageNum()
    {
        return PageNumber.Choose;
    }
}
