/*
 * Runs the main roaming scene. It builds the HUD panels (game-enter panel, gearbox, control layer,
 * mission dialog), binds them to the player car and the camera, and reacts to GameManager mission
 * events. Gearbox changes and drags on the control layer drive the car. Reaching gear 0 or
 * pressing enter moves the current mission to Trigger, with a store prompt first when the mission
 * is locked. A one-second tick counts down toward opening a uniqueness mission unless checks are
 * paused. Executing a mission flies the camera to its sign and loads a scene named after its type.
 */
using UnityEngine;
using Holoville.HOTween;
using priratix;

public class MainScene : PBase
{
    /// <summary>
    /// Static, so it persists across scene loads. While it is true, the uniqueness countdown stays
    /// paused on entry, and the first non-zero gear shows the control tip.
    /// </summary>
    public static bool IsNeedGuide = true;

    /// <summary>
    /// Static one-time flag for the medal guide, cleared the first time the guide is shown.
    /// </summary>
    public static bool IsNeedMedalGuide = true;

    protected MainSceneState mCurrentState = MainSceneState.Roam;

    protected PlayerCar mPlayerCar = null;

    protected SmoothCamera mSmoothCamera = null;

    protected GameEnter mGameEnter = null;

    protected DragObject mControlLayer = null;

    protected Gearbox mGearbox = null;

    protected DialogBox mMissionDialog = null;

    protected Vector2 mTouchBeginPos = Vector2.zero;
    /// <summary>
    /// Touch start position and time on the control layer, used for the steering offset and the
    /// swipe-to-spurt check.
    /// </summary>
    protected float mTouchBeginTime = 0;

    /// <summary>
    /// Base follow distance read from the camera at init; RefreshSmoothCameraDis adds a speed term
    /// to it.
    /// </summary>
    protected float mSmoothCameraDis = 0.0f;

    protected bool mIsFarView = true;

    protected override void SuperAwake()
    {
        base.SuperAwake();
    }



    protected override void SuperStart()
    {

        base.SuperStart();

        Common.ShowChartBoost(false, false, WJUtils.ChartboostLocation.Default);
    }



    /// <summary>
    /// Order matters here. The car must exist before the camera targets it and before the gearbox
    /// reads its gear. The game-enter panel must exist before mission events can reach
    /// OnMissionEnter. EnterScene must read IsNeedReload before it is cleared below.
    /// </summary>
    protected override void InitGame()
    {
        base.InitGame();

        InitGameEnterPanel();

        InitPlayerCar();

        InitSmoothCamera();

        InitMissions();

        InitMissionEvents();

        InitUniquenessMissionRadar();

        InitControlLayer();

        InitGearbox();

        InitViewButton();

        InitMissionDialog();

        EnterScene();

        // Cleared only after InitPlayerCar and EnterScene have both read it.
        Singleton<GameManager>.Instance.IsNeedReload = false;

        WJUtils.AddChild(mPlayerCar.gameObject, GameObject.Find("_LBLibraryUnity_"), true);

        InvokeRepeating("OnTick", 1, 1);

        WJUtils.OnGetFreeRewardVideoClose += OnRewardVideoDone;

        // 记录是否已经购买
        Common.s_IsPurchasedAll = Common.IsInAppPurchased();
    }

    private void OnTick()
    {
		Mission uniqueness = Singleton<GameManager>.Instance.QueryOpenedUniquenessMission();

		if (!mIsPauseUniquenessCheck && uniqueness == null)
		{
			// The countdown drops by 2 per one-second tick, so the 120 cycle lasts about a minute:
			// it reaches 0 after 60 ticks and goes negative on the 61st. It only counts while no
			// uniqueness mission is open and checks are not paused.
			sUniquenessCountdown -= 2;
			if (sUniquenessCountdown < 0)
			{
				sUniquenessCountdown = mUniquenessCheckCycle;
				
				// Check for uniqueness mission
				OpenUniquenessMission();
			}
		}

		// Runs on every tick, whatever the countdown does.
		Resources.UnloadUnusedAssets();
    }



