/*
 * Runs a fire-truck rescue scene in two phases. InitGame builds the car, the rescue platform, nine
 * person slots and nine fire slots, and a crowd of viewers, then picks random slots to be fires or
 * people. If any people exist, the camera rides the raised platform: the player steers it with a
 * drag handle, and four downward raycasts must all hit a person before a scripted climb-and-leave
 * sequence plays. After the last rescue the platform sinks, the car drives up and turns its
 * ladder, and the water gun starts. FlushingController then reports each fire put out, and finally
 * the end of the game.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Object = UnityEngine.Object;

public class P005Scene : PBase
{
    /// <summary>
    /// Order of phases: Start picks rescue or firefighting, SavePerson is set only once the
    /// platform has risen, and Completed is set from the FlushingController callback.
    /// </summary>
    public enum P005GameState
    {
        Start,
        FireFighting,   // 灭火
        SavePerson,     // 救人
        Completed
    }

    protected FlushingController mFlushingController;
    protected GameTargetPanel mGameTargetPanel;

    //Private变量
    private P005GameState mGameState;
    /// <summary>
    /// The four platform ray origins. Their list index equals their value in TriggerIDMap and their
    /// slot in bTrigger.
    /// </summary>
    private List<GameObject> trigger = new List<GameObject>();
    /// <summary>
    /// Per-trigger result of the last raycast; a slot is true only while its ray lands on a
    /// NeedHelpMan object.
    /// </summary>
    private List<bool> bTrigger = new List<bool>();
    private List<GameObject> allHelperPerson = new List<GameObject>();            // 需要帮助的人
    private List<GameObject> needHelpManPos = new List<GameObject>();             // 需要帮助的人的位置
    private List<GameObject> firePos = new List<GameObject>();                    // 火焰的位置                    
    private GameObject savePersonPos;                   // 救人时的相机位置
    private GameObject fireFightingPos;               // 靠近着火屋时的相机位置
    private GameObject savePersonStage;                 // 往上推的平面
    private GameObject playerCar;                       // 消防车
    private List<Transform> personLeavePos = new List<Transform>();               // 人离开平台之后的位置
    /// <summary>
    /// Gates the platform steering and target search in Update. It is cleared while a rescue
    /// animates and set again when the firefighter is back in place.
    /// </summary>
    private bool bFindTarget = true;
    /// <summary>
    /// These limits clamp the platform's world position, not its local one: x stays in [-4.5, 8.8]
    /// and y in [3, 15].
    /// </summary>
    private float maxHorizontalMove = 8.8f;               // 往左推最大位置
    private float minHorizontalMove = -4.5f;              // 往右推最大位置
    private float maxVerticalMove = 15;
    private float minVerticallyMove = 3;
    /// <summary>
    /// Signed square-root drag offset computed by HandPoleMoving. MoveStage scales it by 0.1 and
    /// Time.deltaTime.
    /// </summary>
    private Vector2 stageSpeed = Vector2.zero;                // 平台的速度
    private bool bPressedMoveRight = false;
    private bool bPressedMoveLeft = false;
    private bool bPressedMoveUp = false;
    private bool bPressedMoveDown = false;
    /// <summary>
    /// True only while all four rays hit a person. The rescue entry points check it before doing
    /// anything.
    /// </summary>
    private bool bInTrigger = false;
    private Dictionary<GameObject, int> TriggerIDMap = new Dictionary<GameObject,int>();
    private DragItem mHandDragObject;                   // 手柄灵敏点
    private GameObject handPole;                        // 手柄
    private GameObject handPole02;                      // 手柄2
    private GameObject handBtn;                         // 手柄按钮
    /// <summary>
    /// Slot ids that became fires; its count is passed to the FlushingController as currFireCount.
    /// </summary>
    private List<int> allFireID = new List<int>();                // 所有着火的序号
    private List<int> allPersonID = new List<int>();              // 所有等待着救人的序号
    private GameObject currSavePerson;                  // 当前需要救撤的人
    private GameObject fireMan;                         // 灭火的人
    private GameObject fireManPos01;                    // 灭火人的位置
    private GameObject fireManPos02;                    // 灭火人的位置
    private GameObject target;                          // 目标
    /// <summary>
    /// Number of people still waiting. It is raised while slots are assigned and lowered on each
    /// rescue. At zero, the help sound stops and the scene moves to firefighting.
    /// </summary>
    private int currPersonCount = 0;
    private GameObject frontRightWheel;                  // 车前轮
    private GameObject backRightWheel;                   // 车后轮
    private List<GameObject> viewersPos = new List<GameObject>();                 // 人群的位置
    private List<GameObject> viewers = new List<GameObject>();                    // 人群 
    private ParticleSystem mWaterGun;
    /// <summary>
    /// Touch position captured at drag start. HandPoleMoving measures from here, so speed depends
    /// on total drag distance, not on per-frame movement.
    /// </summary>
    protected Vector2 mLastTouchPos = Vector2.zero;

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
        // InitAll must finish first, because StartRandomAppear indexes the fire and person lists
        // it fills. SetGameState(Start) then reads the currPersonCount that StartRandomAppear
        // produced.
        InitAll();
        StartRandomAppear();
        SetGameState(P005GameState.Start);
    }

    protected void InitAll()
    {
        // Order matters. InitOthers finds playerCar and savePersonStage, which later steps search
        // under. InitWaterGun creates mFlushingController before InitAllHelperPerson and
        // InitAllFire write to it. InitPos fills the slot lists that those two loop over.
        InitOthers();
        InitWaterGun(); 
        InitPos();        
        InitAllHelperPerson();
        InitAllFire();
        InitRocker();
        InitFireMan();
        InitViewers();
    }

    private void InitOthers()
    {
        // Finds the car, its right wheels, both camera anchors and the platform under the Art
        // root. Then it registers the four triggers Trigger01 to Trigger04, so each list index
        // maps to its trigger object.
        playerCar = (GameObject.Find("Art")).FindGameObjectByNameInAllChildren("PlayerCar");
        frontRightWheel = playerCar.FindGameObjectByNameInAllChildren("FrontRightWheel");
        backRightWheel = playerCar.FindGameObjectByNameInAllChildren("BackRightWheel");
        savePersonPos = (GameObject.Find("Art")).FindGameObjectByNameInAllChildren("SavePersonPosition");
        fireFightingPos = (GameObject.Find("Art")).FindGameObjectByNameInAllChildren("FireFightingPos");
        savePersonStage = (GameObject.Find("Art")).FindGameObjectByNameInAllChildren("CarSaveStage");
        target = savePersonStage.FindGameObjectByNameInAllChildren("Trigger");
        for (int i = 1; i <= 4; i++)
        {
            trigger.Add(savePersonStage.FindGameObjectByNameInAllChildren("Trigger0" + i));
            bTrigger.Add(false);
            TriggerIDMap.Add(trigger[i - 1], i - 1);
        }
    }

    protected void InitWaterGun()
    {
        GameObject gunPos = playerCar.FindGameObjectByNameInAllChildren("WaterPos");
        // The gun is spawned through AutoDestructParticleSystem, and then that component is
        // destroyed so the emitter stays alive. It is stopped until RotatePlayerCar plays it. The
        // FlushingController added to it raises the per-fire and all-fires-done events handled
        // below.
        mWaterGun = AutoDestructParticleSystem.Generate(gunPos, "Particles/watergun/watergun", true);
        mWaterGun.gameObject.transform.localPosition = Vector3.zero;     
        Object.Destroy(mWaterGun.gameObject.GetComponent<AutoDestructParticleSystem>());
        mWaterGun.Stop();
        mWaterGun.gameObject.AddComponent<FlushingController>();
        mFlushingController = mWaterGun.gameObject.GetComponent<FlushingController>();
        mFlushingController.OnAllFireFightingCompleted += OnFireFightingCompleted;
        mFlushingController.OnSingleFireFightingCompleted += CompleteSingleFireFighting;
    }
    
    //Pos
    private void InitPos()
    {
        // Pos01 to Pos09 under NeedHelpPerson and under FirePos give nine matching slots, so index
        // i refers to the same place for a person and for a fire.
        for (int i = 1; i <= 9; i++)
        {
            needHelpManPos.Add(GameObject.Find("NeedHelpPerson").FindGameObjectByNameInAllChildren("Pos0" + i));
            firePos.Add(GameObject.Find("FirePos").FindGameObjectByNameInAllChildren("Pos0" + i));
        }

        for (int j = 1; j <= 2; j++)
        {
            // Pos01 is where a rescued person first steps onto the platform; Pos02 is where they
            // leave it.
            personLeavePos.Add(savePersonStage.FindGameObjectByNameInAllChildren("Pos0" + j).transform);
        }
    }

    //手柄
    private void InitRocker()
    {
        // The drag point steers the platform: touch begin records the start, moving sets the
        // speed, and touch end stops and recentres the stick. The handPole03 button gives a tap
        // route to rescue.
        mHandDragObject = GameObject.Find("handPole").FindGameObjectByNameInAllChildren("HandDragObject").GetComponent<DragItem>();
        mHandDragObject.OnMoving += HandPoleMoving;
        mHandDragObject.OnTouchEnd += HandPoleTouchEnd;
        mHandDragObject.OnTouchBegin += HandPoleBegin;
        handPole = GameObject.Find("Screen_BottomRight").FindGameObjectByNameInAllChildren("handPole");
        handPole02 = handPole.FindGameObjectByNameInAllChildren("handPole02");

        handBtn = handPole.FindGameObjectByNameInAllChildren("handPole03");
        handBtn.GetComponent<DragItem>().OnClick += TouchHandSavePerson;
        handBtn.GetComponent<DragItem>().OnTouchEnd += TouchHandSavePersonEnd;
    }

    //初始化人群
    private void InitViewers()
    {
        for (int i = 1; i <= 6; i++)
        {
            viewersPos.Add(GameObject.Find("ViewersPos").FindGameObjectByNameInAllChildren("P0" + i));
            // Random.Range with ints excludes the upper bound, so typeNum is 1 to 6, one per
            // prefab case.
            int typeNum = UnityEngine.Random.Range(1, 7);
            switch (typeNum)
            {
                //CH_Tortoise, CH_Bunny, CH_Raccon, CH_Cat, CH_Dog, CH_Monkey
                case 1: viewers.Add(Object.Instantiate(Resources.Load("Entity/prefab/" + "CH_Tortoise")) as GameObject); break;
                case 2: viewers.Add(Object.Instantiate(Resources.Load("Entity/prefab/" + "CH_Bunny")) as GameObject); break;
                case 3: viewers.Add(Object.Instantiate(Resources.Load("Entity/prefab/" + "CH_Raccon")) as GameObject); break;
                case 4: viewers.Add(Object.Instantiate(Resources.Load("Entity/prefab/" + "CH_Cat")) as GameObject); break;
                case 5: viewers.Add(Object.Instantiate(Resources.Load("Entity/prefab/" + "CH_Dog")) as GameObject); break;
                case 6: viewers.Add(Object.Instantiate(Resources.Load("Entity/prefab/" + "CH_Monkey")) as GameObject); break;
            }
            // Each viewer is parented to its P0i anchor, reset to local zero, set to loop Idle,
            // and has clothing item CH_Clothes_01 hidden.
            viewers[i - 1].transform.parent = viewersPos[i - 1].transform;
            viewers[i - 1].AddComponent<Entity>();
            viewers[i - 1].transform.localPosition = Vector3.zero;
            viewers[i - 1].transform.localEulerAngles = Vector3.zero;
            viewers[i - 1].name = "Viewers0" + i;
            viewers[i - 1].GetComponent<Entity>().PlayAnimation("Idle", WrapMode.Loop, 0.1f, 0.9f);
            viewers[i - 1].GetComponent<Entity>().OnAnimationCompletedWithName += ViewersAnimationCompelete;
            viewers[i - 1].transform.FindChild("Clothes").gameObject.transform.FindChild("CH_Clothes_01").gameObject.SetActive(false);
        }
        // The first cheer comes after a random 3 to 7 seconds, then repeats every 5 seconds.
        int repeatInitTime = UnityEngine.Random.Range(3, 8);
        InvokeRepeating("WaitForRandomCheer", repeatInitTime, 5);
    }

    private void WaitForRandomCheer()
    {
        // Between one and three viewers each play one of Cheer01 to Cheer03 once.
        // ViewersAnimationCompelete returns them to Idle afterwards.
        int count = UnityEngine.Random.Range(1, 4);
        int[] randIDArray = ArrayRandomNoRepeatElement(6, count);
        for (int i = 0; i < randIDArray.Length; i ++)
        {
            int cheerNum = UnityEngine.Random.Range(1, 4);
            viewers[randIDArray[i]].GetComponent<Entity>().PlayAnimation("Cheer0" + cheerNum,WrapMode.Once,0.1f,0.9f);
        }
    }

    private void ViewersAnimationCompelete(string name, Entity entity)
    {
        for (int i = 1; i <= 3; i++)
        {
            if (name == ("Cheer0" + i))
            {
                entity.PlayAnimation("Idle", WrapMode.Loop, 0.1f, 0.9f);
            }
        }
    }

    //初始化目标板
    protected void InitGameTargetPanel()
    {
        // Any existing panel is destroyed first, so repeated calls leave only one panel under
        // Screen_Top. The panel is filled with the current count of people waiting.
        if (mGameTargetPanel != null)
        {
            Destroy(mGameTargetPanel.gameObject);
        }

        GameObject goGameTargetPanel = NGUITools.AddChild(FindAndCreateAnchor("Screen_Top", UIAnchor.Side.Top), Resources.Load("UI/Common/Prefabs/GameTargetPanel") as GameObject);
        goGameTargetPanel.name = "GameTargetPanel";
        mGameTargetPanel = goGameTargetPanel.GetComponent<GameTargetPanel>();
        mGameTargetPanel.Refresh(OnNotifyGetTrainingTargetCount(),"MissionIcon_P013");
        mGameTargetPanel.Show(0.3f);
    }

    private void InitFireMan()
    {
        fireManPos01 = playerCar.FindGameObjectByNameInAllChildren("FireManPos01");
        // The player model starts on the car at FireManPos01. FireManPos02 on the platform is
        // where MoveCameraToSavePerson later parents it.
        fireMan = GameManager.Instance.GeneratePlayer(fireManPos01).gameObject;
        fireMan.GetComponent<Entity>().PlayAnimation("Idle", WrapMode.Loop, 0.1f, 0.9f);
        fireManPos02 = savePersonStage.FindGameObjectByNameInAllChildren("FireManPos02");
    }

    private void InitAllHelperPerson()
    {
        // One person is made for each of the nine slots, all hidden until StartRandomAppear
        // activates some. The name NeedHelpMan0i is what the platform raycasts match against.
        mFlushingController.PersonCount = needHelpManPos.Count;
        for (int i = 1; i <= needHelpManPos.Count; i++)
        {
            int typeNum = UnityEngine.Random.Range(1, 7);
            switch (typeNum)
            {
                //CH_Tortoise, CH_Bunny, CH_Raccon, CH_Cat, CH_Dog, CH_Monkey
                case 1: allHelperPerson.Add(Object.Instantiate(Resources.Load("Entity/prefab/" + "CH_Tortoise")) as GameObject); break;
                case 2: allHelperPerson.Add(Object.Instantiate(Resources.Load("Entity/prefab/" + "CH_Bunny")) as GameObject); break;
                case 3: allHelperPerson.Add(Object.Instantiate(Resources.Load("Entity/prefab/" + "CH_Raccon")) as GameObject); break;
                case 4: allHelperPerson.Add(Object.Instantiate(Resources.Load("Entity/prefab/" + "CH_Cat")) as GameObject); break;
                case 5: allHelperPerson.Add(Object.Instantiate(Resources.Load("Entity/prefab/" + "CH_Dog")) as GameObject); break;
                case 6: allHelperPerson.Add(Object.Instantiate(Resources.Load("Entity/prefab/" + "CH_Monkey")) as GameObject); break;
            }
            allHelperPerson[i - 1].AddComponent<Entity>();
            allHelperPerson[i - 1].SetActive(false);
            allHelperPerson[i - 1].transform.parent = needHelpManPos[i - 1].transform;
            allHelperPerson[i - 1].transform.localPosition = Vector3.zero;
            allHelperPerson[i - 1].name = "NeedHelpMan0" + i;
            allHelperPerson[i - 1].AddComponent<DragItem>();
            // The person gets a DragItem with dragging off and every touch effect set to zero.
            allHelperPerson[i - 1].GetComponent<DragItem>().CanDragMove = false;
            allHelperPerson[i - 1].GetComponent<DragItem>().TouchEffectRotationBy = Vector3.zero;
            allHelperPerson[i - 1].GetComponent<DragItem>().TouchEffectPositionBy = Vector3.zero;
            allHelperPerson[i - 1].GetComponent<DragItem>().TouchEffectScaleBy = Vector3.zero;
            allHelperPerson[i - 1].GetComponent<Entity>().OnAnimationCompletedWithName += HelpPersonAnimationComplete;
            allHelperPerson[i - 1].transform.FindChild("Clothes").gameObject.transform.FindChild("CH_Clothes_01").gameObject.SetActive(false);
        }
    }

    private void InitAllFire()
    {
        // Fires are created in every slot, then emitter 1 is switched off and smoke scale set to
        // zero on each. StartRandomAppear later chooses which fires are active.
        mFlushingController.InitFire(firePos.Count, firePos, 0.15f);
        mFlushingController.flushMaxTime = 15f;
        mFlushingController.FireCount = firePos.Count;
        for (int i = 1; i <= (firePos.Count); i++)
        {          
            mFlushingController.allFire[i - 1].GetComponent<FireController>().particleEmitters[1].emit = false;
            mFlushingController.allFire[i - 1].GetComponent<FireController>().smokeScale = 0f;
            mFlushingController.allFire[i - 1].GetComponent<FireController>().particleEmitters[1].transform.localPosition = Vector3.zero;
        }
    }

    private void Update()
    {
        // Steering and searching run only in the SavePerson phase, while the platform is active
        // and no rescue is playing. MoveStage is called once per direction flag, and the four
        // flags are set and cleared together.
        if (bFindTarget)
        {
            if (mGameState == P005GameState.SavePerson)
            {
                if (savePersonStage != null && savePersonStage.activeInHierarchy)
                {
                    MoveStage(-Vector3.right, bPressedMoveRight, stageSpeed);     // 右键
                    MoveStage(Vector3.right, bPressedMoveLeft, stageSpeed);           // 左键
                    MoveStage(Vector3.up, bPressedMoveUp, stageSpeed);                // 上键
                    MoveStage(-Vector3.up, bPressedMoveDown, stageSpeed);             // 下键
                    FindAllTarget();
                }
            }
        }
    }

    private bool HandPoleMoving(DragObject obj, Vector2 delta)
    {
        Vector2 currTouchPos = UICamera.currentTouch.pos;
        // Example: if the offset from the drag start converts to (16, -9) in NGUI units, x is
        // negated to -16, then each axis becomes its signed square root, giving a speed of (-4,
        // -3).
        stageSpeed = currTouchPos - mLastTouchPos;

        stageSpeed = WJUtils.Pixel2Ngui(stageSpeed);
        stageSpeed.x = -stageSpeed.x;
        if (stageSpeed.x > 0f)
        {
            stageSpeed.x = Mathf.Sqrt(stageSpeed.x);    
        }
        else
        {
            stageSpeed.x = -Mathf.Sqrt(-stageSpeed.x);
        }
        if (stageSpeed.y > 0)
        {
            stageSpeed.y = Mathf.Sqrt(Mathf.Abs(stageSpeed.y));
        }
        else
        {
            stageSpeed.y = -Mathf.Sqrt(Mathf.Abs(-stageSpeed.y));
        }
        bPressedMoveDown = true;
        bPressedMoveLeft = true;
        bPressedMoveRight = true;
        bPressedMoveUp = true;
        return false;
    }

    private bool HandPoleBegin(DragObject obj)
    {
        mLastTouchPos = UICamera.currentTouch.pos;
        return false;
    }

    private bool HandPoleTouchEnd(DragObject obj)
    {
        // Releasing the stick stops all movement and tweens the stick graphic back to zero
        // rotation over 0.5 s.
        bPressedMoveRight = false;
        bPressedMoveLeft = false;
        bPressedMoveUp = false;
        bPressedMoveDown = false;
        TweenParms tParms = new TweenParms();
        tParms.Prop("localRotation", Vector3.zero);
        tParms.OnComplete(delegate { });
        HOTween.To(handPole02.transform, 0.5f, tParms);
        return false;
    }
         
    private void ShowHandPole(float dis)
    {
        TweenParms tParms = new TweenParms();
        // Slides the handle up by dis over 2 s after activating it.
        tParms.Prop("localPosition", handPole.transform.localPosition + new Vector3(0, dis, 0));
        handPole.SetActive(true);
        tParms.OnComplete(delegate { });
        HOTween.To(handPole.transform, 2, tParms);
    }

    private void ShowSavePersonTarget(bool bShow)
    {
        if (bShow)
        {
            // Fades the target marker's material in to opaque white, or out to transparent white,
            // over 0.3 s.
            HOTween.To(target.renderer.material, 0.3f, "color", Color.white);
        }
        else
        {
            HOTween.To(target.renderer.material, 0.3f, "color", new Color(1f,1f,1f,0f));
        }
    }
    
    private bool FindSavePersonTarget(GameObject trigger)
    {
        RaycastHit hit;   // 定义射线投射后获取的碰撞信息
        // Casts along the trigger's local down axis. The result flag is cleared first, so a miss
        // or a hit on anything other than a NeedHelpMan leaves it false. currSavePerson becomes
        // the person this ray hit.
        Vector3 fwd = trigger.transform.TransformDirection(-Vector3.up);        // 向量转换方向
        bTrigger[TriggerIDMap[trigger]] = false;
        if (Physics.Raycast(trigger.transform.position, fwd, out hit))
        {   
            for (int i = 1; i <= needHelpManPos.Count; i++)
            {
                if (hit.collider.name == ("NeedHelpMan0" + i))
                {                    
                    Debug.DrawLine(trigger.transform.position, hit.point);
                    bTrigger[TriggerIDMap[trigger]] = true;
                    currSavePerson = hit.collider.gameObject;
                }
            }
            if (hit.collider.name == "SC_BU_BurningHouse_A_02")
            {
                bTrigger[TriggerIDMap[trigger]] = false;
            }
        }
        return bTrigger[TriggerIDMap[trigger]];
    }

    private void FindAllTarget()
    {
        // The && chain stops at the first trigger that misses, so later triggers are not re-cast
        // that frame. When all four hit, currSavePerson is the one seen by the fourth. The Happy
        // check keeps the rescue from restarting while that animation plays.
        if (FindSavePersonTarget(trigger[0]) && FindSavePersonTarget(trigger[1]) && FindSavePersonTarget(trigger[2]) && FindSavePersonTarget(trigger[3]))
        {
            bInTrigger = true;
            if (currSavePerson)
            {
                if (!currSavePerson.gameObject.GetComponent<Entity>().animation.IsPlaying("Happy"))
                {
                    currSavePerson.gameObject.GetComponent<Entity>().PlayAnimation("Happy", WrapMode.Once, 0.9f, 0.9f);
                    TouchSaveEveryPersonBegin(currSavePerson);
                }
            }
        }
        else
        {
            bInTrigger = false;
            if (currSavePerson != null)
            {
                if (!currSavePerson.GetComponent<Entity>().animation.IsPlaying("Help"))
                {
                    currSavePerson.GetComponent<Entity>().PlayAnimation("Help", WrapMode.Loop, 0.9f, 0.9f);
                }
            }
        }
    }

    private void MoveStage(Vector3 direction, bool pressed, Vector3 speed)
    {
        if (pressed)
        {
            // Speed is a Vector2 widened to a Vector3 with z = 0, so the platform only moves in
            // its local x and y. The clamp below runs on every call, even when the flag is off.
            savePersonStage.transform.localPosition += Time.deltaTime * speed * 0.1f;
        }
        savePersonStage.transform.position = new Vector3(Mathf.Clamp(savePersonStage.transform.position.x, minHorizontalMove, maxHorizontalMove), Mathf.Clamp(savePersonStage.transform.position.y, minVerticallyMove, maxVerticalMove), savePersonStage.transform.position.z);
    }

    private void TouchSaveEveryPersonBegin(GameObject person)
    {
        if (bInTrigger)
        {
            // bFindTarget is cleared before anything else, so Update stops searching for the rest
            // of the rescue. The person's collider is disabled so rays cannot pick them again. All
            // trigger flags and direction flags are reset, so the platform does not drift once the
            // search resumes.
            Common.PlaySoundEffect("P005:008");
            bFindTarget = false;
            bInTrigger = false;
            person.GetComponent<BoxCollider>().enabled = false;
            mHandDragObject.enabled = false;
            Moodbox.HideMoodbox(currSavePerson);
            mGameTargetPanel.Complete();
            currPersonCount--;
            handBtn.renderer.material.color = Color.white;
            SavePersonMoveToStage(currSavePerson);
            FireManLeave();
            for (int i = 1; i <= 4; i++)
            {
                bTrigger[i - 1] = false;
            }
            bPressedMoveRight = false;
            bPressedMoveLeft = false;
            bPressedMoveUp = false;
            bPressedMoveDown = false;
            // After the last rescue the repeating help call is cancelled.
            if (currPersonCount == 0)
            {
                CancelInvoke("PlayHelpSound");
            }
            MoveToCenter(person);
        }
    }

    private void MoveToCenter(GameObject person)
    {
        TweenParms tParms = new TweenParms();
        // Centres the platform on the person, 0.65 units below them, keeping the platform's own z,
        // over 0.5 s.
        tParms.Prop("position", new Vector3(person.transform.position.x, person.transform.position.y - 0.65f, savePersonStage.transform.position.z)).OnComplete(delegate { });
        HOTween.To(savePersonStage.transform, 0.5f, tParms);
    }
    
    private bool TouchHandSavePerson(DragObject obj)
    {
        DragItem dragItemTemp = obj as DragItem;
        // The button route does nearly the same thing as TouchSaveEveryPersonBegin, but only when
        // all four rays already hit a person.
        if (bInTrigger)
        {
            bFindTarget = false;
            dragItemTemp.enabled = false;
            currSavePerson.GetComponent<BoxCollider>().enabled = false;
            currSavePerson.GetComponent<Entity>().PlayAnimation("Walk", WrapMode.Loop, 0.1f, 0.9f);
            mHandDragObject.enabled = false;
            Moodbox.HideMoodbox(currSavePerson);
            mGameTargetPanel.Complete();
            currPersonCount--;
            SavePersonMoveToStage(currSavePerson);
            FireManLeave();
        }
        return false;
    }

    private void FireManLeave()
    {
        ShowSavePersonTarget(false);
        fireMan.GetComponent<Entity>().PlayAnimation("Walk", WrapMode.Loop, 0.1f, 0.9f);
        // The firefighter turns -90 degrees, then steps 0.5 units along +x, making room for the
        // person to climb. FireManReturnToSavePos reverses both moves.
        RotatePerson(fireMan, 1, -90f, delegate
        {
            TweenParms tParms = new TweenParms();
            tParms.Prop("position", fireMan.transform.position - new Vector3(-0.5f, 0, 0)).OnComplete(delegate
            {
                fireMan.GetComponent<Entity>().PlayAnimation("Idle", WrapMode.Loop, 0.1f, 0.9f);
            });
            HOTween.To(fireMan.transform, 0.5f, tParms);
        });
    }

    private bool TouchHandSavePersonEnd(DragObject obj)
    {
        // Removes the button's flash effect. 0.12 s later the button colour is set back to white.
        Object.Destroy(handBtn.GetComponent<FlashObject>());
        Invoke("WaitForRefreshFlash", 0.12f);
        return false;
    }

    private void WaitForRefreshFlash()
    {
        if (handBtn.renderer.material)
        {
            handBtn.renderer.material.color = Color.white;
        }
    }

    private void SavePersonMoveToStage(GameObject person)
    {
        person.GetComponent<Entity>().PlayAnimation("Wall", WrapMode.Once, 0.1f, 0.9f);
        // The Wall animation gets 2 s to play before the climb tween starts.
        Invoke("ClimbeUpToStage", 2f);
    }

    private void ClimbeUpToStage()
    {
        TweenParms tParms = new TweenParms();
        // First the person moves 1 unit along z over 0.5 s. The same parameters are then reused to
        // reach leave position 0 over 1 s. After that, the person turns +25 then -25 degrees,
        // while a footstep sound repeats every 0.45 s.
        tParms.Prop("position", currSavePerson.transform.position + new Vector3(0f, 0f, 1f));
        tParms.OnComplete(delegate
        {
            tParms.Prop("position", personLeavePos[0].transform.position);
            tParms.OnComplete(delegate
            {
                InvokeRepeating("PlayWalkSound", 0f, 0.45f);
                RotatePerson(currSavePerson, 0.5f, 25f, delegate
                {
                    RotatePerson(currSavePerson, 0.5f, -25f, delegate
                    {
                        SavePersonLeaveToStage();
                    });
                    Moodbox.ShowMoodbox(currSavePerson, MoodType.moodGood);
                    Common.PlaySoundEffect("P005:003");
                });
            });
            HOTween.To(currSavePerson.transform, 1f, tParms);
        });
        HOTween.To(currSavePerson.transform, 0.5f, tParms);
    }

    protected void PlayWalkSound()
    {
        Common.PlaySoundEffect("P003:006");
    }

    private void SavePersonLeaveToStage()
    {
        Moodbox.HideMoodbox(currSavePerson);
        currSavePerson.GetComponent<Entity>().PlayAnimation("Walk", WrapMode.Loop, 0.1f, 0.9f);
        TweenParms tParms = new TweenParms();
        // The person moves another unit along z. The footstep loop stops, Wall02 plays, and
        // ClimbeUpToLeaveStage follows 0.2 s later.
        tParms.Prop("position", currSavePerson.transform.position + new Vector3(0f, 0f, 1f));
        tParms.OnComplete(delegate
        {
            CancelInvoke("PlayWalkSound");
            currSavePerson.GetComponent<Entity>().PlayAnimation("Wall02", WrapMode.Once, 0.1f, 0.9f);
            Invoke("ClimbeUpToLeaveStage", 0.2f);
        });
        HOTween.To(currSavePerson.transform, 1f, tParms);
    }

    private void ClimbeUpToLeaveStage()
    {
        TweenParms tParms = new TweenParms();
        // The person moves 1 unit along z over 0.3 s, then goes to leave position 1 over 0.55 s.
        // The handle and target come back there. The next step depends on currPersonCount: either
        // the firefighter returns, or the scene goes to firefighting. Finally the person drops 1
        // unit over 1 s and is destroyed.
        tParms.Prop("position", currSavePerson.transform.position + new Vector3(0f, 0f, 1f));
        tParms.OnComplete(delegate
        {
            tParms.Prop("position", personLeavePos[1].transform.position);
            tParms.OnComplete(delegate
            {
                mHandDragObject.enabled = true;
                ShowSavePersonTarget(true);
                if (currPersonCount > 0)
                {
                    FireManReturnToSavePos();
                }
                else
                {
                    bFindTarget = false;
                    Invoke("CompleteSavePerson", 0.5f);
                    Common.PlaySoundEffect("P005:009");
                }
                tParms.Prop("position", personLeavePos[1].transform.position + new Vector3(0, -1f, 0));
                tParms.OnComplete(delegate
                {
                    Destroy(currSavePerson);
                });
                HOTween.To(currSavePerson.transform, 1f, tParms);
            });
            HOTween.To(currSavePerson.transform, 0.55f, tParms);
        });
        HOTween.To(currSavePerson.transform, 0.3f, tParms);
    }

    private void CompleteSavePerson()
    {
        // The platform starts sinking at 0.5 s and the camera starts moving at 1 s. By then
        // DisShowStage has already unparented the camera from the platform.
        Invoke("MoveCameraToFireFighting", 1f);
        Invoke("DisShowStage", 0.5f);
    }

    private void FireManReturnToSavePos()
    {
        TweenParms tParms = new TweenParms();
        // Steps back 0.5 units along -x, then turns +90 degrees. bFindTarget is set again only
        // when the turn finishes, so the search resumes after the firefighter is back in position.
        tParms.Prop("position", fireMan.transform.position - new Vector3(0.5f, 0f, 0f)).OnComplete(delegate
        {
            RotatePerson(fireMan, 1, 90f, delegate 
            { 
                bFindTarget = true;
            });
            fireMan.GetComponent<Entity>().PlayAnimation("Idle", WrapMode.Loop, 0.1f, 0.9f);
        });
        HOTween.To(fireMan.transform, 0.5f, tParms);
    }

    private void RotatePerson(GameObject person, float time, float angle, TweenDelegate.TweenCallback callback)
    {
        person.GetComponent<Entity>().PlayAnimation("Walk", WrapMode.Loop, 0.1f, 0.9f);
        TweenParms tParms = new TweenParms();
        // Tweens the rotation to the current local Euler angles plus angle around y. The callback
        // runs when the tween completes, and Walk plays during the turn.
        tParms.Prop("rotation", person.transform.localEulerAngles + new Vector3(0f, angle, 0f));
        tParms.OnComplete(callback);        
        HOTween.To(person.transform, time, tParms);
    }

    private void DisShowStage()
    {
        // The camera is moved under Art before the platform sinks 20 units over 4 s, so it does
        // not sink with it. The platform is deactivated when the tween ends.
        Camera.main.transform.parent = GameObject.Find("Art").transform;
        TweenParms tParms = new TweenParms();
        tParms.Prop("localPosition", savePersonStage.transform.localPosition + new Vector3(0f, -20f, 0));
        tParms.OnComplete(delegate { savePersonStage.SetActive(false); });
        HOTween.To(savePersonStage.transform, 4f, tParms);
    }

    private void DeleteSavePersonIcon(UISprite icon)
    {
        // Kills running tweens on the icon, fades its alpha to 0 over 0.6 s, and spawns a medal
        // particle effect on it.
        HOTween.Kill(icon);
        HOTween.To(icon, 0.6f, "alpha", 0);
        AutoDestructParticleSystem.Generate(icon.gameObject, "Particles/DragMedal/DragMedal", true); 
    }

    private void MoveCameraToSavePerson()
    {
        // The firefighter is parented to FireManPos02 so that it rides the platform.
        fireMan.transform.parent = fireManPos02.transform;
        fireMan.transform.localPosition = Vector3.zero;
        fireMan.transform.localEulerAngles = Vector3.zero;
        // Once the camera reaches savePersonPos, the platform is shown and raised 9.68 units over
        // 2 s. Then the anchor and the camera are parented to the platform so the view follows the
        // steering. Only after that does the state become SavePerson, which lets Update steer. The
        // help sound repeats every 10 s, starting 2 s after the camera arrives.
        MoveCamera(Camera.main, Camera.main.gameObject, savePersonPos, delegate
        {
            savePersonStage.SetActive(true);
            TweenParms tParms = new TweenParms();
            tParms.Prop("position", savePersonStage.transform.position + new Vector3(0f, 9.68f, 0));
            tParms.OnComplete(delegate
            {
                savePersonPos.transform.parent = savePersonStage.transform;
                Camera.main.transform.parent = savePersonPos.transform;
                mHandDragObject.gameObject.SetActive(true);
                InitGameTargetPanel();
                SetGameState(P005GameState.SavePerson);
                playerCar.transform.position += new Vector3(5f, 0, 0);
                Common.PlaySoundEffect("P005:001");
            });
            HOTween.To(savePersonStage.transform, 2f, tParms);
            InvokeRepeating("PlayHelpSound", 2f, 10f);
        }, 2f, 0.6f, 1f);
    }

    private void PlayHelpSound()
    {
        Common.PlaySoundEffect("P005:002");
    }

    private void MoveCameraToFireFighting()
    {
        // NGUITools.AddChild instantiates a copy of the firefighter under FireManPos01 on the car,
        // and fireMan now refers to that copy.
        fireMan = NGUITools.AddChild(fireManPos01, fireMan);
        mGameTargetPanel.Hide();
        MoveCamera(Camera.main, Camera.main.gameObject, fireFightingPos, delegate
        {
            frontRightWheel.GetComponent<TweenRotation>().enabled = true;
            backRightWheel.GetComponent<TweenRotation>().enabled = true;
            TweenParms tParms = new TweenParms();
            // The wheel TweenRotation components spin while the car drives to world point (11.5,
            // 0, 5) over 2 s. They stop once the ladder turn begins.
            tParms.Prop("position", new Vector3(11.5f, 0f, 5f)).OnComplete(delegate
            {  
                RotatePlayerCar();
                Common.PlaySoundEffect("P005:004");
                frontRightWheel.GetComponent<TweenRotation>().enabled = false;
                backRightWheel.GetComponent<TweenRotation>().enabled = false;
            });
            HOTween.To(playerCar.transform, 2f, tParms);
        }, 2.2f, 0.6f, 1f);
    }

    private void RotateWheel(GameObject wheel)
    {
        wheel.GetComponent<TweenRotation>().enabled = true;
    }

    private void RotatePlayerCar()
    {
        GameObject carLadder = GameObject.Find("carBody").FindGameObjectByName("car_ladder");
        TweenParms tParms = new TweenParms();
        // Turns the ladder -35 degrees around y over 2 s. Then the water gun starts,
        // CarLadderController takes over aiming, and the drag handle is hidden.
        tParms.Prop("localRotation", carLadder.transform.localEulerAngles + new Vector3(0f,-35f,0f)).OnComplete(delegate
        {
            mWaterGun.Play();
            Common.PlaySoundEffect("P005:010");
            playerCar.GetComponent<CarLadderController>().enabled = true;
            mHandDragObject.gameObject.SetActive(false);
        });
        HOTween.To(carLadder.transform, 2f, tParms);
    }

    //需要救人和有火的位置是随机位置，这里是随机生成随机数并通过Array<int>获取当前随机值
    private void StartRandomAppear()
    {
        // Between 4 and 9 of the nine slots are used; ArrayRandomNoRepeatElement supplies their
        // ids. Each id becomes either a fire or a person.
        int count = UnityEngine.Random.Range(4, 10);
        int[] randIDArray = ArrayRandomNoRepeatElement(9, count);
        for (int i = 0; i < randIDArray.Length; i++)
        {
            RandomExchangeFireAndPerson(randIDArray[i], mFlushingController.allFire, allHelperPerson, count);    
        }
    }

    private void RandomExchangeFireAndPerson(int id, List<GameObject> fire, List<GameObject> person, int maxCount)
    {
        // The later rules override the earlier ones. Example with maxCount 9: the first person
        // chosen forces a second, and once four people exist every remaining id is fire. With
        // maxCount 4 or 5 every id becomes fire, so Start goes straight to the ladder.
        int selectNum = UnityEngine.Random.Range(1, 3);
        //保证最后一个是火的情况
        if (allPersonID.Count == maxCount - 1)
            selectNum = 1;
        if (allPersonID.Count == maxCount - 2)
            selectNum = 1;
        if (allPersonID.Count == maxCount - 3)
            selectNum = 1;
        if (allPersonID.Count == maxCount - 4)
            selectNum = 1;
        if (allPersonID.Count == maxCount - 5)
            selectNum = 1;
        //保证最后一个是人的情况
        if (currPersonCount == 1)
            selectNum = 2;
        if (maxCount == 3)
            selectNum = 1;
        if (maxCount == 4)
            selectNum = 1;
        switch (selectNum)
        {
            case 1:                
                fire[id].SetActive(true);
                person[id].SetActive(false);
                allFireID.Add(id);
                // The controller's currFireCount is refreshed after each new fire, so it ends up
                // equal to the number of fires.
                mFlushingController.currFireCount = allFireID.Count;    // 获取着火点数量         
                break;
            case 2:                
                person[id].SetActive(true);
                fire[id].SetActive(false);
                int helpType = UnityEngine.Random.Range(1, 3);
                switch (helpType)
                {
                    case 1:
                        {
                            // Each person starts after a random delay of 0 to 3.99 s, either on
                            // Idle03 or on Help with a help mood box. HelpPersonAnimationComplete
                            // then alternates between the two.
                            float delayTime = (UnityEngine.Random.Range(0, 400)) / 100f;
                            person[id].GetComponent<Entity>().DelayPlayAnimation(delayTime,"Idle03", WrapMode.Once);
                            break;
                        }
                    case 2:
                        {
                            float delayTime = (UnityEngine.Random.Range(0, 400)) / 100f;
                            Moodbox.ShowMoodbox(person[id], MoodType.moodHelp);
                            person[id].GetComponent<Entity>().DelayPlayAnimation(delayTime, "Help", WrapMode.Once);
                            break;
                        }
                }
                allPersonID.Add(id);
                currPersonCount++;                
                break;
        }
    }

    private void HelpPersonAnimationComplete(string name, Entity entity)
    {
        // Help and Idle03 each hand over to the other, and the help mood box is shown only during
        // Help.
        if (name == "Help")
        {
            Moodbox.HideMoodbox(entity.gameObject);
            entity.GetComponent<Entity>().DelayPlayAnimation(0f, "Idle03", WrapMode.Once);
        }
        if (name == "Idle03")
        {
            Moodbox.ShowMoodbox(entity.gameObject, MoodType.moodHelp);
            entity.GetComponent<Entity>().DelayPlayAnimation(0f, "Help", WrapMode.Once);
        }
        for (int i = 1; i <= 3; i++)
        {
            if (name == ("Cheer0" + i))
            {
                // On a Cheer animation, currSavePerson turns back -25 degrees and then leaves the
                // platform.
                RotatePerson(currSavePerson, 0.5f, -25f, delegate
                {
                    SavePersonLeaveToStage();
                });
            }            
        }
    }

    private void OnFireFightingCompleted()
    {
        // Stops the gun sound and the background sound started in the Start state, plays the
        // success sound, and moves to Completed.
        Common.StopSoundEffect("P005:010");
        Common.PlaySoundEffect("P005:013");
        Common.StopSoundEffect("P009:005");
        SetGameState(P005GameState.Completed);
    }
    
    private void CompleteSingleFireFighting(GameObject fire)
    {
        // Turns off emitters 1 and 2 and the collider, so the extinguished fire cannot be hit
        // again. A short outfireB burst plays above it and destroys itself.
        fire.GetComponent<FireController>().particleEmitters[1].emit = false;
        fire.GetComponent<FireController>().particleEmitters[2].emit = false;
        fire.GetComponent<BoxCollider>().enabled = false;
        ParticleControl pL = ParticleControl.Generate(fire, new Vector3(0f, 1.2f, 1f), "outfireB");
        pL.EmitTime = 0.66666f;
        pL.IsAutoDestroy = true;
        Common.PlaySoundEffect("Common:012");
    }

    private void SetGameState(P005GameState state)
    {
        switch (state)
        {
            case P005GameState.Start:
                Common.PlaySoundEffect("P009:005");
                // With no people to rescue, the rescue phase is skipped and the ladder turns at
                // once.
                if (currPersonCount > 0)
                {
                    MoveCameraToSavePerson();
                }
                else
                {
                    RotatePlayerCar();
                }
                
                break;
            case P005GameState.FireFighting:      //发射水柱          
                MoveCameraToFireFighting();
                break;
            case P005GameState.SavePerson:

                break;
            case P005GameState.Completed:
                mWaterGun.Stop();
                Invoke("CompleteGame", 2f);
                break;
        }
        // The state is stored after the switch. No case calls SetGameState right away, so the
        // stored value is always the one passed in.
        mGameState = state;
    }

    protected override PageNumber GetPageNum()
    {        
        return PageNumber.P005;
    }


    protected override void OnNotifyGameCompleted()
    {        
        base.OnNotifyGameCompleted();
    }

    /// <summary>
    /// Returns the number of people still waiting at the moment of the call. InitGameTargetPanel
    /// calls it once the platform is raised, before any rescue.
    /// </summary>
    protected virtual int OnNotifyGetTrainingTargetCount()
    {
        return currPersonCount;
    }
}
