/*
 * Runs one story page where the player clears two rock piles and then tidies up the pieces.
 * InitGame finds the scene objects and gives each rock piece physics and drag handlers. It then
 * slides the breaker machine in. Update calls ShakeCamera each frame, which starts the timed
 * CrushPieceStone01/02 loops while the machine is held near an uncrushed pile (CrushStone decides
 * this). Once both piles are broken, CompleteCrushStone moves the camera and lets the six pieces
 * be dragged to their slots. Placing the sixth piece sends the helper walking to the workers and
 * calls CompleteGame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class P001Scene : PBase
{
    /// <summary>
    /// Breaker machine the player drags. Its OnMoving runs CrushStone, and its touch begin and end
    /// start and stop the crushing state.
    /// </summary>
    DragItem stoneTool;

    GameObject workerMan01;
    GameObject workerMan02;
    GameObject stoneCenter01;
    GameObject stoneCenter02;
    GameObject stonePlacePos;

    ArrowsPrompt3D mArrowPrompt3D01;
    ArrowsPrompt3D mArrowPrompt3D02;

    FingerPromptObject mFingerPrompt;

    /// <summary>
    /// Set once pile 1 or pile 2 is fully crushed. CrushStone then ignores that pile, so it cannot
    /// be chosen again.
    /// </summary>
    bool bCrushStone01 = false;
    bool bCrushStone02 = false;
    /// <summary>
    /// Shared by both piles: true between the release of a pile's first piece and the release of
    /// its other two.
    /// </summary>
    bool bCrushStone = false;

    /// <summary>
    /// CrushStone sets this from the machine's screen distance to the piles. Update passes it to
    /// ShakeCamera every frame while the machine is shown.
    /// </summary>
    bool bShakeCamera = false;

    bool bShowTool = false;
    /// <summary>
    /// Guards ShakeCamera so the crushing InvokeRepeating starts only once per engagement. It is
    /// cleared when shaking stops.
    /// </summary>
    public bool bToolEnter = false;

    /// <summary>
    /// 0 until the machine first comes near a pile, then 1 or 2. It selects the pile in StoneIDMap,
    /// and any nonzero value stops the arrow prompts from showing again.
    /// </summary>
    int stoneID = 0;
    /// <summary>
    /// Number of pieces sent toward their slots, 1 to 6. It is raised when a placement tween
    /// starts, and HideLittleStone uses it to choose which rubble to fade.
    /// </summary>
    public int moveStoneIndex = 0;
    /// <summary>
    /// Number of fully crushed piles; reaching 2 ends the crushing phase.
    /// </summary>
    public int stoneCount = 0;

    /// <summary>
    /// Counts placement tweens that have finished, unlike moveStoneIndex, which counts at their
    /// start.
    /// </summary>
    public int stonePosIndex = 0;

    /// <summary>
    /// Seconds of crushing added up by CrushRecordTime. Both piles share it; it is reset after a
    /// full crush and, with bCrushStone, when the machine moves on to the other pile.
    /// </summary>
    public float crushTime = 0;

    /// <summary>
    /// Looping camera shake. It starts as an empty Sequence so ShakeCamera can read its state
    /// before it builds the real loop.
    /// </summary>
    Sequence seqStoneTool;

    List<GameObject> stones01 = new List<GameObject>();
    List<GameObject> stones02 = new List<GameObject>();

    List<GameObject> windMill = new List<GameObject>();
    List<GameObject> littleStone = new List<GameObject>();

    GameObject fireMan;
    GameObject crushStonePos;

    List<Transform> fireManPos01 = new List<Transform>();
    List<Transform> fireManPos02 = new List<Transform>();

    /// <summary>
    /// Pile number 1 or 2 mapped to its three pieces, in the order "01", "02", "03".
    /// </summary>
    Dictionary<int, List<GameObject>> StoneIDMap = new Dictionary<int, List<GameObject>>();
    Dictionary<int, GameObject> StonePosIDMap = new Dictionary<int, GameObject>();

    /// <summary>
    /// Piece mapped to an ID of 1..6 (pile 1 gets 1–3, pile 2 gets 4–6). The ID minus one indexes
    /// stonesPos and bLimitMove.
    /// </summary>
    Dictionary<GameObject, int> PiecesStoneIDMap = new Dictionary<GameObject, int>();
    Dictionary<GameObject, bool> BLimitStoneIDMap = new Dictionary<GameObject, bool>();

    List<GameObject> stonesPos = new List<GameObject>();

    /// <summary>
    /// True while a piece is held inside the pile-area box. LimitAllStone reads pile 1 at 0–2 and
    /// pile 2 at 3–5. All six start true, so the interleaved add order in InitPos changes no value.
    /// </summary>
    List<bool> bLimitMove = new List<bool>();

    /// <summary>
    /// Point where the clean-up particles appear after the sixth piece is placed.
    /// </summary>
    GameObject cleanPos;
    /// <summary>
    /// Emitter switched on and off together with the camera shake; it is assigned in the scene
    /// because it is public.
    /// </summary>
    public ParticleEmitter crushStoneEffect;

    protected override void SuperAwake()
    {
        base.SuperAwake();
    }
    protected override void SuperStart()
    {
        base.SuperStart();
    }
    /// <summary>
    /// InitAll must run first, because every later step uses the objects it finds.
    /// </summary>
    protected override void InitGame()
    {
        base.InitGame();

        InitAll();

        mArrowPrompt3D01 = ArrowsPrompt3D.Generate();
        mArrowPrompt3D02 = ArrowsPrompt3D.Generate();
        mFingerPrompt = new FingerPromptObject();

        seqStoneTool = new Sequence();

        MoveCameraToCrushStonePos();
    }

    /// <summary>
    /// 初始化场景物体
    /// </summary>
    protected void InitAll()
    {
        // Order matters: InitPos fills stones01/02, stonesPos and StoneIDMap, which
        // InitStonesComponents and StonePlacePos then read.
        InitOthers();
        InitPos();

        InitFireMan();
        InitWorkerMan();

        InitStonesComponents(1);
        InitStonesComponents(2);

        StonePlacePos();
    }

    /// <summary>
    /// 初始化碎石工具和圆环碎石队列
    /// </summary>
    protected void InitOthers()
    {
        // The Entity is added so ShakeStoneTool can play and stop the machine's "open" animation.
        stoneTool = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("Art"), "machineStone").GetComponent<DragItem>();
        stoneTool.gameObject.AddComponent<Entity>();
        stoneCenter01 = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("hinderStoneAll01"), "center");
        stoneCenter02 = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("hinderStoneAll02"), "center");

        stonePlacePos = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("Art"), "StonePlacePos");
        crushStonePos = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("Art"), "CrushStonePos");
        cleanPos = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("Art"), "CleanPos");

        // Two windmills, found as "SC_BU_House_14_01" and "_02", loop their animation for the
        // whole page.
        for (int i = 1; i <= 2; i++)
        {
            windMill.Add(WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("Art"), "SC_BU_House_14_0"+i));
            windMill[i - 1].AddComponent<Entity>().PlayAnimation("SC_BU_House_14", WrapMode.Loop , 0.9f, 0.9f);
        }

        GameObject Rock = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("Art"), "Rock");
        // Rubble pieces are stored in child order. HideLittleStone reads indices 0–10, so Rock
        // needs at least eleven children.
        for (int i = 1; i <= Rock.transform.childCount; i++)
        {
            littleStone.Add(Rock.transform.GetChild(i - 1).transform.gameObject);
        }
    }

    /// <summary>
    /// 初始化站场工人
    /// </summary>
    protected void InitWorkerMan()
    {
        workerMan01 = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("Missions_01"), "CH_Worker01");
        workerMan01.AddComponent<Entity>(); 

        workerMan02 = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("Missions_01"), "CH_Worker02");
        workerMan02.AddComponent<Entity>();
        
    }

    /// <summary>
    /// 初始化碎石位置、火人位置和圆环碎石字典
    /// </summary>
    protected void InitPos()
    {
        // Each pile group holds pieces named "01" to "03". Pile 1 gets IDs 1–3 and pile 2 gets IDs
        // 4–6.
        for (int i = 1; i <= 3; i++)
        {
            stones01.Add(WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("hinderStoneAll01"), "0" + i));
            bLimitMove.Add(true);

            stones02.Add(WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("hinderStoneAll02"), "0" + i));
            bLimitMove.Add(true);

            PiecesStoneIDMap.Add(stones01[i - 1], i);
            PiecesStoneIDMap.Add(stones02[i - 1], i + 3);
        }

        // Path points under fireManPos01 are collected here.
        for (int i = 1; i <= 3; i++)
        {
            fireManPos01.Add(WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("fireManPos01"), "P0" + i).transform);

            BLimitStoneIDMap.Add(stones01[i - 1], bLimitMove[i - 1]);
            BLimitStoneIDMap.Add(stones02[i - 1], bLimitMove[i + 2]);
        }

        // Two path points the helper walks along in FiremanMoveToWorker.
        for (int i = 1; i <= 2; i++)
        {
            fireManPos02.Add(WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("fireManPos02"), "P0" + i).transform);
        }

        // Six target slots, one per piece ID; slot i-1 receives the piece with ID i.
        for (int i = 1; i <= 6; i++)
        { 
            stonesPos.Add(WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("StonePos"), "0" + i));
        }

        StoneIDMap.Add(1, stones01);
        StoneIDMap.Add(2, stones02);
    }

    /// <summary>
    /// 初始化火人
    /// </summary>
    protected void InitFireMan()
    {
        GameObject fireManPos = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("Art"), "FireManPos");
        // The helper comes from GameManager at FireManPos. Later code relies on it having an
        // Entity component.
        fireMan = Singleton<GameManager>.Instance.GeneratePlayer(fireManPos).gameObject;
    }

    /// <summary>
    /// 初始化碎石组件
    /// </summary>
    /// <param name="ID">碎石组</param>
    protected void InitStonesComponents(int ID)
    {
        foreach (var item in StoneIDMap[ID])
        {
            // Unity needs a convex collider for a mesh that becomes non-kinematic. Pieces start
            // kinematic and very heavy, so they stay in the pile until crushing releases them.
            item.AddComponent<MeshCollider>().convex = true;
            item.AddComponent<Rigidbody>();
            item.GetComponent<Rigidbody>().isKinematic = true;
            item.GetComponent<Rigidbody>().mass = 10000;
            item.GetComponent<Rigidbody>().angularDrag = 0;

            item.GetComponent<Rigidbody>().interpolation = RigidbodyInterpolation.Extrapolate;
            item.GetComponent<Rigidbody>().collisionDetectionMode = CollisionDetectionMode.ContinuousDynamic;

            // Dragging stays disabled until CanDragAllPiecesStone. Crushing turns physics on
            // earlier, but the player can't grab the pieces yet.
            item.AddComponent<DragItem>();

            // The DragItem touch effects are zeroed so grabbing a piece doesn't lift, tilt or
            // scale it.
            item.GetComponent<DragItem>().TouchEffectPositionBy.y = 0.0f;
            item.GetComponent<DragItem>().TouchEffectRotationBy.z = 0.0f;
            item.GetComponent<DragItem>().TouchEffectScaleBy.x = 0.0f;
            item.GetComponent<DragItem>().TouchEffectScaleBy.y = 0.0f;

            item.GetComponent<DragItem>().enabled = false;

            item.GetComponent<DragItem>().OnMoving += MoveCrushedStone;
            item.GetComponent<DragItem>().OnTouchEnd += TouchCrushedStoneEnd;
            item.GetComponent<DragItem>().OnMoveEnd += TouchCrushedStoneGoBack;
            item.GetComponent<DragItem>().OnTouchBegin += TouchCrushedStoneStart;
        }
    }

    /// <summary>
    /// 动画镜头切换
    /// </summary>
    protected void MoveCameraToCrushStonePos()
    {
        // Handlers are attached after ShowStoneTool starts the slide-in. The machine can't be
        // dragged until that tween completes anyway.
        RandomBehavior();

        fireMan.GetComponent<Entity>().PlayAnimation("Idle", WrapMode.Loop, 0.9f, 0.9f);

        ShowStoneTool();

        stoneTool.OnTouchBegin += TouchStoneToolStart;
        stoneTool.OnTouchEnd += TouchStoneToolEnd;       
    }

    /// <summary>
    /// 随机动画行为
    /// </summary>
    protected void RandomBehavior()
    {
        workerMan01.GetComponent<Entity>().PlayAnimation("Idle", WrapMode.Loop, 0.9f, 0.9f);
        // After each one-shot Smile finishes, the completion handler puts the worker back into its
        // idle loop.
        workerMan01.GetComponent<Entity>().OnAnimationCompletedWithName += Worker01SmilePlayIdle;

        workerMan02.GetComponent<Entity>().OnAnimationCompletedWithName += Worker02SmilePlayIdle;
        workerMan02.GetComponent<Entity>().PlayAnimation("Idle", WrapMode.Loop, 0.9f, 0.9f);

        // Worker 1 smiles every 5 s starting at 5 s, and worker 2 every 5 s starting at 8 s, so
        // their smiles are 3 s apart.
        InvokeRepeating("Worker01Smile", 5f, 5f);
        InvokeRepeating("Worker02Smile", 8f, 5f);

    }

    protected void Worker01SmilePlayIdle(string name, Entity entity)
    {
        entity.PlayAnimation("Idle", WrapMode.Loop, 0.9f, 0.9f);
    }

    protected void Worker02SmilePlayIdle(string name, Entity entity)
    {
        entity.PlayAnimation("Idle", WrapMode.Loop, 0.9f, 0.9f);
    }

    protected void Worker01Smile()
    {
        workerMan01.GetComponent<Entity>().PlayAnimation("Smile", WrapMode.Once, 0.9f, 0.9f);
    }

    protected void Worker02Smile()
    {
        workerMan02.GetComponent<Entity>().PlayAnimation("Smile", WrapMode.Once, 0.9f, 0.9f);
    }

    protected void MoveCameraToMoveStonePos()
    {
        GameObject moveStonePos = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("Art"), "MoveStonePos");

        // When the camera arrives, a finger prompt shows the drag from the first piece to the
        // place area, and all six pieces become draggable.
        MoveCamera(Camera.main, crushStonePos, moveStonePos, () =>
            {
                Common.PlaySoundEffect("P001:008");

                mFingerPrompt.ShowPromptObjectToObject(stones01[0], stonePlacePos, new Vector3(0.06f, -0.07f, 0f),
               new Vector3(0.06f, -0.08f, 0f), 0.6f);
                CanDragAllPiecesStone();
            }, 1.2f, 0.6f);
    }

    protected void MoveCameraToWorker()
    {
        GameObject camStartPos = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("Art"), "CamStartPos");

        MoveCamera(Camera.main, crushStonePos, camStartPos, () =>
        {
            // Each worker turns on y by its own angle: 35 for worker 1 and 33 for worker 2.
            RotateWorker(workerMan01, 35);
            RotateWorker(workerMan02, 33);

            FiremanMoveToWorker();
        }, 1.2f, 0.6f);
    }

    protected void FiremanMoveToWorker()
    {
        // A footstep plays every 0.5 s until the path callback cancels it.
        InvokeRepeating("PlayWalkSound", 0.1f, 0.5f);

        fireMan.GetComponent<Entity>().PlayAnimation("Walk", WrapMode.Loop, 0.9f, 0.9f);
        MoveToPaths(fireMan, fireManPos02, 2f, () =>
        {
            CancelInvoke("PlayWalkSound");

            fireMan.GetComponent<Entity>().PlayAnimation("Idle", WrapMode.Loop, 0.9f, 0.9f);
            // The page completes 2 s after the helper stops.
            Invoke("CompleteGame", 2f);
        });
    }

    protected void PlayWalkSound()
    {
        Common.PlaySoundEffect("P003:006");
    }

    /// <summary>
    /// 设置工人动画和方位
    /// </summary>
    /// <param name="worker">工人</param>
    /// <param name="angle">旋转到的角度</param>
    protected void RotateWorker(GameObject worker, float angle)
    {

        // Walk plays while turning. The Smile that follows is WrapMode.Once, so the completion
        // handler from RandomBehavior returns the worker to idle.
        worker.GetComponent<Entity>().PlayAnimation("Walk", WrapMode.Loop, 0.9f, 0.9f);

        TweenParms parms = new TweenParms();

        // The target is the current y angle plus the given angle, over 1 s. MoveCameraToWorker
        // calls this for both workers, whose turns end together; worker 2's completion alone
        // makes both smile and show their mood.
        parms.Prop("rotation", worker.transform.localEulerAngles + new Vector3(0,angle,0)).OnComplete(() =>
        {
            if (worker != workerMan02) return;
            workerMan01.GetComponent<Entity>().PlayAnimation("Smile", WrapMode.Once, 0.9f, 0.9f);
            workerMan02.GetComponent<Entity>().PlayAnimation("Smile", WrapMode.Once, 0.9f, 0.9f);

            Moodbox.ShowMoodbox(workerMan01, MoodType.moodGood);
            Moodbox.ShowMoodbox(workerMan02, MoodType.moodGood);
            Common.PlaySoundEffect("P001:011");
        }
            );

        HOTween.To(worker.transform, 1, parms);
    }

    /// <summary>
    /// 显示碎岩机
    /// </summary>
    protected void ShowStoneTool()
    {
        stoneTool.gameObject.SetActive(true);
        // Dragging stays off during the 2 s slide of 20 units along z; the tween's completion
        // turns it on.
        stoneTool.gameObject.GetComponent<DragItem>().enabled = false;

        // The arrival sound is timed at 1.6 s, near the end of the 2 s slide.
        Invoke("PlayShowToolSound", 1.6f);

        TweenParms parms = new TweenParms();

        parms.Prop("position", stoneTool.gameObject.transform.position + new Vector3(0, 0, 20));
        parms.OnComplete(() =>
        {
            stoneTool.gameObject.GetComponent<DragItem>().enabled = true;
            // Idle jitter every 5 s. bShowTool turns on the per-frame camera-shake check and the z
            // clamp.
            InvokeRepeating("ShakeMachine", 1f, 5f);
            bShowTool = true;

            Common.PlaySoundEffect("P001:003");
        }
        );

        HOTween.To(stoneTool.gameObject.transform, 2, parms);

        // CrushStone is subscribed each time this method runs.
        stoneTool.OnMoving += CrushStone;
    }

    private void PlayShowToolSound()
    {
        Common.PlaySoundEffect("P001:002");
    }

    /// <summary>
    /// 隐藏碎岩机
    /// </summary>
    protected void DisShowStoneTool()
    {
        // bShowTool is cleared first so LimitStoneTool stops holding the machine to z -106..-100
        // while it slides 20 units back.
        bShowTool = false;
        stoneTool.gameObject.GetComponent<DragItem>().enabled = false;

        TweenParms parms = new TweenParms();

        parms.Prop("position", stoneTool.gameObject.transform.position + new Vector3(0, 0, -20));
        parms.OnComplete(() =>
        {
            // The idle jitter is cancelled only once the machine has slid out, just before it is
            // deactivated.
            CancelInvoke("ShakeMachine");
            stoneTool.gameObject.SetActive(false);
        }
        );

        HOTween.To(stoneTool.gameObject.transform, 2, parms);
    }

    private void Update()
    {
        // Runs every frame, before and after crushing, so pieces pushed by physics stay in their
        // boxes.
        LimitAllStone();

        // Camera shake and the machine clamp apply only while the machine is shown.
        if (bShowTool)
        {
            LimitShakeCamera();
        }

        if (bShowTool)
        {
            LimitStoneTool();
        }
    }

    protected void LimitAllStone()
    {
        for (int i = 1; i <= 3; i++)
        {
            LimitMoveCrushStone(stones01[i - 1], bLimitMove[i - 1]);
            LimitMoveCrushStone(stones02[i - 1], bLimitMove[i + 2]);
        }
    }

    /// <summary>
    /// 碎石移动范围限制
    /// </summary>
    protected void LimitMoveCrushStone(GameObject stone, bool bLimit)
    {
        // Pieces still in the pile area are kept in a tight box; placed pieces use a wider one.
        if (bLimit)
        {
            // && binds tighter than ||, so this fires when x > -5 and y > 2, or when y > 5. The
            // check runs before the clamp below pulls the piece back, so it fires only on the
            // frame the piece crosses the edge. Dragging is dropped and gravity takes over until
            // WaitForMove re-enables it.
            if (stone.GetComponent<DragItem>() && stone.transform.position.x > -5f && stone.GetComponent<DragItem>() && stone.transform.position.y > 2f ||stone.transform.position.y > 5f)
            {
                stone.GetComponent<DragItem>().enabled = false;
                stone.GetComponent<Rigidbody>().isKinematic = false;
                StartCoroutine(WaitForMove(stone));
            }
            // Pile-area box: x -11.5..-5, y 0.3..5, z -100..-95.
            stone.transform.position = new Vector3(Mathf.Clamp(stone.transform.position.x, -11.5f, -5), Mathf.Clamp(stone.transform.position.y, 0.3f, 5), Mathf.Clamp(stone.transform.position.z, -100f, -95f));
  
        }
        else
        {
            // Box for pieces already sent to a slot: x -8..5, y -0.1..5, z -105..-95.
            stone.transform.position = new Vector3(Mathf.Clamp(stone.transform.position.x, -8f, 5f), Mathf.Clamp(stone.transform.position.y, -0.1f, 5f), Mathf.Clamp(stone.transform.position.z, -105f, -95f));
        }

    }

    protected IEnumerator WaitForMove(GameObject stone)
    {
        // Two seconds lets the released piece fall before the player can grab it again.
        yield return new WaitForSeconds(2.0f);
        stone.GetComponent<DragItem>().enabled = true;
    }

    /// <summary>
    /// 镜头抖动的位置限制
    /// </summary>
    protected void LimitShakeCamera()
    {
        ShakeCamera(bShakeCamera);
    }

    /// <summary>
    /// 碎岩机移动范围的限制
    /// </summary>
    protected void LimitStoneTool()
    {
        // Only z is limited, so the machine moves freely on screen but stays within that depth
        // band.
        stoneTool.gameObject.transform.position = new Vector3(stoneTool.gameObject.transform.position.x, stoneTool.gameObject.transform.position.y
                                            , Mathf.Clamp(stoneTool.gameObject.transform.position.z, -106f, -100f));
    }

    /// <summary>
    /// 碎石移动
    /// </summary>
    protected bool MoveCrushedStone(DragObject obj, Vector2 delta)
    {
        DragItem item = obj as DragItem;

        // A move counts only when the drag heads right (delta.x > 0) and the piece is within 230
        // screen pixels of the place area.
        if (delta.x > 0f)
        {
            if (WJUtils.QueryDistanceInScreen(item.gameObject, stonePlacePos) <230)
            {
                // Turning off the drag ends the player's control of this piece so it can't be sent
                // again.
                item.enabled = false;

                // The piece moves to the wider clamp box so LimitAllStone doesn't pull it back
                // while it travels to its slot.
                bLimitMove[PiecesStoneIDMap[item.gameObject] - 1] = false;

                TweenParms parms = new TweenParms();
                parms.Prop("position", stonesPos[PiecesStoneIDMap[item.gameObject] - 1].transform.position);
                parms.OnComplete(() =>
                    {
                        // When the tween ends, the piece is parented under its slot so it stays
                        // there.
                        item.transform.parent = stonesPos[PiecesStoneIDMap[item.gameObject] - 1].transform;

                        stonePosIndex++;

                        Common.PlaySoundEffect("P001:010");
                    }
                );

                HOTween.To(item.transform, 1.0f, parms);

                // Raised before the tween ends. For example, the third piece sent gives index 3,
                // which fades littleStone 3 and 4.
                moveStoneIndex++;

                HideLittleStone(moveStoneIndex);
            }
        }

        return false;
    }

    /// <summary>
    /// 消除移动之后的小岩石
    /// </summary>
    /// <param name="index">小岩石位置</param>
    private void HideLittleStone(int index)
    {
        // Index 1 fades one rubble piece and 2–6 fade two each, covering all eleven. The value 6
        // also finishes the clean-up phase.
        switch (index)
        {
            case 1:
                // Fading alpha to 0 over 0.3 s hides the rubble.
                HOTween.To(littleStone[0].renderer.material, 0.3f, "color", new Color(1f, 1f, 1f, 0f));
              break;
            case 2:
                HOTween.To(littleStone[1].renderer.material, 0.3f, "color", new Color(1f, 1f, 1f, 0f));
                HOTween.To(littleStone[2].renderer.material, 0.3f, "color", new Color(1f, 1f, 1f, 0f));
                break;
            case 3:
                HOTween.To(littleStone[3].renderer.material, 0.3f, "color", new Color(1f, 1f, 1f, 0f));
                HOTween.To(littleStone[4].renderer.material, 0.3f, "color", new Color(1f, 1f, 1f, 0f));
                break;
            case 4:
                HOTween.To(littleStone[5].renderer.material, 0.3f, "color", new Color(1f, 1f, 1f, 0f));
                HOTween.To(littleStone[6].renderer.material, 0.3f, "color", new Color(1f, 1f, 1f, 0f));
                break;
            case 5:
                HOTween.To(littleStone[7].renderer.material, 0.3f, "color", new Color(1f, 1f, 1f, 0f));
                HOTween.To(littleStone[8].renderer.material, 0.3f, "color", new Color(1f, 1f, 1f, 0f));
                break;
            case 6:
                HOTween.To(littleStone[9].renderer.material, 0.3f, "color", new Color(1f, 1f, 1f, 0f));
                HOTween.To(littleStone[10].renderer.material, 0.3f, "color", new Color(1f, 1f, 1f, 0f));

                ParticleControl  particleControl = ParticleControl.Generate(cleanPos, Vector3.zero, "Tree_clean");
                particleControl.EmitTime = 0.5f;
                particleControl.IsAutoDestroy = true;
                Common.PlaySoundEffect("Common:012");

                // After 2 s the camera moves to the workers and the ending starts.
                Invoke("MoveCameraToWorker", 2f);
                break;
            default:
                break;
        }
    }


    /// <summary>
    /// 记录各碎石的放置位置
    /// </summary>
    private void StonePlacePos()
    {
        // Slot index 0..5 mapped to the stonesPos entry at that index.
        for (int i = 0; i < 6; i++)
        {
            StonePosIDMap.Add(i, stonesPos[i]);
        }
    }

    /// <summary>
    /// 碎石触摸结束
    /// </summary>
    protected bool TouchCrushedStoneEnd(DragObject obj)
    {
        DragItem item = obj as DragItem;

        // On release the piece goes back to physics with a small upward push, then falls.
        item.GetComponent<Rigidbody>().isKinematic = false;
        item.GetComponent<Rigidbody>().AddForce(0, 0.1f,0);

        return true;
    }
    /// <summary>
    /// 碎石移动结束
    /// </summary>
    protected bool TouchCrushedStoneGoBack(DragObject obj)
    {
        // Nothing happens when a drag ends.
        return false;
    }
    /// <summary>
    /// 碎石触摸开始
    /// </summary>
    protected bool TouchCrushedStoneStart(DragObject obj)
    {
        DragItem item = obj as DragItem;

        // The piece is kinematic while held so physics doesn't move it against the drag.
        item.GetComponent<Rigidbody>().isKinematic = true;

        mFingerPrompt.HidePrompt();

        Common.PlaySoundEffect("P001:009");

        Vector3 hitPoint = Vector3.zero;

        // Among all hits named "DragObjectCollider", this keeps the one nearest the camera.
        // Because hitPoint starts at the world origin, only hits closer to the camera than the
        // origin qualify.
        Ray ray = Camera.main.ScreenPointToRay(UICamera.currentTouch.pos);
        RaycastHit[] hits = Physics.RaycastAll(ray);
        foreach (RaycastHit hit in hits)
        {
            if ((hit.transform.gameObject != gameObject) && hit.transform.gameObject.name == "DragObjectCollider")
            {
                if ((Camera.main.transform.position - hit.point).magnitude <
                    (Camera.main.transform.position - hitPoint).magnitude)
                {
                    hitPoint = hit.point;
                }
            }
        }

        // Pulled 2 units toward the camera so the held piece sits in front of the surface it was
        // grabbed on.
        hitPoint += (Camera.main.transform.position - hitPoint).normalized * 2;

        // Killing the tweens on this transform first means an earlier tween can't fight the 0.15 s
        // snap to the touch point and the upright rotation.
        HOTween.Kill(item.transform);
        HOTween.To(item.transform, 0.15f, "position", hitPoint);
        HOTween.To(item.transform, 0.15f, "rotation", Quaternion.identity);

        return false;
    }

    /// <summary>
    /// 碎岩机触摸开始
    /// </summary>
    protected bool TouchStoneToolStart(DragObject item)
    {
        // Holding the machine plays "open" and pauses the idle jitter; TouchStoneToolEnd reverses
        // both.
        ShakeStoneTool(true);
        CancelInvoke("ShakeMachine");

        // The arrows show only until a pile has been chosen once.
        if (stoneID == 0)
        {
            mArrowPrompt3D01.Show(stoneCenter01, new Vector3(0.3f, 0.5f, 0.33f));
            mArrowPrompt3D02.Show(stoneCenter02, new Vector3(-0.1f, 0.3f, 0.39f));
        }

        Common.PlaySoundEffect("P001:004");

        // Tilts the machine 30 degrees on x while held; the end of the touch applies -30.
        RotateStoneMachine(30);

        return false;
    }
    /// <summary>
    /// 碎岩机触摸结束
    /// </summary>
    protected bool TouchStoneToolEnd(DragObject item)
    {
        ShakeStoneTool(false);
        bShakeCamera = false;

        // Partial crushing stops on release, but crushTime is kept, so the next press resumes the
        // count.
        CancelInvoke("CrushPieceStone01");
        CancelInvoke("CrushPieceStone02");
        InvokeRepeating("ShakeMachine", 1f, 5f);

        if (stoneID == 0)
        {
            mArrowPrompt3D01.Hide();
            mArrowPrompt3D02.Hide();
        }

        RotateStoneMachine(-30);

        Common.StopSoundEffect("P001:004");

        return false;
    }

    /// <summary>
    /// 碎岩动作
    /// </summary>
    protected bool CrushStone(DragObject obj, Vector2 delta)
    {
        DragItem item = obj as DragItem;

        // Order matters: when the machine is near pile 2, this branch's else clears bShakeCamera,
        // and the second check then sets it again. Pile 1 accepts 120 px and pile 2 accepts 100
        // px.
        if (WJUtils.QueryDistanceInScreen(item.gameObject, stoneCenter01) < 120f && !bCrushStone01)
        {
            if (stoneID == 2) { crushTime = 0; bCrushStone = false; }
            stoneID = 1;

            mArrowPrompt3D01.Hide();
            mArrowPrompt3D02.Hide();
            bShakeCamera = true;
        }
        else
        {
            CancelInvoke("CrushPieceStone01");
            bShakeCamera = false;
        }
        // A crushed pile is skipped by its flag, so after both are done the shake is never turned
        // on.
        if (WJUtils.QueryDistanceInScreen(item.gameObject, stoneCenter02) < 100f && !bCrushStone02)
        {
            if (stoneID == 1) { crushTime = 0; bCrushStone = false; }
            stoneID = 2;

            mArrowPrompt3D01.Hide();
            mArrowPrompt3D02.Hide();
            bShakeCamera = true;

        }
        else
        {
            CancelInvoke("CrushPieceStone02");
        }

        return false;
    }

    /// <summary>
    /// 角度旋转
    /// </summary>
    /// <param name="angle">旋转角度</param>
    private void RotateStoneMachine(float angle)
    {
        // The target is computed from the current angles, so +30 and -30 are relative to wherever
        // the machine is at that moment.
        TweenParms parms = new TweenParms();

        parms.Prop("localRotation", stoneTool.transform.localEulerAngles + new Vector3(angle, 0f, 0f)).OnComplete(()=>
            {
            }
            );

        HOTween.To(stoneTool.transform, 0.5f, parms);
    }

    /// <summary>
    /// 碎岩
    /// </summary>
    private void CrushPieceStone01()
    {
        // Called every 0.02 s by InvokeRepeating but adds Time.deltaTime, which is the frame time.
        CrushRecordTime();

        // In the window from 1.5 s to 3 s, the first piece is released once; bCrushStone stops it
        // from repeating.
        if (crushTime > 1.5f && !bCrushStone && crushTime < 3f)
        {
            if ( StoneIDMap[stoneID][0].GetComponent<Rigidbody>() != null )
            {
                StoneIDMap[stoneID][0].GetComponent<Rigidbody>().isKinematic = false;
            }

            StoneIDMap[stoneID][0].GetComponent<Rigidbody>().AddForce(-0.5f, 1f, 0);

            StoneIDMap[stoneID][0].GetComponent<DragItem>().enabled = false;

            Common.PlaySoundEffect("P001:006");

            bCrushStone = true;
        }

        // After 3 s the pile finishes: the other two pieces drop and the pile is marked done. For
        // example, crushing pile 1 gives stoneCount 1, and pile 2 then gives 2, which starts
        // CompleteCrushStone.
        if (crushTime > 3f && bCrushStone)
        {
            CancelInvoke("CrushPieceStone01");

            StoneIDMap[stoneID][1].transform.position += Vector3.zero;
            // The third piece is nudged by (-0.6, 0, -0.5) before its physics turns on.
            StoneIDMap[stoneID][2].transform.position += new Vector3(-0.6f, 0f, -0.5f);

            StoneIDMap[stoneID][1].GetComponent<Rigidbody>().isKinematic = false;
            StoneIDMap[stoneID][2].GetComponent<Rigidbody>().isKinematic = false;

            StoneIDMap[stoneID][1].GetComponent<DragItem>().enabled = false;
            StoneIDMap[stoneID][2].GetComponent<DragItem>().enabled = false;

            // crushTime and bCrushStone are reset so the other pile starts from zero.
            crushTime = 0;
            stoneCount++;

            bCrushStone = false;
            bCrushStone01 = true;
            bShakeCamera = false;

            ParticleControl particleControl = ParticleControl.Generate(stoneCenter01, Vector3.zero, "smoke02");
            particleControl.IsAutoDestroy = true;
            particleControl.EmitTime = 2f;

            Common.PlaySoundEffect("P001:006");

            if (stoneCount == 2)
            {
                StartCoroutine(CompleteCrushStone());
                bShakeCamera = false;
            }
        }
    }

    private void CrushPieceStone02()
    {
        CrushRecordTime();

        // Same steps as CrushPieceStone01, with a smaller push and a smaller offset for pile 2's
        // pieces.
        if (crushTime > 1.5 && !bCrushStone && crushTime < 3f)
        {
            if (StoneIDMap[stoneID][0].GetComponent<Rigidbody>() != null )
            {
                StoneIDMap[stoneID][0].GetComponent<Rigidbody>().isKinematic = false;
            }

            StoneIDMap[stoneID][0].GetComponent<Rigidbody>().AddForce(-0.05f, 0.05f, 0f);

            StoneIDMap[stoneID][0].GetComponent<DragItem>().enabled = false;

            Common.PlaySoundEffect("P001:006");

            bCrushStone = true;
        }

        if (crushTime > 3f && bCrushStone)
        {
            CancelInvoke("CrushPieceStone02");

            StoneIDMap[stoneID][1].transform.position += Vector3.zero;
            // Pile 2's third piece is nudged by (-0.15, 0, -0.1).
            StoneIDMap[stoneID][2].transform.position += new Vector3(-0.15f, 0f, -0.1f);

            StoneIDMap[stoneID][1].GetComponent<Rigidbody>().isKinematic = false;
            StoneIDMap[stoneID][2].GetComponent<Rigidbody>().isKinematic = false;

            StoneIDMap[stoneID][1].GetComponent<DragItem>().enabled = false;
            StoneIDMap[stoneID][2].GetComponent<DragItem>().enabled = false;

            crushTime = 0;
            stoneCount += 1;

            bCrushStone = false;
            bCrushStone02 = true;
            bShakeCamera = false;

            ParticleControl particleControl = ParticleControl.Generate(stoneCenter02, Vector3.zero, "smoke02");
            particleControl.IsAutoDestroy = true;
            particleControl.EmitTime = 2f;

            Common.PlaySoundEffect("P001:006");

            if (stoneCount == 2)
            {
                StartCoroutine(CompleteCrushStone());
                bShakeCamera = false;
            }

        }
    }

    /// <summary>
    /// 碎岩完成时
    /// </summary>
    private IEnumerator CompleteCrushStone()
    {
        // The crushing sound, particles and the machine's "open" animation all stop, and the
        // machine can no longer be dragged.
        Common.StopSoundEffect("P001:004");
        crushStoneEffect.emit = false;
        ShakeStoneTool(false);

        stoneTool.GetComponent<DragItem>().enabled = false;
        Common.PlaySoundEffect("P001:007");
        Common.PlaySoundEffect("P001:007_01");

        // After 1 s the camera moves to the drag area and the machine slides away.
        yield return new WaitForSeconds(1f);

        MoveCameraToMoveStonePos();
        DisShowStoneTool();
    }

    /// <summary>
    /// 允许碎片移动
    /// </summary>
    private void CanDragAllPiecesStone()
    {
        // All six pieces become draggable at once.
        foreach (var item in PiecesStoneIDMap)
        {
            item.Key.GetComponent<DragItem>().enabled = true;
        }
    }

    private void CrushRecordTime()
    {
        crushTime += Time.deltaTime;
    }

    /// <summary>
    /// 碎石机振动
    /// </summary>
    /// <param name="bShake">是否开始震动</param>
    private void ShakeStoneTool(bool bShake)
    {
        if (bShake)
        {
            // "open" loops until ShakeStoneTool(false) stops it.
            stoneTool.gameObject.GetComponent<Entity>().PlayAnimation("open", WrapMode.Loop, 0.9f, 0.9f); 
        }
        else
        {
            //停止震动
            stoneTool.gameObject.GetComponent<Entity>().animation.Stop("open");
        }
    }

    /// <summary>
    /// 镜头震动
    /// </summary>
    /// <param name="bShake">是否开始震动</param>
    private void ShakeCamera(bool bShake)
    {
        if (bShake)
        {
            // The emitter turns on every frame the machine stays near an uncrushed pile.
            seqStoneTool.Play();

            crushStoneEffect.emit = true;

            // Starts the crushing loop for the chosen pile once per engagement: after 0.1 s, then
            // every 0.02 s. bToolEnter stops it from stacking on later frames.
            if (!bToolEnter)
            {
                switch (stoneID)
                {
                    case 1:
                        Common.PlaySoundEffect("P001:005");
                        InvokeRepeating("CrushPieceStone01", 0.1f, 0.02f);
                        break;
                    case 2:
                        Common.PlaySoundEffect("P001:005");
                        InvokeRepeating("CrushPieceStone02", 0.1f, 0.02f);
                        break;
                    default:
                        break;
                }

                bToolEnter = true;
            }

            // Once the loop has been built, later frames only resume it.
            if (seqStoneTool.hasStarted)
            {
                return;
            }

            // An endless yoyo that moves the camera up 0.1 over 0.05 s and back.
            seqStoneTool = new Sequence(new SequenceParms().Loops(-1, LoopType.Yoyo));
            seqStoneTool.Append(HOTween.To(Camera.main.transform, 0.05f, new TweenParms().Prop("localPosition", Camera.main.transform.localPosition + new Vector3(0, 0.1f, 0f))));
            seqStoneTool.Play();
        }
        else
        {
            // This branch runs every frame while not shaking; the isPaused guard makes the cleanup
            // run only once.
            if (seqStoneTool.isPaused)
            {
                return;
            }

            seqStoneTool.Pause();
            crushStoneEffect.emit = false;
            Common.StopSoundEffect("P001:005");
            // Clearing bToolEnter lets the next engagement start the crushing loop again.
            bToolEnter = false;

        }
    }

    /// <summary>
    /// 碎岩机械振动
    /// </summary>
    protected Sequence seqMachineTool;
    /// <summary>
    /// Each call builds a new sequence. Setting loops = 6 replaces the -1, giving six yoyo moves of
    /// 0.15 s, about 0.9 s of jitter every 5 s.
    /// </summary>
    protected void ShakeMachine()
    {
        seqMachineTool = new Sequence(new SequenceParms().Loops(-1, LoopType.Yoyo));
        seqMachineTool.Append(HOTween.To(stoneTool.gameObject.transform, 0.15f, new TweenParms().Prop("localPosition", stoneTool.gameObject.transform.localPosition + new Vector3(0.08f, 0.05f, 0.06f))));
        seqMachineTool.loops = 6;
        seqMachineTool.Play();
    }

    /// <summary>
    /// Identifies this scene to PBase as page P001.
    /// </summary>
    protected override PageNumber GetPageNum()
    {
        return PageNumber.P001;
    }
}