    protected override void SuperDestroy()
    {
        base.SuperDestroy();

        // Removes the handlers added in InitMissionEvents and InitGame, so neither the manager nor
        // the reward-video event calls into this destroyed scene.
        GameManager manager = Singleton<GameManager>.Instance;
        manager.OnMissionEnter -= OnMissionEnter;
        manager.OnMissionExit -= OnMissionExit;
        manager.OnMissionExcute -= OnMissionExcute;
        manager.OnMissionCompleted -= OnMissionCompleted;

        WJUtils.OnGetFreeRewardVideoClose -= OnRewardVideoDone;
    }



    protected void EnterScene()
    {
        // A reload restarts the uniqueness countdown at its full cycle and plays the camera fly-in
        // with the HUD hidden and touches off.
        if (Singleton<GameManager>.Instance.IsNeedReload)
        {
            sUniquenessCountdown = mUniquenessCheckCycle;

            Common.PlaySoundEffect("Main:002");

            HideHUD(true);

            SetSceneTouchEnable(false);

            // The pose after SmoothCamera.Init is copied into des and the camera is put back at
            // its start, so MoveCamera animates from the start pose to the post-Init pose over 3
            // seconds.
            Quaternion startRotation = Camera.main.transform.rotation;

            Vector3 startPosition = Camera.main.transform.position;

            mSmoothCamera.Init();

            mSmoothCamera.enabled = false;

            GameObject des = new GameObject();
            des.transform.position = Camera.main.transform.position;
            des.transform.rotation = Camera.main.transform.rotation;

            Camera.main.transform.rotation = startRotation;
            Camera.main.transform.position = startPosition;


            MoveCamera(Camera.main, null, des, delegate()
            {
                ShowHUD();

                SetSceneTouchEnable(true);

                mSmoothCamera.enabled = true;

                // ShowHUD above clears the pause flag, so setting it again here keeps the
                // countdown stopped after the intro. It stays stopped until ShowHUD or the first
                // guided gear change clears it.
                mIsPauseUniquenessCheck = true;

                GameObject.Destroy(des);

                if (IsNeedMedalGuide && MedalTemplate.Tem("1001").Price <= HeartPanel.GetHeartCount())
                {
                    IsNeedMedalGuide = false;
                    mHeartPanel.DoGuide();

                    Common.PlaySoundEffect("Main:006");
                }
            },3.0f);


        }
        else
        {
            // Without a reload there is no fly-in, and the countdown stays paused for as long as
            // the first-time guide is pending.
            mIsPauseUniquenessCheck = IsNeedGuide;

            mSmoothCamera.Init();

            if (IsNeedMedalGuide && MedalTemplate.Tem("1001").Price <= HeartPanel.GetHeartCount())
            {
                IsNeedMedalGuide = false;
                mHeartPanel.DoGuide();

                Common.PlaySoundEffect("Main:006");
            }
        }
    }



    protected void InitMissionDialog()
    {
        GameObject go = NGUITools.AddChild(FindAndCreateAnchor("Screen_BottomLeft", UIAnchor.Side.BottomLeft), (Resources.Load("UI/Main/Prefabs/DialogBox") as GameObject));

        go.name = "MissionDialogBox";

        mMissionDialog = go.GetComponent<DialogBox>();

        mMissionDialog.transform.localPosition = new Vector3(0,0, 220);

        // Saves the missions and the car SRT before leaving for the Choose page.
        mMissionDialog.OnClickFireman = delegate()
        {
            Singleton<GameManager>.Instance.SaveMissions();

            Singleton<GameManager>.Instance.SavePlayerCarSRT();

            HideAds();

            GotoScene(PageNumber.Choose.ToString());
        };
    }

    protected void InitViewButton()
    {
        PopupMenu menu = mGameMenu.GetComponent<PopupMenu>();
        menu.OnViewChange += OnViewChanged;
    }

    protected void InitGearbox()
    {
        if (mGearbox != null) GameObject.Destroy(mGearbox);

        GameObject go = Resources.Load("UI/Main/Prefabs/Gearbox") as GameObject;
        go = NGUITools.AddChild(GameObject.Find("UI Root/Screen_BottomRight"), go);
        mGearbox = go.GetComponent<Gearbox>();

        go.name = "Gearbox";
        mGearbox.OnGearChange += OnGearChange;
        mGearbox.OnGearChangeOver += OnGearChangeOver;
        mGearbox.OnClickTurn += OnTurnCar;

        // Starts the gearbox at the car's current gear; SetGears raises no gear events, so nothing
        // is sent back to the car.
        mGearbox.SetGears(mPlayerCar.Gears);
    }

