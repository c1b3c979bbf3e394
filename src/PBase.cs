/*
 * Serves as the shared base for every scene's page script. Awake records the page, starts HOTween
 * and calls SuperAwake, which builds the common NGUI pieces under "UI Root": popup menu, snapshot
 * viewer and watermark, a full-screen event mask, heart panel and mini game menu. Start then calls
 * SuperStart for the ad banner timer and InitGame for the store callback and background music.
 * Subclasses supply GetPageNum, and most branches (music, Escape navigation, heart and menu
 * placement, snapshot camera) switch on it. The event mask is the shared touch gate: it stays up
 * while the static IsLoading is set, and GotoScene, CompleteGame and the snapshot hooks raise it
 * through SetSceneTouchEnable.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Core.Easing;
using Holoville.HOTween.Plugins;

public abstract class PBase : MonoBehaviour
{
    /// <summary>
    /// Static so it spans page instances; while true, Escape is ignored and OnIsLoadingCheck keeps
    /// the event mask up.
    /// </summary>
    public static bool IsLoading = false;

    protected GameObject mGameMenu;
    protected Snapshot mSnapshot;
    protected GameObject mSnapshotWaterMark;
    protected UIWidget mEventMask;

    protected HeartPanel mHeartPanel;
    protected MiniGameMenu mMiniGameMenu;

    protected UIAnchor mTopAnchor;
    /// <summary>
    /// True while the repeating AdsUpdate invoke is scheduled, so OnCheckAdTimer starts or cancels
    /// it only once per change.
    /// </summary>
    protected bool mIsAdsUpdating = false;

    /// <summary>
    /// Written in Awake before SuperAwake runs, so it already holds this page while the panels are
    /// being built.
    /// </summary>
    public static PageNumber LastLoadedPage = PageNumber.None;
    protected abstract PageNumber GetPageNum();

    protected bool mOpenCheat = true;

    private void Awake()
    {
        // A GUILayer is added to "Main Camera" only when an "FPS Counter" object exists; this
        // expects a "Main Camera" object to be present then.
        if (GameObject.Find("FPS Counter"))
        {
            GameObject camera3d = GameObject.Find("Main Camera");
            if (!camera3d.GetComponent<GUILayer>())
            {
                camera3d.AddComponent<GUILayer>();
            }
        }
        LastLoadedPage = GetPageNum();

        //Game Animation
        HOTween.Init(true, true, false);

        // Runs after LastLoadedPage and HOTween are set up, so subclass overrides can rely on
        // both.
        SuperAwake();
    }

    private void Start()
    {
        // SuperStart runs before InitGame, so the ad timer is already scheduled when game setup
        // begins.
        SuperStart();
        InitGame();
    }

    protected virtual void SuperAwake()
    {
        //Local Panel
        this.CloseTheMultiTouch();
        // The popup is built before the mini game menu because AutoInitMiniGameMenu destroys
        // mGameMenu on the pages that get the mini menu; reversing the order would leave both.
        this.AutoInitPopup();
        this.AutoInitSnapShot();
        this.AutoInitSnapShotWatermark();
        this.AutoInitEventMask();
        this.AutoInitHeartPanel();
        this.AutoInitMiniGameMenu();
        this.AutoInitTopAnchor();
    }
    protected virtual void SuperStart()
    {
        //adsUpdate
        this.InvokeRepeating("OnCheckAdTimer", 0.1f, 0.5f);
        // The banner is requested at the top, matching the top anchors that AdsUpdate offsets.
        this.ShowAds();
    }
    protected virtual void InitGame()
    {
        // Removed again in OnDestroy so the static store event does not call back into a destroyed
        // page.
        Store.OnStorePurchasedCallback += OnNotityPurchased;
        this.AutoPlayBackground();
    }
    protected void AutoInitTopAnchor()
    {
        mTopAnchor = GameObject.Find("UI Root/Screen_Top").GetComponent<UIAnchor>();
    }
    protected void AutoInitMiniGameMenu()
    {
        // Only these pages get the top-left mini game menu; every other page keeps the popup from
        // AutoInitPopup.
        if (     this.GetPageNum() == PageNumber.P001
              || this.GetPageNum() == PageNumber.P002
              || this.GetPageNum() == PageNumber.P003
              || this.GetPageNum() == PageNumber.P004
              || this.GetPageNum() == PageNumber.P005
              || this.GetPageNum() == PageNumber.P007
              || this.GetPageNum() == PageNumber.P009
              || this.GetPageNum() == PageNumber.P010
              || this.GetPageNum() == PageNumber.P014
              || this.GetPageNum() == PageNumber.P016
              || this.GetPageNum() == PageNumber.MedalWall
              || this.GetPageNum() == PageNumber.FireStation
            )
        {
            GameObject go = NGUITools.AddChild(GameObject.Find("UI Root/Screen_TopLeft"), Resources.Load("UI/Common/Prefabs/MiniGameMenu") as GameObject);
            go.name = "MiniGameMenu";

            mMiniGameMenu = go.GetComponent<MiniGameMenu>();
            mMiniGameMenu.OnClickTakePhoto += OnClickTakePhoto;
            mMiniGameMenu.OnClickGoToMainScene += OnClickGoToMain;

            // The mini menu's camera button is left enabled only on MedalWall.
            if (this.GetPageNum() != PageNumber.MedalWall)
            {
                mMiniGameMenu.DisableCamera();
            }

            if (mGameMenu != null)
            {
                //ps:避免mGameMenu在初始化之后再删掉，导致OnClickTakePhoto没有注册上
                GameObject.Destroy(mGameMenu);
            }
        }
    }
    protected void AutoInitHeartPanel()
    {
        if (mHeartPanel != null)
        {
            GameObject.Destroy(mHeartPanel.gameObject);
        }

        // MedalWall parents the hearts to the top-right anchor, every other page to the top
        // anchor.
        GameObject go = NGUITools.AddChild(GameObject.Find((this.GetPageNum() == PageNumber.MedalWall)?"UI Root/Screen_TopRight":"UI Root/Screen_Top"), Resources.Load("UI/Common/Prefabs/Heart") as GameObject);
        go.name = "HeartPanel";
        mHeartPanel = go.GetComponent<HeartPanel>();
        // Show is called only on MedalWall and Main.
        if (this.GetPageNum() == PageNumber.MedalWall || this.GetPageNum() == PageNumber.Main)
        {
            mHeartPanel.Show();
        }
        // On Main the hearts become a tap target with zero touch effects and no dragging, so a tap
        // only runs OnClickHeart, which saves progress and opens the medal wall.
        if (this.GetPageNum() == PageNumber.Main)
        {
            DragObject dragObject = mHeartPanel.gameObject.AddComponent<DragObject>();
            dragObject.TouchEffectRotationBy = Vector3.zero;
            dragObject.TouchEffectPositionBy = Vector3.zero;
            dragObject.OnClick += OnClickHeart;
            dragObject.CanDragMove = false;

            mHeartPanel.Shake();
        }
    }
    protected void AutoPlayBackground()
    {
        //背景音频
        string soundIndex = String.Empty;
        // Pages map to sound template keys and any unlisted page falls to the default key; the
        // template's Name is then prefixed with "Audio/" to form the resource path.
        switch (this.GetPageNum())
        {
            case PageNumber.Choose:
            case PageNumber.Home:
                soundIndex = "BG:005";
                break;
            case PageNumber.Main:
            case PageNumber.MedalWall:
                soundIndex = "BG:001";
                break;
            case PageNumber.P011:
            case PageNumber.P012:
            case PageNumber.P013:
                soundIndex = "BG:002";
                break;
            case PageNumber.P005:
            case PageNumber.P009:
                soundIndex = "BG:003";
                break;
            default:
                soundIndex = "BG:004";
                break;
        }
        WJSound2D.PlayBackgroundMusic("Audio/" + SoundTemplate.Tem(soundIndex).Name, 1);
    }

    protected void AutoInitEventMask()
    {
        if (mEventMask != null)
        {
            GameObject.Destroy(mEventMask);
        }

        mEventMask = NGUITools.AddChild<UIWidget>(GameObject.Find("UI Root"));
        // A 9999-unit collider at depth 999 covers the screen above other widgets, swallowing
        // touches while the mask is active.
        mEventMask.gameObject.AddComponent<BoxCollider>().size = new Vector3(9999, 9999);
        mEventMask.depth = 999;
        mEventMask.name = "Event Mask";
        // The mask starts active, so the page ignores touches until OnIsLoadingCheck sees
        // IsLoading cleared.
        mEventMask.gameObject.SetActive(true);

        // Polled every 0.3 s; OnIsLoadingCheck cancels this invoke itself once loading ends.
        this.InvokeRepeating("OnIsLoadingCheck", 0.3f, 0.3f);
    }
    protected void AutoInitPopup()
    {
        if (mGameMenu != null)
        {
            GameObject.Destroy(mGameMenu);
        }

        mGameMenu = NGUITools.AddChild(GameObject.Find("UI Root"), Resources.Load("UI/Base/Prefabs/PopupMenu") as GameObject);
        mGameMenu.name = "GameMenu";

        PopupMenu popup = mGameMenu.GetComponent<PopupMenu>();
        // Going home hides the banner first, then loads the Home scene.
        popup.OnClickGoHome += () => {
            this.HideAds();
            this.GotoScene("Home");
        };
        popup.OnClickTakePhoto += OnClickTakePhoto;
    }
    protected void AutoInitSnapShot()
    {
        if (mSnapshot != null)
        {
            GameObject.Destroy(mSnapshot.gameObject);
        }

        string resPath = "UI/Base/Prefabs/Snapshot";
        GameObject go = NGUITools.AddChild(GameObject.Find("UI Root"), Resources.Load(resPath) as GameObject);
        go.name = "Snapshot";

        mSnapshot = go.GetComponent<Snapshot>();
        mSnapshot.OnClickClose += OnSnapshotClickClose;
    }
    protected void AutoInitSnapShotWatermark()
    {
        if (mSnapshotWaterMark != null)
        {
            GameObject.Destroy(mSnapshotWaterMark);
        }

        string resPath = "UI/Base/Prefabs/SnapshotWaterMark";
        mSnapshotWaterMark = NGUITools.AddChild(GameObject.Find("UI Root"), Resources.Load(resPath) as GameObject);
        mSnapshotWaterMark.name = "SnapshotWaterMark";
        // Kept inactive; DoSnapshot hands it to the watermark helpers when a photo is taken.
        mSnapshotWaterMark.SetActive(false);
    }

    void OnDestroy()
    {
        // Teardown kills every HOTween tween and stops sound effects before the SuperDestroy hook
        // runs.
        Store.OnStorePurchasedCallback -= OnNotityPurchased;
        HOTween.Kill();

        //防止声音没停
        WJSound2D.StopAllEffect();

        SuperDestroy();
    }
    protected virtual void SuperDestroy()
    {
        
    }

    void LateUpdate()
    {
        // Escape acts as a back button, ignored during loading: Home closes the app, Main saves
        // missions and car state before going to Choose, training pages return to FireStation, and
        // other pages go to Main.
        if (Input.GetKeyUp(KeyCode.Escape) &&  ! IsLoading)
        {
            if (this.GetPageNum() == PageNumber.Home)
            {
                WJUtils.CallAction_Void(WJActionID.AppClose, String.Empty);
            }
            else if (this.GetPageNum() == PageNumber.Choose)
            {   //选择界面
                this.GotoScene("Home");
            }
            else if (this.GetPageNum() == PageNumber.Main)
            {
                GameManager mgr = Singleton<GameManager>.Instance;
                mgr.SaveMissions();
                mgr.SavePlayerCarSRT();

                this.HideAds();
                this.GotoScene("Choose");
            }
            else if (this.GetPageNum() == PageNumber.MedalWall)
            {
                //勋章墙
                this.GotoScene("Main");
            }
            else if (this.GetPageNum() == PageNumber.FireStation)
            {
                //消防局
                this.GotoScene("Main");
            }
            else if (this.GetPageNum() == PageNumber.P011 || this.GetPageNum() == PageNumber.P012 || this.GetPageNum() == PageNumber.P013)
            {
                //训练
                this.GotoScene("FireStation");
            }
            else
            {
                this.GotoScene("Main");
            }
        }
    }

    protected void OnIsLoadingCheck()
    {
        if ( ! IsLoading)
        {
            mEventMask.gameObject.SetActive(false);
            this.CancelInvoke("OnIsLoadingCheck");
        }
    }

    protected void AdsUpdate()
    {
        string[] anchors;
        // Main adds "Radar" to the objects whose anchor offsets follow the ad banner.
        if (this.GetPageNum() == PageNumber.Main)
        {
            anchors = new string[] {
                "GameMenu",
                "Radar",
                "Screen_Top",
                "Screen_TopRight",
                "Screen_TopLeft",
            };
        }
        else
        {
            anchors = new string[] {
                "GameMenu",
                "Screen_Top",
                "Screen_TopRight",
                "Screen_TopLeft",
            };
        }
        Common.SetUIAnchorOffsetByAds(anchors);
    }
    /// <summary>
    /// Runs every 0.5 s from SuperStart and decides whether the fast AdsUpdate loop should run.
    /// </summary>
    protected void OnCheckAdTimer()
    {
        float y = mTopAnchor.pixelOffset.y;
        // The top offset counts as settled when it is at least one banner height down while the
        // banner shows, or near zero while it is hidden. With a 100-pixel banner showing, y = -100
        // passes (-100 < -99) and AdsUpdate stops; y = -50 fails, so AdsUpdate runs every 0.03 s.
        if ((y < -Common.GetAdsRealSize().y + 1 && Common.IsAdsReallyVisible()) || (y > -1 && ! Common.IsAdsReallyVisible()))
        {
            //停掉
            if (mIsAdsUpdating)
            {
                mIsAdsUpdating = false;
                this.CancelInvoke("AdsUpdate");
            }
        }
        else
        {
            //开启
            if ( ! mIsAdsUpdating)
            {
                this.InvokeRepeating("AdsUpdate", 0.03f, 0.03f);
                mIsAdsUpdating = true;
            }
        }

    }

    protected void OnGobackClick()
    {
        this.OnClickGoToMain();
    }
    protected void OnClickGoToMain()
    {
        this.HideAds();
        this.GotoScene("Main");
    }
    protected void OnClickTakePhoto()
    {
        StartCoroutine("DoSnapshot");
    }
    protected void OnSnapshotClickClose()
    {
        this.OnNotifySnapshotClose();

        // Ads hidden in OnNotifySnapshotBefore come back only here, when the viewer closes,
        // followed by a Chartboost interstitial and release of the stored screenshot.
        Common.ShowAdsLastPos();
        Common.ShowChartBoost(true, false, WJUtils.ChartboostLocation.Default);
        WJUtils.ReleaseLastScreenshot();
    }
    protected bool OnClickHeart(DragObject sender)
    {
        Common.PlaySoundEffect("Common:button");
        GameManager mgr = Singleton<GameManager>.Instance;
        mgr.SaveMissions();
        mgr.SavePlayerCarSRT();

        this.HideAds();
        // The scene name is the enum name, "MedalWall".
        this.GotoScene(PageNumber.MedalWall.ToString());

        return false;
    }

    /// <summary>
    /// Hides ads, the popup menu and any "AdsMask" object under UI Root, and blocks touches so
    /// nothing is tapped during the capture.
    /// </summary>
    protected virtual void OnNotifySnapshotBefore()
    {
        this.HideAds();
        if (mGameMenu != null)
        {
            mGameMenu.gameObject.SetActive(false);
        }
        GameObject obj = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "AdsMask");
        if (obj != null)
        {
            obj.SetActive(false);
        }
        this.SetSceneTouchEnable(false);
    }
    /// <summary>
    /// Restores the menu, AdsMask and touch; the ad banner stays hidden until OnSnapshotClickClose.
    /// </summary>
    protected virtual void OnNotifySnapshotAfter()
    {
        //界面UI
        if (mGameMenu != null)
        {
            mGameMenu.gameObject.SetActive(true);
        }
        GameObject obj = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("UI Root"), "AdsMask");
        if (obj != null)
        {
            obj.SetActive(true);
        }
        this.SetSceneTouchEnable(true);
    }
    protected virtual void OnNotifySnapshotClose()
    {

    }
    /// <summary>
    /// Refreshes the cached purchase flag whenever the store reports a purchase.
    /// </summary>
    protected virtual void OnNotityPurchased()
    {
        Common.s_IsPurchasedAll = Common.IsInAppPurchased();
    }
    protected virtual void OnNotifyGameCompleted()
    {
        // Plays the reward effect into the heart panel, then returns to Main in its callback.
        HeartEffectPanel.ShowEffect(this.GetRewardCount(), mHeartPanel, () => {
            this.OnClickGoToMain();
        });
    }
    protected virtual void OnNotifyBeginGoNextScene(string sceneName)
    {
        // Applies only to pages whose enum value is from 5 to 19 inclusive; their free-unlock flag
        // is cleared when leaving.
        if ((int)this.GetPageNum() >= 5 && (int)this.GetPageNum() <= 19)
        {
            //挑战
            WJUtils.SetGetFreeUnlocked(this.GetPageNum().ToString(), false);
        }
    }
    protected virtual int GetRewardCount()
    {
        // The reward comes from the mission template keyed by this page.
        return MissionTemplate.Tem(this.GetPageNum()).RewardsValue;
    }

    //调用我表示小游戏完成啦
    protected void CompleteGame()
    {
        // An empty CurrentMissionId leaves every mission state unchanged; either way touch is
        // blocked and the id cleared before the completion hook.
        GameManager mgr = Singleton<GameManager>.Instance;
        if (mgr.CurrentMissionId != String.Empty)
        {
            mgr.QueryMissionInstance(mgr.CurrentMissionId).State = MissionState.Completed;
        }
        this.SetSceneTouchEnable(false);
        mgr.CurrentMissionId = String.Empty;

        // Runs last, so overrides see touch disabled and the mission id cleared; PTraining
        // re-enables touch in its override.
        this.OnNotifyGameCompleted();
    }

    /// <summary>
    /// Started by name from OnClickTakePhoto, so renaming it breaks the photo button.
    /// </summary>
    private IEnumerator DoSnapshot()
    {
        this.OnNotifySnapshotBefore();
        // The zero-second wait that follows still defers capture to the next frame. MedalWall and
        // FireStation capture through the UI camera, other pages through Camera.main.
        WJSound2D.PlayEffectOneShot("Audio/2d/camera", 1);

        //等待xx秒(保证ui隐藏后再截屏)
        yield return new WaitForSeconds(0.0f);

        //截屏，根据不同场景深度 
        Texture2D texture = WJUtils.CaptureScreen(
                    this.GetPageNum() == PageNumber.MedalWall || this.GetPageNum() == PageNumber.FireStation ? UICamera.mainCamera : Camera.main,
                    false,
                    -1
            );

        //水印
        WJUtils.AppendWatermarkBegin(mSnapshotWaterMark);

        //Export
        float oldDepth = UICamera.mainCamera.depth;
        // On pages other than MedalWall and FireStation the UI camera drops to depth -10 while the
        // watermark is composed, then gets its old depth back after the 0.5 s wait.
        UICamera.mainCamera.depth = this.GetPageNum() == PageNumber.MedalWall || this.GetPageNum() == PageNumber.FireStation ? oldDepth : -10;

        //等待xx秒(保证ui隐藏后再截屏)
        yield return new WaitForSeconds(0.5f);

        //追加水印
        texture = WJUtils.AppendWatermark(mSnapshotWaterMark);
        UICamera.mainCamera.depth = oldDepth;

        mSnapshot.ShowSnapshot(texture);
        this.OnNotifySnapshotAfter();

        WJUtils.UmengEvent("useCamera");
    }
    protected void GotoScene(string sceneName)
    {
        // The load is requested first, then the hook runs and touches are blocked so nothing fires
        // during the transition.
        LoadingScene.GotoScene(sceneName, "LoadingScene", 1f, 0.6f);

        this.OnNotifyBeginGoNextScene(sceneName);
        this.SetSceneTouchEnable(false);
    }
    protected void ShowAds()
    {
        Common.ShowAds(Common.AdsPosition.Top);
    }
    protected void HideAds()
    {
        WJUtils.HideAds();
    }
    protected void OpenTheMultiTouch()
    {
        UICamera[] arrUICamera = FindObjectsOfType<UICamera>();
        for (int i = 0; i < arrUICamera.Length; ++i)
        {
            arrUICamera[i].allowMultiTouch = true;
        }
    }
    protected void CloseTheMultiTouch()
    {
        UICamera[] arrUICamera = FindObjectsOfType<UICamera>();
        for (int i = 0; i < arrUICamera.Length; ++i)
        {
            arrUICamera[i].allowMultiTouch = false;
        }
    }
    protected GameObject FindAndCreateAnchor(string name, UIAnchor.Side side)
    {
        // Returns the named object under UI Root, creating it at unit scale if absent; a UIAnchor
        // is added only when missing, so an existing anchor keeps its side.
        GameObject uiRoot = GameObject.Find("UI Root");

        GameObject go = WJUtils.FindGameObjectByName(uiRoot, name);
        if (go == null)
        {
            go = new GameObject();
            go.name = name;
            go.transform.parent = uiRoot.transform;
            go.transform.localScale = Vector3.one;
        }
        if (go.GetComponent<UIAnchor>() == null)
        {
            go.AddComponent<UIAnchor>().side = side;
        }
        return go;
    }
    protected void MoveToPaths(GameObject obj, List<Transform> paths, float time, TweenDelegate.TweenCallback callback)
    {
        Vector3[] arr = new Vector3[paths.Count];
        // Copies waypoint positions in list order; an empty list gives an empty path.
        for (int i = 1; i <= paths.Count; ++i)
        {
            arr[i - 1] = paths[i - 1].position;
        }
        // Moves along a linear path through the waypoints with the object turned to face along it;
        // callback fires at the end.
        TweenParms parms = new TweenParms().Prop("position", new PlugVector3Path(arr, PathType.Linear).OrientToPath()).OnComplete( callback );
        HOTween.To(obj.transform, time, parms);
    }
    protected void MoveCamera(Camera camera, GameObject first, GameObject end, TweenDelegate.TweenCallback callback, float cameraMoveDuration = 1.2f, float cameraRetreatDuration = 0.6f, float retreat = 1f)
    {
        // Two stages: ease to end's position and rotation over cameraMoveDuration, then back off
        // retreat units against end's forward over cameraRetreatDuration before callback. With
        // retreat 1 the camera stops one unit behind end.
        TweenParms parms = new TweenParms().Prop("position", end.transform.position).Prop("rotation", end.transform.rotation).Ease(EaseType.EaseInOutSine)
                .OnComplete(() => {
                    parms = new TweenParms()
                        .Prop("position", end.transform.position - end.transform.forward * retreat)
                        .OnComplete(callback);
                    HOTween.To(camera.gameObject.transform, cameraRetreatDuration, parms);
                })
                ;
        HOTween.To(camera.gameObject.transform, cameraMoveDuration, parms);
    }
    protected int[] ArrayRandomNoRepeatElement(int arrayCount, int catchCount)
    {
        // Returns null when more values are asked for than exist; catchCount 0 gives an empty
        // array.
        if (catchCount > arrayCount)
        {
            return null;
        }

        int[] result = new int[catchCount];

        int[] arr = new int[arrayCount];
        for (int i = 0; i < arrayCount; ++i)
        {
            arr[i] = i;
        }

        int index = 0;
        int range = arrayCount;
        int temp = 0;

        // Partial Fisher–Yates: each pick swaps the chosen value past the shrinking range. For
        // arrayCount 5, catchCount 2: index 1 gives result[0]=1 and arr becomes [0,4,2,3,1] with
        // range 4, so the next draw from 0..3 cannot repeat 1.
        for (int i = 0; i < catchCount; ++i)
        {
            index = UnityEngine.Random.Range(0, range);
            result[i] = arr[index];

            if (index != range - 1)
            {
                temp = arr[index];
                arr[index] = arr[range - 1];
                arr[range - 1] = temp;
            }
            range--;
        }
        return result;
    }
    public void SetSceneTouchEnable(bool enable)
    {
        // The mask is active exactly when touch is disabled.
        mEventMask.gameObject.SetActive(! enable);
    }
}
