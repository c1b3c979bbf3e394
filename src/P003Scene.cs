/*
 * Runs one storybook page as a chain of tweens, delayed Invoke calls and animation-completed
 * callbacks. InitGame finds the scene objects by name, wires up their handlers and then slides the
 * ladder in. When the ladder is dragged into LadderTrigger, P003Trigger calls ToolPosOK. That call
 * snaps the ladder into place, moves the camera, and turns later drags on the same ladder into an
 * upward swipe that extends the second ladder. The rescuer then walks in and climbs, and each
 * climb clip's completion starts the next step. Once all four vine pieces have been cut with the
 * scissors, the kite drops, the rescuer walks to the boy and CompleteGame runs. Delayed steps are
 * named by string in Invoke, InvokeRepeating and CancelInvoke, so renaming those methods breaks
 * them without a compile error.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

/// <summary>
/// Phase flags and counters below are shared between the drag handlers and the tween callbacks, so
/// the order in which they are set matters.
/// </summary>
public class P003Scene : PBase
{
    protected Holoville.HOTween.Path.HOPath HeroGoInPath;
	protected Holoville.HOTween.Path.HOPath HeroUpPath;
	protected Holoville.HOTween.Path.HOPath HeroToPath;

	protected GameObject Boy;
    protected GameObject fireMan;
    protected GameObject firstLadder;
    protected GameObject secondLadder;

    /// <summary>
    /// Counts vine pieces cut; the cutting phase ends exactly when it equals 4, which matches the
    /// four pieces gathered in InitTimbo.
    /// </summary>
    protected int DropTreeNum;

    protected DragObject mDragLadder;
    protected DragObject ToolPartDragObj;

    /// <summary>
    /// Sum of vertical drag deltas in the current touch; OnTouchEnd resets it, so the swipe must
    /// reach mlong within one touch.
    /// </summary>
    protected float currentLong;
    public float mlong = 100f;

	/// <summary>
	/// Becomes true only when the camera has reached the ladder, and false again as soon as the
	/// swipe threshold is crossed, so MoveUpSecondLadder starts once.
	/// </summary>
	protected bool canMoveLong;

    protected GameObject CamEndPos;
    protected GameObject CamLadderPos;
    protected GameObject CamOperatingPos;

    protected GameObject PlaceLadderPos;
    protected GameObject LadderTrigger;

    protected GameObject playerCar;

    protected bool bPlaceLadder;
    protected bool bShowLadder;

    protected ArrowsPrompt3D mArrowPrompt3D;
    protected FingerPromptObject mFingerPrompt;

    protected Sequence seqLadderTool;

    protected GameObject tip;
    protected GameObject fireManDownPos;

    protected List<GameObject> pieceTimbo = new List<GameObject>();

    public GameObject DragObjectCollider;
    /// <summary>
    /// Used only to decide whether the tip is shown: it is shown on a scissors touch before any
    /// piece has been cut.
    /// </summary>
    protected int triggerIndex = 0;


    #region Init and System
	
	protected override void SuperAwake()
	{
		base.SuperAwake();
		
	}
	
	protected override void SuperStart()
	{
		base.SuperStart();
	}	
	
	protected override void InitGame()
    {
        base.InitGame();

        // InitAll must run before GameStart, because GameStart uses Boy and mDragLadder, which
        // InitPath assigns.
        InitAll();
        mFingerPrompt = new FingerPromptObject();
        mArrowPrompt3D = ArrowsPrompt3D.Generate();
        GameStart();
    }


    #endregion

    #region init
    protected virtual void InitAll()
    {
        InitPlayerCar();
        InitKite();
        InitTimbo();
        InitPath();
        InitFireMan();
        InitScissor();
    }

    protected virtual void InitPlayerCar()
    {
        playerCar = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("Art"), "PlayerCar");
        // AddComponent returns the new Entity, and GetComponent fetches that same component to
        // start its looping "face" clip.
        playerCar.AddComponent<Entity>().GetComponent<Entity>().PlayAnimation("face", WrapMode.Loop, 0.1f, 0.9f);
    }

    GameObject Kite;
    Animator kiteDownAni;

    protected virtual void InitKite()
    {
        Kite = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("Art"), "kite");//风筝
        kiteDownAni = Kite.transform.FindChild("kite").GetComponent<Animator>();
        // Speed 0 freezes the kite's Animator; DisShowScissor resumes it after the last cut, and
        // MoveKiteToBoy freezes it again.
        kiteDownAni.speed = 0;
        tip = Kite.transform.FindChild("Tip").gameObject;
    }

    GameObject Scissor;//剪刀
    protected virtual void InitScissor()
    {
        Scissor = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("Art"), "scissors");
        Scissor.AddComponent<Entity>();
        Scissor.GetComponent<Entity>().AnimationSpeed = 1.5f;
        // The scissors stay hidden until ShowScissor runs at the end of the camera move in
        // MoveCameraToSave.
        Scissor.SetActive(false);
    }

    GameObject fireManPos;

    protected virtual void InitFireMan()
    {
        fireManPos = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("Art"), "FireManPos");
        // The rescuer is spawned at fireManPos and kept inactive until FireManClimbTree. Its clip
        // completions drive the climb sequence through FireManAnimationCompleted.
        fireMan = Singleton<GameManager>.Instance.GeneratePlayer(fireManPos).gameObject;
        fireMan.GetComponent<Entity>().OnAnimationCompletedWithName += FireManAnimationCompleted;
        fireMan.SetActive(false);

        fireManDownPos = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("Art"), "FireManDownPos");
    }

    private void InitTimbo()
    {
        // Looks up timbo_01 to timbo_04; because the list is filled in order, index i - 1 is the
        // piece just added.
        for (int i = 1; i <= 4; i++)
        {
            pieceTimbo.Add(WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("timbo"), "timbo_0" + i));
            pieceTimbo[i - 1].GetComponent<P003Trigger>().OnColliderTriggerEnter += OnScissorTriggerKite;
        }
    }

    protected void InitPath()
	{
        HeroGoInPath = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("Art"), "RightPath").GetComponent<Holoville.HOTween.Path.HOPath>();
        HeroUpPath = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("Art"), "UpPath").GetComponent<Holoville.HOTween.Path.HOPath>();
        HeroToPath = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("Art"), "ToPath").GetComponent<Holoville.HOTween.Path.HOPath>();

        CamEndPos = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("Art"), "CamEndPos");
        CamLadderPos = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("Art"), "CamLadderPos");

        LadderTrigger = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("Collider"), "LadderTrigger");
        firstLadder = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("Art"), "ladder");
        secondLadder = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("Art"), "ladder_02");
        mDragLadder = firstLadder.GetComponent<DragObject>();

        // Ladder dragging stays off until GameStart. The three handlers stay subscribed for the
        // whole page; ToolPosOK later adds a fourth for the swipe.
        mDragLadder.enabled = false;
        mDragLadder.OnTouchBegin += OnTouchLadderBegin;
        mDragLadder.OnTouchEnd += OnTouchEnd;
        mDragLadder.OnMoving += OnTouchLadderMoving;
        
        Boy = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("Art"), "CH_Bunny");
        Boy.AddComponent<Entity>();
        Boy.GetComponent<Entity>().OnAnimationCompletedWithName += BoyAnimationCompleted;
        firstLadder = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("Art"), "ladder");
        secondLadder = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("Art"), "ladder_02");
        CamOperatingPos = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("Art"), "CamOperatingPos");
	}
	
	protected virtual void GameStart()
	{
        Boy.GetComponent<Entity>().PlayAnimation("Idle", WrapMode.Loop, 0.1f, 0.9f);

        ShowLadder();
        mDragLadder.enabled = true;
        WJSound2D.StopAllEffect();

	}

    #endregion


    #region Move and animation logic

    /// <summary>
    /// Plays Walk, then tweens the object's world position along the path over time seconds; bFace
    /// also turns it to face along the path. The caller's callback runs when the tween completes.
    /// </summary>
    protected void BoyMove(GameObject boy, Holoville.HOTween.Path.HOPath path, float time, bool bFace, TweenDelegate.TweenCallback callback)
    {
        boy.GetComponent<Entity>().PlayAnimation("Walk", WrapMode.Loop, 0.1f, 0.9f);

        TweenParms parms = new TweenParms();
        if (bFace)
        {
            parms.Prop("position", path.MakePlugVector3Path().OrientToPath())
            .OnComplete(() =>
            {
                boy.GetComponent<Entity>().PlayAnimation("Idle", WrapMode.Loop, 0.1f, 0.9f);
            });
        }
        else
        {
            parms.Prop("position", path.MakePlugVector3Path())
            .OnComplete(() =>
            {
                boy.GetComponent<Entity>().PlayAnimation("Idle", WrapMode.Loop, 0.1f, 0.9f);
            });
        }
        parms.OnComplete(callback);
        HOTween.To(boy.transform, time, parms);
    }

    protected virtual void ShowLadder()
    {
        // The sound is delayed 0.4 s into the 1 s slide-in.
        Invoke("PlayShowToolSound", 0.4f);

        TweenParms parms = new TweenParms();
        // The collider is off while the ladder slides 15 units toward -z, so it cannot be grabbed
        // mid-tween. On completion the collider returns and shaking repeats every 5 s, starting
        // after 1 s.
        firstLadder.GetComponent<BoxCollider>().enabled = false;
        parms.Prop("position", firstLadder.transform.position + new Vector3(0, 0, -15))
            .OnComplete(() =>
            {
                bShowLadder = true;
                InvokeRepeating("ShakeLadder", 1, 5.0f);
                firstLadder.GetComponent<BoxCollider>().enabled = true;
            });

        HOTween.To(firstLadder.transform, 1, parms);
    }

    private void PlayShowToolSound()
    {
        Common.PlaySoundEffect("P003:002");
    }


    protected virtual void ShakeLadder()
    {
        // Each call builds a new yoyo sequence that nudges the ladder by (0.2, 0.1, 0.1) over 0.1
        // s. Six yoyo loops are three out-and-back moves, so the ladder ends where it started.
        seqLadderTool = new Sequence(new SequenceParms().Loops(-1, LoopType.Yoyo));
        seqLadderTool.Append(HOTween.To(firstLadder.transform, 0.1f, new TweenParms().Prop("localPosition", firstLadder.transform.localPosition + new Vector3(0.2f, 0.1f, 0.1f))));
        seqLadderTool.loops = 6;
        seqLadderTool.Play();
    }

    public virtual void ToolPosOK()
    {
        // The ladder stops following the finger, but its drag events still fire; ShowSecondLadder
        // reads them as a swipe. The scissors handlers are attached here so that they are ready
        // before ShowScissor activates the scissors.
        mDragLadder.CanDragMove = false;
        mDragLadder.OnMoving += ShowSecondLadder;
        Scissor.GetComponent<DragObject>().OnTouchBegin += OnTouchScissorBegin;
        Scissor.GetComponent<DragObject>().OnTouchEnd += OnTouchScissorEnd;
        Scissor.GetComponent<DragObject>().OnMoving += OnTouchScissorMoving;
        PlaceLadder();
    }

    protected virtual void PlaceLadder()
    {
        bPlaceLadder = true;
        // Stops further idle shakes; bPlaceLadder also keeps OnTouchEnd from restarting them.
        CancelInvoke("ShakeLadder");
        mArrowPrompt3D.Hide();
        GameObject placeLadderPos = WJUtils.FindGameObjectByNameInAllChildren(LadderTrigger, "PlaceLadderPos");
        mDragLadder.enabled = false;
        TweenParms parms = new TweenParms();
        parms.Prop("position", placeLadderPos.transform.position).OnComplete(() =>
        {
            MoveCameraToLadder();
            Common.PlaySoundEffect("P003:004");
            DragObjectCollider.transform.localPosition += new Vector3(0,0,20);
        });
        HOTween.To(firstLadder.transform, 0.5f, parms);
    }

    protected virtual void MoveCameraToLadder()
    {
        // An empty object 1.5 units above the placed ladder, used only as the target that the
        // finger prompt points toward.
        GameObject endPos = new GameObject();
        endPos.transform.position = firstLadder.transform.position + new Vector3(0, 1.5f, 0);

        // When the camera arrives, the swipe phase opens: LadderTrigger is turned off so it can't
        // fire again, canMoveLong is set and dragging is re-enabled.
        MoveCamera(Camera.main, CamEndPos, CamLadderPos, () =>
        {
            mFingerPrompt.ShowPromptObjectToObject(firstLadder, endPos, new Vector3(0.1f, -0.1f, 0), new Vector3(0.1f, 0, 0), 0.6f);
            LadderTrigger.SetActive(false);
            canMoveLong = true;

            BoyFaceTree();
            mDragLadder.enabled = true;

        }, 1.2f, 0.6f, 1.0f);
    }

    protected virtual void BoyFaceTree()
    {
        TweenParms parms = new TweenParms();
        // Turns the boy to Euler (0, 60, 0) over 1 s.
        parms.Prop("rotation", new Vector3(0, 60, 0));
        HOTween.To(Boy.transform, 1, parms);
    }

    protected virtual void MoveUpSecondLadder()
    {
        // Plays the same sound twice, now and 0.6 s later, during the 2 s extension.
        Invoke("PlayUpSecondSound", 0);
        Invoke("PlayUpSecondSound", 0.6f);

        // Raises the second ladder in local y by the first ladder's y scale times 2.237; for
        // example, a scale of 2 lifts it 4.474 units. Dragging is switched off so no further swipe
        // registers.
        Vector3 pos = secondLadder.transform.localPosition + new Vector3(0, firstLadder.transform.localScale.y * 2.237f, 0);
        mDragLadder.enabled = false;
        TweenParms parms = new TweenParms();
        parms.Prop("localPosition", pos);
        HOTween.To(secondLadder.transform, 2.0f, parms.OnComplete(() =>
        {
            StartCoroutine(FireManClimbTree());
        }));
    }

    private void PlayUpSecondSound()
    {
        Common.PlaySoundEffect("P003:005");
    }

	/// <summary>
	/// Any release clears the swipe total, and before placement it restarts the idle shake.
	/// </summary>
	protected virtual bool OnTouchEnd(DragObject sender)
	{
        currentLong = 0;
        if (!bPlaceLadder)
        {
            InvokeRepeating("ShakeLadder", 1, 5.0f);
        }
        mArrowPrompt3D.Hide();
		return false;
    }


    /// <summary>
    /// Grabbing the ladder hides the finger prompt and stops the shake. It shows the arrow at
    /// LadderTrigger, offset 1.1 units down and 0.2 in z.
    /// </summary>
    protected virtual bool OnTouchLadderBegin(DragObject sender)
    {
        mFingerPrompt.HidePrompt();
        CancelInvoke("ShakeLadder");
        mArrowPrompt3D.Show(this.LadderTrigger, new Vector3(0, -1.1f, 0.2f));
        Common.PlaySoundEffect("P003:003");
        return false;
    }

    protected virtual bool OnTouchLadderMoving(DragObject sender, Vector2 delta)
    {
        // Runs after every drag step, so the ladder is pulled back into the allowed box before the
        // next frame.
        LimitLadderMove();
        return false;
    }

    private bool OnTouchScissorBegin(DragObject sender)
    {
        if (triggerIndex == 0)
        {
            ShowTip(tip);
        }

        // The repeating "cut" hint is paused while the scissors are held. OnTouchScissorEnd
        // restarts it after 5 s and then every 5 s.
        CancelInvoke("RepeatCut");
        Scissor.GetComponent<Entity>().PlayAnimation("cut", WrapMode.Loop, 0.1f, 0.9f);
        Common.PlaySoundEffect("P003:009");

        TweenParms parms = new TweenParms();
        parms.Prop("localRotation", new Vector3(2.5f, 72.5f, -69.6f));
        HOTween.To(Scissor.transform, 0.5f, parms);
        return false;
    }

    private bool OnTouchScissorEnd(DragObject sender)
    {
        mArrowPrompt3D.Hide();
        HideTip(tip);
        InvokeRepeating("RepeatCut", 5, 5);
        Scissor.GetComponent<Entity>().PlayAnimation("cut", WrapMode.Once, 0.1f, 0.9f);
        Common.StopSoundEffect("P003:009");
        return false;
    }

    private bool OnTouchScissorMoving(DragObject sender, Vector2 delta)
    {
        return false;
    }

    /// <summary>
    /// Turns off the touched piece's collider and adds a Rigidbody, so that Unity physics makes it
    /// fall. It then emits the "timbo_done" particles for 0.3 s.
    /// </summary>
    private void OnScissorTriggerKite(GameObject go)
    {
        Common.PlaySoundEffect("P003:010");
        go.GetComponent<MeshCollider>().enabled = false;
        go.AddComponent<Rigidbody>();

        ParticleControl pc = ParticleControl.Generate(go, Vector3.zero, "timbo_done");
        pc.EmitTime = 0.3f;
        pc.IsAutoDestroy = true;

        triggerIndex++;
        DropTreeNum++;

        HideTip(tip);

        // Disables every remaining piece's collider; WaitForScissorTrigger turns back on the
        // colliders of the pieces not yet cut 0.5 s later, so one swipe cannot count several
        // contacts at once.
        foreach (GameObject timboPiece in pieceTimbo)
        {
            if (timboPiece)
            {
                timboPiece.GetComponent<MeshCollider>().enabled = false;
            }
           
        }
        
        // The fourth cut plays the closing sounds, and 1 s later DisShowScissor drops the kite and
        // moves on.
        if (DropTreeNum == 4)
        {
            Common.PlaySoundEffect("P003:011");
            Common.PlaySoundEffect("P003:011_01");
            Common.StopSoundEffect("P003:009");
            Invoke("DisShowScissor", 1);
        }
        Invoke("WaitForScissorTrigger", 0.5f);
    }
  
    private void WaitForScissorTrigger()
    {
        foreach (GameObject timboPiece in pieceTimbo)
        {
            if (timboPiece && !timboPiece.GetComponent<Rigidbody>())
            {
                timboPiece.GetComponent<MeshCollider>().enabled = true;
            }
        }
    }

	protected void LimitLadderMove()
	{
		// Keeps the ladder inside x 2.9–9.7, y 1.6–7.2 and z 117–125; for example, a drag to x =
		// 12 is set back to 9.7.
		firstLadder.transform.position = new Vector3(
			Mathf.Clamp(firstLadder.transform.position.x, 2.9f, 9.7f),
			Mathf.Clamp(firstLadder.transform.position.y, 1.6f, 7.2f),
            Mathf.Clamp(firstLadder.transform.position.z, 117, 125));
	}

    /// <summary>
    /// Adds each drag's vertical delta; downward moves subtract. With mlong 100, deltas of 30, 40
    /// and 35 reach 105 on the third move and start the extension.
    /// </summary>
    protected virtual bool ShowSecondLadder(DragObject sender, Vector2 delta)
    {
		if(!canMoveLong)
			return false;
		
        currentLong += delta.y;
        if (currentLong >= mlong)
        {
			canMoveLong = false;
            MoveUpSecondLadder();
		}
		return false;
     }

    /// <summary>
    /// Waits 1 s, then shows the rescuer and walks it along HeroGoInPath for 2 s with footsteps
    /// every 0.5 s. After 0.1 s it starts the first climb clip.
    /// </summary>
    protected virtual IEnumerator FireManClimbTree()
    {
        yield return new WaitForSeconds(1);
        fireMan.SetActive(true);
        InvokeRepeating("PlayWalkSound",0.1f, 0.5f);
        BoyMove(fireMan, HeroGoInPath, 2, true, () =>
        {
            CancelInvoke("PlayWalkSound");
            fireMan.GetComponent<Entity>().PlayAnimation("Idle", WrapMode.Loop, 0.1f, 0.9f);
            Invoke("WaitForClimbe", 0.1f);
        });
       yield return new WaitForSeconds(2.5f);
    }

    protected void WaitForClimbe()
    {
        fireMan.GetComponent<Entity>().PlayAnimation("cclimb_001", WrapMode.Once, 0.1f, 0.9f);
    }
    /// <summary>
    /// Started when cclimb_001 completes. The camera move and a 4 s tween along HeroUpPath run
    /// together, and cclimb_003 plays at the top.
    /// </summary>
    protected virtual void ClimbeUp()
    {
        TweenParms parms = new TweenParms();
        MoveCameraToSave();
        InvokeRepeating("PlayWalkSound",0.1f, 0.5f);
        parms.Prop("position", HeroUpPath.MakePlugVector3Path())
        .OnComplete(() =>
            {
                fireMan.GetComponent<Entity>().PlayAnimation("cclimb_003", WrapMode.Once, 0.1f, 0.9f);
            });
        HOTween.To(fireMan.transform, 4, parms);
    }

    protected void PlayWalkSound()
    {
        Common.PlaySoundEffect("P003:006");
    }

    /// <summary>
    /// Chains the climb: the end of cclimb_001 loops cclimb_002 and starts the path, cclimb_002
    /// leads to cclimb_003 after 3 s, and cclimb_003 returns to Idle and stops the footsteps.
    /// </summary>
    protected virtual void FireManAnimationCompleted(string name, Entity entity)
    {
        if (name == "cclimb_001")
        {
            entity.GetComponent<Entity>().PlayAnimation("cclimb_002", WrapMode.Loop, 0.1f, 0.9f);
            ClimbeUp();
        }
        if (name == "cclimb_002")
        {
            Invoke("WaitForClimbe003", 3);
        }
        if (name == "cclimb_003")
        {
            fireMan.GetComponent<Entity>().PlayAnimation("Idle", WrapMode.Loop, 0.1f, 0.9f);
            CancelInvoke("PlayWalkSound");
        }
    }

    protected virtual void BoyAnimationCompleted(string name, Entity entity)
    {
        if (name == "Happy")
        {
            Boy.GetComponent<Entity>().PlayAnimation("Idle", WrapMode.Loop, 0.1f, 0.9f);
        }
    }

    protected void WaitForClimbe003()
    {
        fireMan.GetComponent<Entity>().PlayAnimation("cclimb_003", WrapMode.Once, 0.1f, 0.9f);
    }

    /// <summary>
    /// Moves the camera from CamLadderPos to CamOperatingPos; the scissors appear only on arrival.
    /// </summary>
    protected virtual void MoveCameraToSave()
    {
        MoveCamera(Camera.main, CamLadderPos, CamOperatingPos, () =>
        {
            ShowScissor();

        }, 6, 0.6f, 1.0f);
    }

    /// <summary>
    /// Over 1 s, the scissors turn, move to a fixed world point and grow by 0.4 on each axis. On
    /// arrival the cut hint repeats every 5 s, starting after 3 s.
    /// </summary>
    private void ShowScissor()
    {
        Scissor.SetActive(true);
        Invoke("PlayToolSound", 0.3f);
        TweenParms parms = new TweenParms();
        parms.Prop("localRotation", new Vector3(-0.33f, -5f, -5f));
        parms.Prop("position", new Vector3(5.9f, 5.5f, 117.35f)).OnComplete(() =>
        {
            InvokeRepeating("RepeatCut", 3, 5);
            Common.PlaySoundEffect("P003:007");
        });
        parms.Prop("localScale", Scissor.transform.localScale + new Vector3(0.4f,0.4f,0.4f));
        HOTween.To(Scissor.transform, 1, parms);
    }

    private void PlayToolSound()
    {
        Common.PlaySoundEffect("P003:008");
    }

    private void RepeatCut()
    {
        Scissor.GetComponent<Entity>().PlayAnimation("cut", WrapMode.Once, 0.1f, 0.9f);
    }

    /// <summary>
    /// Runs 1 s after the fourth cut. It resumes the kite animation and starts the return, disables
    /// scissors dragging, and drops the scissors 9 units over 2.5 s.
    /// </summary>
    private void DisShowScissor()
    {
        kiteDownAni.speed = 1;
        MoveKiteToBoy();
        Scissor.GetComponent<DragObject>().enabled = false;
        TweenParms parms = new TweenParms();
        parms.Prop("position", Scissor.transform.position - new Vector3(0, 9, 0));
        HOTween.To(Scissor.transform, 2.5f, parms.OnComplete(() =>
        {
        }));
    }

    /// <summary>
    /// Tweens the main camera back to CamEndPos's position and rotation over 2 s.
    /// </summary>
    protected virtual void MoveCameraReturnToLadder()
    {
        TweenParms parms = new TweenParms();
        parms.Prop("position", CamEndPos.transform.position);
        parms.Prop("rotation", CamEndPos.transform.rotation);
        HOTween.To(Camera.main.transform, 2, parms);
    }

    /// <summary>
    /// Tweens the main camera to KiteDownPos over 4.55 s. On completion it freezes the kite
    /// animation and starts the rescuer's walk to the boy.
    /// </summary>
    private void MoveKiteToBoy()
    {
        GameObject KiteDownPos = WJUtils.FindGameObjectByName(GameObject.Find("Art"), "KiteDownPos");
        TweenParms parms = new TweenParms();
        parms.Prop("position", KiteDownPos.transform.position);
        HOTween.To(Camera.main.transform, 4.55f, parms.OnComplete(() =>
        {
            FireManMoveToBoy();
            kiteDownAni.speed = 0;
            Common.PlaySoundEffect("P003:012");
        }));
    }

    protected virtual void FireManMoveToBoy()
    {
        InvokeRepeating("PlayWalkSound", 0.1f, 0.5f);
        // Reparents the rescuer under fireManDownPos and zeroes its local position, so that the
        // walk starts from that point whatever its place after the climb.
        fireMan.transform.parent = fireManDownPos.transform;
        fireMan.transform.localPosition = Vector3.zero;
        // On arrival the boy plays Happy with a mood box, a second sound follows at 2 s, and
        // CompleteGame runs at 3 s.
        BoyMove(fireMan, HeroToPath, 2, true, () =>
        {
            CancelInvoke("PlayWalkSound");
            fireMan.GetComponent<Entity>().PlayAnimation("Idle", WrapMode.Loop, 0.1f, 0.9f);
            Boy.GetComponent<Entity>().PlayAnimation("Happy", WrapMode.Loop, 0.1f, 0.9f);
            Moodbox.ShowMoodbox(Boy, MoodType.moodGood);
            Common.PlaySoundEffect("P003:013");
            Invoke("WaitForPlaySound014", 2);
            Invoke("CompleteGame", 3);
        });
    }

    protected void WaitForPlaySound014()
    {
        Common.PlaySoundEffect("P003:014");
    }

    /// <summary>
    /// Fades the tip's material colour to opaque white over 0.3 s; HideTip fades it to zero alpha
    /// instead.
    /// </summary>
    protected void ShowTip(GameObject tip)
    {
        HOTween.To(tip.renderer.material, 0.3f, "color", Color.white);
    }

    protected void HideTip(GameObject tip)
    {
        HOTween.To(tip.renderer.material, 0.3f, "color", new Color(1, 1, 1, 0));
    }

    #endregion

    protected override PageNumber GetPageNum()
    {
        return PageNumber.P003;
    }
}

/// <summary>
/// Placed on LadderTrigger and on each vine piece; the names of both colliders decide which branch
/// reacts.
/// </summary>
public class P003Trigger : MonoBehaviour
{
    public event P003Trigger.TriggerEnter OnColliderTriggerEnter;
    private P003Scene Scene;
    void Awake()
    {
        // Requires an object named "PBase" carrying a P003Scene to exist when this component
        // wakes.
        Scene = GameObject.Find("PBase").GetComponent<P003Scene>();
    }
    void OnTriggerEnter(Collider other)
    {
        // The ladder branch calls the scene directly, while the vine branch raises an event that
        // P003Scene subscribes to in InitTimbo.
        if (other.gameObject.name.Contains("ladder") && this.gameObject.name.Contains("LadderTrigger"))
        {
            Scene.ToolPosOK();
        }
        if (this.gameObject.name.Contains("timbo") && other.gameObject.name.Contains("scissors"))
        {
            // The null check skips the call when no handler is attached.
            if (OnColliderTriggerEnter != null)
                OnColliderTriggerEnter(this.gameObject);
        }
    }

    public delegate void TriggerEnter(GameObject piece);
}