    protected void InitGameEnterPanel()
    {
        if (mGameEnter != null) GameObject.Destroy(mGameEnter);

        GameObject go = Resources.Load("UI/Main/Prefabs/GameEnter") as GameObject;
        go = NGUITools.AddChild(GameObject.Find("UI Root/Screen_Left"), go);
        mGameEnter = go.GetComponent<GameEnter>();

        go.name = "GameEnter";


        // The handlers are bound by method name through EventDelegate, so renaming
        // OnClickEnterGameButton or OnClickGetfree breaks the binding.
        mGameEnter.Button.onClick.Add(new EventDelegate(this, "OnClickEnterGameButton"));


        mGameEnter.Getfree.onClick.Add(new EventDelegate(this, "OnClickGetfree"));
    }

    protected void InitControlLayer()
    {
        if (mControlLayer != null) GameObject.Destroy(mControlLayer);

        GameObject go = Resources.Load("UI/Main/Prefabs/ControlLayer") as GameObject;
        go = NGUITools.AddChild(GameObject.Find("UI Root"), go);
        mControlLayer = go.GetComponent<DragObject>();

        mControlLayer.OnTouchBegin += OnControlLayerTouchBegin;
        mControlLayer.OnMoving += OnControlLayerMoving;
        mControlLayer.OnTouchEnd += OnControlLayerTouchEnd;

        go.name = "ControlLayer";
    }

    protected void InitPlayerCar()
    {
        mPlayerCar = GameObject.Find("PlayerCar").GetComponent<PlayerCar>();
        Singleton<GameManager>.Instance.Car = mPlayerCar;

        // Only when the scene is not reloading is the car's saved SRT restored.
        if (!Singleton<GameManager>.Instance.IsNeedReload)
        {
            // 读取车子的坐标信息
            Singleton<GameManager>.Instance.ResetPlayerCarSRT();
        }
    }

    protected void InitSmoothCamera()
    {
        mSmoothCamera = Camera.main.gameObject.GetComponent<SmoothCamera>();

        if (mSmoothCamera == null)
        {
            mSmoothCamera = Camera.main.gameObject.AddComponent<SmoothCamera>();
        }

        mSmoothCamera.Target = mPlayerCar.gameObject;
        mSmoothCameraDis = mSmoothCamera.Distance;
        // Refreshes the follow distance every 0.1 s, starting after 0.3 s.
        InvokeRepeating("RefreshSmoothCameraDis", 0.3f, 0.1f);
    }

    protected void InitMissions()
    {
        Singleton<GameManager>.Instance.LoadMissions();
    }

    protected void InitMissionEvents()
    {
        GameManager manager = Singleton<GameManager>.Instance;
        manager.OnMissionEnter += OnMissionEnter;
        manager.OnMissionExit += OnMissionExit;
        manager.OnMissionExcute += OnMissionExcute;
        manager.OnMissionCompleted += OnMissionCompleted;
    }

    protected void InitUniquenessMissionRadar()
    {
        Mission uniqueness = Singleton<GameManager>.Instance.QueryOpenedUniquenessMission();
        
        if (uniqueness != null) 
        {
            Radar.Show(uniqueness, mPlayerCar);
        }
    }

    public void SetState(MainSceneState state)
    {
        // Roam re-enables scene touches and resumes the car, Trigger disables touches and pauses
        // it, and any other state is only recorded.
        switch (state)
        {
            case MainSceneState.Roam:
                SetSceneTouchEnable(true);

                mPlayerCar.Resume();
                break;
            case MainSceneState.Trigger:
                SetSceneTouchEnable(false);

                mPlayerCar.Pause();
                break;
            default:
                break;
        }

        mCurrentState = state;
    }

    protected void MoveAnchor(string name, Vector3 offsetPixel, bool Immediate = false)
    {
        GameObject go = GameObject.Find(name);

        if (go == null)
        {
            return;
        }

        for (int i = 0; i < go.transform.childCount; ++i)
        {
            // Finishing any running move on each child first makes the offsets apply from settled
            // positions, so the paired HideHUD and ShowHUD offsets cancel out exactly.
            HOTween.Complete(go.transform.GetChild(i).transform);

            if (Immediate)
            {
                go.transform.GetChild(i).transform.localPosition += offsetPixel;
            }
            else
            {
                // The final true makes the tween relative, so it moves by offsetPixel rather than
                // to it.
                HOTween.To(go.transform.GetChild(i), 0.3f, "localPosition", offsetPixel, true);
            }
        }
    }

    #region 玩法
    protected void RefreshSmoothCameraDis()
    {
        // The follow distance grows with the value from QueryRpm, e.g. 1200 adds 20 to the base
        // distance.
        mSmoothCamera.Distance = mSmoothCameraDis + mPlayerCar.QueryRpm() / 60f;
    }

    protected void StopCar()
    {
        GameManager manager = Singleton<GameManager>.Instance;

        // A locked mission with neither a purchase nor a free unlock opens the store instead of
        // stopping. The car stays paused until the store closes, and only a purchase made there
        // stops the car and triggers the mission.
        if (manager.CurrentMissionId != string.Empty)
        {
            Mission mission = manager.QueryMission(manager.CurrentMissionId);

            if (!Common.IsInAppPurchased() 
                && mission.CurrentMissionTemp.IsLocked 
                && !WJUtils.IsGetFreeUnlocked(mission.CurrentMissionTemp.key))
            {
                Store.ShowDialog();
                Store.OnHide = delegate()
                {
                    Singleton<GameManager>.Instance.Car.Resume();
                    Store.OnHide = null;

                    if (Common.IsInAppPurchased())
                    {
                        mPlayerCar.Gears = 0;
                        OnStopCarThenTriggerMission();
                    }
                };

                Singleton<GameManager>.Instance.Car.Pause();
                SetSceneTouchEnable(true);

                return;
            }
        }

        // The unrestricted path sets gear 0 and then triggers, which does nothing when no mission
        // is current.
        mPlayerCar.Gears = 0;
        OnStopCarThenTriggerMission();
    }

    protected void OnViewChanged()
    {
        mIsFarView = !mIsFarView;

        if (mIsFarView == true)
        {
            // In the far view the camera is reparented to the Art object and driven by
            // SmoothCamera again, and steering through the control layer is restored.
            Camera.main.transform.parent = GameObject.Find("Art").transform;
            mSmoothCamera.enabled = true;
            mSmoothCamera.Init();

            mControlLayer.gameObject.SetActive(true);
            mPlayerCar.SetThirdPersonView();
        }
        else
        {
            // 近景视野下取消相机跟随
            mSmoothCamera.enabled = false;

            // In the near view the camera rides the car's CameraPos with zero local offset, and
            // the control layer is disabled so screen drags no longer steer.
            Camera.main.transform.parent = mPlayerCar.CameraPos.transform;
            Camera.main.transform.localRotation = Quaternion.identity;
            Camera.main.transform.localPosition = Vector3.zero;

            mControlLayer.gameObject.SetActive(false);

            mPlayerCar.SetFirstPersonView();

			// Without a purchase the near view is gated. The lock panel's action opens the store,
			// and if the store closes still without a purchase, OnViewChanged runs again and flips
			// back to the far view.
			if (!Common.IsInAppPurchased())
			{
				LockPanel.Show(delegate() {

					Store.ShowDialog();
					Store.OnHide = delegate()
					{
                        if (!Common.IsInAppPurchased())
						{
							OnViewChanged();
						}
						Store.OnHide = null;
					};
					
				});
			}
		}
    }

    protected void OnTurnCar()
    {
		// The sound is not restarted while it is still playing.
		if (!Common.IsPlaySoundEffect("Common:019"))
		{
			Common.PlaySoundEffect ("Common:019");
		}
        mPlayerCar.ForceTurn();
    }

    protected void OnGearChange(Gearbox gearbox)
    {
        // Passes each intermediate gear to the car while the rocker is being dragged.
        mPlayerCar.Gears = gearbox.CurrentGears;
    }

    protected void OnGearChangeOver(Gearbox gearbox)
    {
        // Gear 0 stops the car and may trigger the current mission. The first non-zero gear with
        // IsNeedGuide set ends the guide, restarts the uniqueness countdown and, in the far view,
        // shows the control tip.
        if (gearbox.CurrentGears == 0)
        {
            StopCar();
        }
        else
        {
            if (IsNeedGuide)
            {
                IsNeedGuide = false;

                mIsPauseUniquenessCheck = false;

                if (mIsFarView)
                {
                    ControlTip.Show(mPlayerCar);
                }
            }
        }
    }

    /// <summary>
    /// Set while the HUD is hidden, after the intro and while the first-time guide is pending.
    /// </summary>
    private bool mIsPauseUniquenessCheck = false;
    private float mUniquenessCheckCycle = 120f;
    /// <summary>
    /// Static, so the remaining countdown carries over between visits to the scene. It is reset to
    /// mUniquenessCheckCycle on reload and after each check.
    /// </summary>
    private static float sUniquenessCountdown = 120;

    protected void OpenUniquenessMission()
    {
        Mission mission = Singleton<GameManager>.Instance.OpenUniquenessMission();

        if (mission != null)
        {
            // The car stays paused while the mission dialogue is shown; when the dialogue closes,
            // the radar opens and the car resumes.
            mPlayerCar.Pause();

            mMissionDialog.ShowDialogue(mission, delegate(Mission param) 
            {
                Common.PlaySoundEffect("Common:017");

                Radar.Show(mission, mPlayerCar);                
                mPlayerCar.Resume();
            });
        }
    }

    protected string mCurFreeMission = string.Empty;

    protected void OnClickGetfree()
    {
        GameManager manager = Singleton<GameManager>.Instance;

        // A reward video starts only when a mission is current and a video is ready. The mission
        // id is remembered so the result can be checked against it later, and the button sound
        // plays either way.
        if (manager.CurrentMissionId != string.Empty 
            && WJUtils.IsGetFreeRewardVideoReady())
        {
            mCurFreeMission = manager.CurrentMissionId;

            SetSceneTouchEnable(false);
            mPlayerCar.Pause();
            WJUtils.PlayGetFreeRewardVideo(manager.QueryMission(mCurFreeMission).CurrentMissionTemp.key);
        }
        Common.PlaySoundEffect("Common:button2");
    }

    protected void OnRewardVideoDone(string getFreeLockKey, int rewarded)
    {
        // The callback arguments are ignored; the result is handled 0.1 s later in
        // OnDelayRewardVideoDone.
        Invoke("OnDelayRewardVideoDone",0.1f);
    }

    protected void OnDelayRewardVideoDone()
    {
        // The mission is triggered only if the remembered mission is still current and the last
        // video's lock key is now unlocked; otherwise the car resumes and touches come back. The
        // remembered id is cleared in both cases.
        if (mCurFreeMission != string.Empty
            && mCurFreeMission == Singleton<GameManager>.Instance.CurrentMissionId
            && WJUtils.IsGetFreeUnlocked(WJUtils.GetLastRewardVideoLockKey()))
        {
            Singleton<GameManager>.Instance.QueryMission(mCurFreeMission).State = MissionState.Trigger;
            SetState(MainSceneState.Trigger);

            mGameEnter.Disappear();
        }
        else
        {
            mPlayerCar.Resume();

            SetSceneTouchEnable(true);
        }

        mCurFreeMission = string.Empty;
    }

    protected void OnClickEnterGameButton()
    {
        Common.PlaySoundEffect("Common:button2");
        SetSceneTouchEnable(false);
        StopCar();
    }

    protected void OnStopCarThenTriggerMission()
    {
        GameManager manager = Singleton<GameManager>.Instance;

        if (manager.CurrentMissionId != string.Empty)
        {
            manager.QueryMission(manager.CurrentMissionId).State = MissionState.Trigger;
            SetState(MainSceneState.Trigger);

            mGameEnter.Disappear();
        }
    }

    protected void OnMissionEnter(Mission mission)
    {
        // A mission is restricted when it is locked and neither purchased nor unlocked for free.
        // The free-video button is offered only for restricted missions, and only when a video is
        // ready.
        bool restrict = mission.CurrentMissionTemp.IsLocked && !Common.IsInAppPurchased() && !WJUtils.IsGetFreeUnlocked(mission.CurrentMissionTemp.key);

        mGameEnter.Show(mission.CurrentMissionTemp.Icon, restrict, restrict && WJUtils.IsGetFreeRewardVideoReady());
    }

    protected void OnMissionExit(Mission mission)
    {
        mGameEnter.Hide();

    }

    protected void OnMissionCompleted(Mission mission)
    {
    }

    protected void OnMissionExcute(Mission mission)
    {
        HideHUD();

        // On arrival at the mission's CameraSign, the mini game is entered and the scene named
        // after the mission type is loaded, with a _Story suffix when the mission needs a story.
        MoveCamera(Camera.main, null, mission.CameraSign, delegate()
        {
            Singleton<GameManager>.Instance.EnterMiniGameFormMission(mission);

			HideAds();

            // 跳转场景
            GotoScene(mission.CurrentMissionTemp.IsNeedStory ? (mission.GetTypeName() + "_Story") : mission.GetTypeName());
        }, 2.0f, 1.2f);

        mSmoothCamera.Target = null;//关闭跟随特效
    }

    protected bool OnControlLayerTouchBegin(DragObject sender)
    {
        mTouchBeginPos = UICamera.currentTouch.pos;
        mTouchBeginTime = Time.time;
        return false;
    }

    protected bool OnControlLayerMoving(DragObject sender, Vector2 delta)
    {
        // Steering is the horizontal distance from the touch start, scaled by 1/20 and clamped to
        // ±10: 150 px right gives 7.5, 300 px right gives 10, 300 px left gives -10. A zero offset
        // takes the first branch, so the division by its absolute value never sees zero.
        float offset = UICamera.currentTouch.pos.x - mTouchBeginPos.x;

        // 暂不考虑相机能不能到达界面两边
        offset /= 20;

        mPlayerCar.CurrentTurn = (Mathf.Abs(offset) <= 10) ? offset : ((10) * (offset / Mathf.Abs(offset)));


        return false;
    }

    protected bool OnControlLayerTouchEnd(DragObject sender)
    {
        mPlayerCar.CurrentTurn = 0;

        float offset = UICamera.currentTouch.pos.y - mTouchBeginPos.y;

        // A release within 0.3 s whose y rose by more than 100 px from the touch start makes the
        // car spurt; steering is always reset first.
        if (Time.time - mTouchBeginTime < 0.3f && offset > 100)
        {
            mPlayerCar.Spurt();
        }
        return false;
    }
    #endregion

    public void SetCarGearTo1()
    {
        // Both the gearbox and the car are set, because SetGears raises no gear events.
        mGearbox.SetGears(1);
        mPlayerCar.Gears = 1;
        mPlayerCar.OnStopSpurt();
    }

    public void HideHUD(bool Immediate = false)
    {
        // Pausing here stops the uniqueness countdown while the HUD is away; ShowHUD clears it
        // again.
        mIsPauseUniquenessCheck = true;

        mHeartPanel.Hide();

        // These fixed pixel offsets are exactly undone by the opposite offsets in ShowHUD, which
        // always animates.
        MoveAnchor("Screen_BottomLeft", new Vector2(0, -180), Immediate);
        MoveAnchor("Screen_BottomRight", new Vector2(190, 0), Immediate);
        MoveAnchor("GameMenu", new Vector2(-200, 0), Immediate);
        MoveAnchor("Radar", new Vector2(370, 0), Immediate);
    }

    public void ShowHUD()
    {
        mIsPauseUniquenessCheck = false;

        mHeartPanel.Show();

        MoveAnchor("Screen_BottomLeft", new Vector2(0, 180));
        MoveAnchor("Screen_BottomRight", new Vector2(-190, 0));
        MoveAnchor("GameMenu", new Vector2(200, 0));
        MoveAnchor("Radar", new Vector2(-370, 0));
    }

    public void SetView(bool isFar)
    {
        // Toggles only when the requested view differs, since OnViewChanged flips the flag itself.
        if (mIsFarView != isFar)
        {
            OnViewChanged();
        }
    }

    protected override PageNumber GetPageNum()
    {
        return PageNumber.Main;
    }
}
