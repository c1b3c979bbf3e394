/*
 * Runs a staged car-wash mini-game. Dragging the shampoo tool spawns bubbles on the car until
 * there are 120. A spray pipeline's particles then pop them, and at 20 percent remaining the rest
 * are cleared and a duster tool is shown, which rubs away a watermark overlay. When the watermark
 * is nearly gone, the ladder and water tank animate open and a pour pipeline fills a fluid
 * surface. Reaching the fill level closes the tank and calls CompleteGame. The bubble root's child
 * count drives the dirt overlay alpha and the first two stage changes, and mAddWaveDuration links
 * particle hits to the per-frame fluid rise.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class P010Scene : PBase
{
    /// <summary>
    /// Bubble count that ends the shampoo stage and divides the child count to get the dirt alpha;
    /// 20 percent of it (24 bubbles) triggers the duster stage.
    /// </summary>
    private const int mMaxBubbleCount = 120;

    protected GameObject mDuster;
    protected GameObject mShampoo;
    protected MeshCollider mCarBodyCollider;
    protected MeshCollider mCarGlassCollider;
    protected MeshCollider mCarStageCollider;

    protected GameObject mBubbleRoot;
    protected GameObject mCleanDragHitCol;
    protected GameObject mPourDragHitCol;
    protected P010CleanPipeLine mCleanPipeline;
    protected P010PourPipeLine mPourPipeline;
    protected GameObject mDirty;
    protected GameObject mWaterMark;
    protected GameObject mCameraSign;
    protected GameObject mCarLadder;
    protected GameObject mCarWaterBox;
    protected GameObject mCarWaterBoxCap;
    protected GameObject mCarWaterRoot;
    protected LBFluidWave mFluidWave;
    /// <summary>
    /// Set to Spray, Duster and PourWater as stages advance, but only the Duster value is read, to
    /// keep the bubble-clearing transition from running twice.
    /// </summary>
    protected State mCurrentState;
    /// <summary>
    /// Countdown in seconds, lowered every frame by Update; while positive the fluid rises, and
    /// OnFluidCollision only adds a wave once it has gone below zero.
    /// </summary>
    protected float mAddWaveDuration;
    /// <summary>
    /// One-shot guard so the tank-closing sequence starts only on the first collision after the
    /// fluid is full.
    /// </summary>
    protected bool mIsCanOnCollision = true;

    protected enum State
    {
        Bubble,
        Spray,
        Duster,
        PourWater
    }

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
        // 初始化物件和碰撞
        BindAndInitElement();
        // 產生 泡泡子物件父節點
        CreateBubbleRoot();
        ShowUITool(mShampoo, 0.3f);
        Common.PlaySoundEffect("P010:001");
        Entity aPlayerCarEntity = GameObject.Find("PlayerCar").AddComponent<Entity>();

        aPlayerCarEntity.PlayAnimation("face", WrapMode.Loop, 0.1f, 0.9f);
    }

    void Update()
    {
        // The fluid rises 0.2 units per second while the countdown is positive, capped at 1.3, the
        // same level OnFluidCollision checks to finish. From the 0.3 set in PreparePour, a steady
        // stream needs about 5 s of positive countdown to fill.
        mAddWaveDuration -= Time.deltaTime;
        if (mAddWaveDuration > 0)
        {
            mFluidWave.BaseHeight += Time.deltaTime * 0.2f;
            if (mFluidWave.BaseHeight > 1.3f)
            {
                mFluidWave.BaseHeight = 1.3f;
            }
        }
    }

    /// <summary>
    /// 產生 泡泡子物件父節點
    /// </summary>
    protected void CreateBubbleRoot()
    {
        mBubbleRoot = new GameObject("BubbleRoot");
        // Parented to the car body so bubbles move with it; its childCount is read elsewhere as
        // the bubble count.
        mBubbleRoot.transform.parent = GameObject.Find("Art/PlayerCar/body").transform;
    }

    /// <summary>
    /// 初始化物件和碰撞
    /// </summary>
    protected void BindAndInitElement()
    {
        GameObject ui = GameObject.Find("UI Root");
        mDuster = WJUtils.FindGameObjectByNameInAllChildren(ui, "Duster");
        mShampoo = WJUtils.FindGameObjectByNameInAllChildren(ui, "Shampoo");
        // Both tools are wired now, though the duster only slides into view when the duster stage
        // begins.
        DragItem dusterItem = WJUtils.FindGameObjectByNameInAllChildren(mDuster, "item").GetComponent<DragItem>();
        dusterItem.OnMoving += OnDusterMoving;
        DragItem shampooItem = WJUtils.FindGameObjectByNameInAllChildren(mShampoo, "item").GetComponent<DragItem>();
        shampooItem.OnMoving += OnShampooMoving;

        GameObject art = GameObject.Find("Art");
        // These colliders give GenerateBubble's raycasts car surfaces to hit; they are disabled
        // when the duster stage begins.
        mCarBodyCollider = WJUtils.FindGameObjectByNameInAllChildren(art, "car_body").AddComponent<MeshCollider>();
        mCarGlassCollider = WJUtils.FindGameObjectByNameInAllChildren(art, "glass").AddComponent<MeshCollider>();
        mCarStageCollider = WJUtils.FindGameObjectByNameInAllChildren(art, "car_stage").AddComponent<MeshCollider>();

        mCleanDragHitCol = GameObject.Find("CleanCollider");
        // Both drag colliders start inactive; the clean one turns on with the spray stage and the
        // pour one after the tank lid opens.
        mCleanDragHitCol.SetActive(false);
        mPourDragHitCol = GameObject.Find("PourCollider");
        mPourDragHitCol.SetActive(false);

        mCleanPipeline = GameObject.Find("Clean").AddComponent<P010CleanPipeLine>();
        mPourPipeline = GameObject.Find("Fill").AddComponent<P010PourPipeLine>();

        mDirty = GameObject.Find("Art/PlayerCar/body/Dirty/Dirty");
        mWaterMark = GameObject.Find("Art/PlayerCar/body/Dirty/Watermark");
        // Starts fully transparent; each popped bubble sets its alpha to one minus the dirt alpha.
        mWaterMark.renderer.material.color = new Color(1, 1, 1, 0);

        mCameraSign = GameObject.Find("Art/CameraPosition");
        mCarLadder = GameObject.Find("Art/PlayerCar/body/car_ladder");

        mCarWaterBox = GameObject.Find("waterTank");
        mCarWaterBoxCap = GameObject.Find("waterTank/waterTank_lid");
        mCarWaterRoot = GameObject.Find("waterTank_Collider");
        mFluidWave = GameObject.Find("WaterEntity").GetComponent<LBFluidWave>();
        // Particle hits on the water surface go to OnFluidCollision until that handler is cleared
        // when the tank is full.
        mFluidWave.gameObject.AddComponent<ParticleCollision>().OnCollision = OnFluidCollision;
        mFluidWave.BaseHeight = 0.1f;
        mCarWaterRoot.SetActive(false);

    }

    /// <summary>
    /// Slides a tool to local position (0, 52, 0) over 0.6 s after the given delay, then runs the
    /// optional callback.
    /// </summary>
    protected void ShowUITool(GameObject go, float delay, TweenDelegate.TweenCallback callback = null)
    {
        Common.PlaySoundEffect("P010:002");

        TweenParms param = new TweenParms();
        param.Prop("localPosition", new Vector3(0, 52, 0));
        param.Ease(EaseType.EaseInOutBack);
        param.Delay(delay);
        param.OnComplete(callback);
        HOTween.To(go.transform, 0.6f, param);
    }

    protected void GenerateBubble(Vector2 screenPt)
    {
        // 建立泡泡
        Ray ray = Camera.main.ScreenPointToRay(screenPt);
        RaycastHit hit;
        // Hits on existing bubble holders (named "bc") are skipped so bubbles are not stacked on
        // bubbles.
        if (Physics.Raycast(ray, out hit)
           && hit.collider.gameObject.name != "bc")
        {
            if (!Common.IsPlaySoundEffect("P010:003"))
            {
                Common.PlaySoundEffect("P010:003");
            }

            // Each bubble is a "bc" holder with a 0.18 sphere collider whose particle hits call
            // OnBubbleCollision; the visible prefab is its first child, which CleanBubble relies
            // on.
            GameObject ball = new GameObject("bc");
            ball.transform.parent = mBubbleRoot.transform;
            ball.transform.position = hit.point;
            ball.AddComponent<SphereCollider>().radius = 0.18f;
            ParticleCollision pc = ball.AddComponent<ParticleCollision>();
            pc.OnCollision += OnBubbleCollision;


            GameObject go = Instantiate(Resources.Load("Scene/P010/prefab/Ball")) as GameObject;
            go.transform.parent = ball.transform;
            go.transform.position = hit.point;
            // Points the prefab along the surface normal so it sits flat on the car.
            go.transform.LookAt(hit.point + hit.normal);
            go.name = "Bubble";


            // The bubble pops in from a random 0.3 to 0.6 scale up to 2 to 4 over 0.2 to 0.5 s,
            // then pulses forever to 1.1 to 1.3 times that size and back; a bigScale of 3 pulses
            // between 3 and about 3.6.
            Vector3 bigScale = Vector3.one * UnityEngine.Random.Range(2f, 4f);
            go.transform.localScale = Vector3.one * UnityEngine.Random.Range(.3f, .6f);

            TweenParms param = new TweenParms();
            param.Prop("localScale", bigScale);
            param.Ease(EaseType.EaseOutBack);
            param.OnComplete(
                () =>
                {
                    Sequence seq = new Sequence();
                    seq.Append(HOTween.To(go.transform, 0.6f, "localScale", go.transform.localScale * UnityEngine.Random.Range(1.1f, 1.3f)));
                    seq.Append(HOTween.To(go.transform, 0.6f, "localScale", go.transform.localScale));

                    seq.loops = -1;
                    seq.Play();
                });
            HOTween.To(go.transform, UnityEngine.Random.Range(0.2f, 0.5f), param);
        }
    }

    /// <summary>
    /// Shows the clean pipeline 6 units lower, aims it at the car and pulls the camera back 3 units
    /// along its forward; OnBubbleCollision moves the camera forward again when the pipeline is
    /// hidden.
    /// </summary>
    protected void ShowCleanPipeLine()
    {
        Common.PlaySoundEffect("P010:004", 0.3f);

        // 顯示管線
        mCleanPipeline.Show(mCleanPipeline.transform.localPosition + new Vector3(0, -6, 0));

        mCleanPipeline.Target = GameObject.Find("PlayerCar");
        // 調整攝影機
        HOTween.To(Camera.main.transform, 0.8f, "position", Camera.main.transform.position - 3 * Camera.main.transform.forward);
    }

    /// <summary>
    /// Fades the bubble's child material to zero alpha over 1 s, then destroys the holder and runs
    /// the callback. The kill first stops any tween already on that material, such as an earlier
    /// fade. Disabling the collider at once keeps further spray particles from restarting the fade
    /// on the same bubble.
    /// </summary>
    protected void CleanBubble(GameObject go, TweenDelegate.TweenCallback callback)
    {
        HOTween.Kill(go.transform.GetChild(0).renderer.material);
        TweenParms param = new TweenParms();
        Color endColor = go.transform.GetChild(0).renderer.material.color;
        endColor.a = 0;
        param.Prop("color", endColor);
        param.OnComplete(() =>
            {
                Destroy(go);
                if (callback != null)
                {
                    callback();
                }
            });
        HOTween.To(go.transform.GetChild(0).renderer.material, 1, param);
        go.GetComponent<Collider>().enabled = false;
    }

    /// <summary>
    /// After the camera reaches mCameraSign, shows the water at level 0.3 with four corner waves,
    /// then chains tweens: the ladder turns to -90 on Y, the tank rises 1.7, and the lid turns to
    /// -90 on X. Only then is the pour drag collider enabled and the pour pipeline shown. Each step
    /// reassigns the captured param before starting the next tween, so the nested callbacks use the
    /// new settings.
    /// </summary>
    protected void PreparePour()
    {
        // 移動攝影機
        MoveCamera(Camera.main, Camera.main.gameObject, mCameraSign, () =>
            {
                mCarWaterRoot.SetActive(true);
                mFluidWave.BaseHeight = 0.3f;
                mFluidWave.AddWaveInLocalPosition(new Vector2(1, 0.4f), 0.3f, UnityEngine.Random.Range(0.03f, 0.1f), 3f, 0.1f, -1f, 0.1f, 5f);
                mFluidWave.AddWaveInLocalPosition(new Vector2(1, -0.4f), 0.3f, UnityEngine.Random.Range(0.03f, 0.1f), 3f, 0.1f, -1f, 0.1f, 5f);
                mFluidWave.AddWaveInLocalPosition(new Vector2(-1, 0.4f), 0.3f, UnityEngine.Random.Range(0.03f, 0.1f), 3f, 0.1f, -1f, 0.1f, 5f);
                mFluidWave.AddWaveInLocalPosition(new Vector2(-1, -0.4f), 0.3f, UnityEngine.Random.Range(0.03f, 0.1f), 3f, 0.1f, -1f, 0.1f, 5f);
                Common.PlaySoundEffect("P010:009");

                TweenParms param = new TweenParms();
                param.Prop("localRotation", new Vector3(0, -90, 0));
                param.Ease(EaseType.Linear);
                param.OnComplete(
                    () =>
                    {
                        param = new TweenParms();
                        param.Prop("localPosition", mCarWaterBox.transform.localPosition + new Vector3(0, 1.7f, 0));
                        param.Ease(EaseType.Linear);
                        param.OnComplete(
                            () =>
                            {
                                Common.PlaySoundEffect("P010:011");
                                param = new TweenParms();
                                param.Prop("localRotation", new Vector3(-90, 0, 0));
                                param.Ease(EaseType.EaseOutBack);
                                param.OnComplete(
                                    () =>
                                    {
                                        Common.PlaySoundEffect("P010:012");
                                        Common.PlaySoundEffect("P010:013");
                                        // 可拖曳裝水
                                        mPourDragHitCol.SetActive(true);

                                        mPourPipeline.Show(mPourPipeline.transform.localPosition + new Vector3(0, -6, 0));
                                    });
                                HOTween.To(mCarWaterBoxCap.transform, 0.6f, param);
                            });
                        HOTween.To(mCarWaterBox.transform, 0.6f, param);
                    }
                );
                HOTween.To(mCarLadder.transform, 0.8f, param);
            }
            , 0.6f, 0.3f, 1f);
    }

    /// <summary>
    /// A particle hit adds a wave at the hit point at most once per 0.3 s and restarts the
    /// countdown that lets Update raise the level.
    /// </summary>
    protected void OnFluidCollision(ParticleSystem.CollisionEvent info)
    {
        if (mAddWaveDuration < 0)
        {
            mFluidWave.AddWaveInWorldPosition(info.intersection, 0.6f, 0.15f, 5f, 0.2f, 1f, 0.6f, 1.8f);
            mAddWaveDuration = 0.3f;
        }

        // Once the level reaches Update's 1.3 cap, the handler is detached and the countdown
        // zeroed so nothing more is added. The pour pipeline is hidden, then PreparePour's tweens
        // are reversed (lid closes, tank drops 1.7, ladder turns back) before CompleteGame.
        if (mFluidWave.BaseHeight >= 1.3f
            && mIsCanOnCollision)
        {
            mIsCanOnCollision = false;
            mFluidWave.gameObject.GetComponent<ParticleCollision>().OnCollision = null;
            mAddWaveDuration = 0;
            mPourPipeline.Hide(
                () =>
                {
                    Common.PlaySoundEffect("P010:015", 0.3f);
                    TweenParms param = new TweenParms();
                    param.Prop("localRotation", Vector3.zero);
                    param.Ease(EaseType.EaseInBack);
                    param.OnComplete(
                        () =>
                        {
                            param = new TweenParms();
                            param.Prop("localPosition", mCarWaterBox.transform.localPosition - new Vector3(0, 1.7f, 0));
                            param.Ease(EaseType.Linear);
                            param.OnComplete(
                                () =>
                                {
                                    Common.PlaySoundEffect("P010:016");
                                    param = new TweenParms();
                                    param.Prop("localRotation", Vector3.zero);
                                    param.Ease(EaseType.Linear);
                                    param.OnComplete(
                                        () =>
                                        {
                                            CompleteGame();
                                        });
                                    HOTween.To(mCarLadder.transform, 0.6f, param);
                                });
                            HOTween.To(mCarWaterBox.transform, 0.6f, param);
                        });
                    HOTween.To(mCarWaterBoxCap.transform, 0.6f, param);
                }
            );

        }
    }

    /// <summary>
    /// After each bubble's fade ends, dirt alpha becomes childCount / 120 and the watermark takes
    /// the rest; 60 children give 0.5 for both.
    /// </summary>
    protected void OnBubbleCollision(ParticleSystem.CollisionEvent info)
    {
        CleanBubble(info.collider.gameObject, () =>
            {
                // 剔除泡泡後更新平面覆顏色
                mDirty.renderer.material.color = new Color(1f, 1f, 1f, mBubbleRoot.transform.childCount / (float)mMaxBubbleCount);
                mWaterMark.renderer.material.color = new Color(1, 1, 1, 1 - mDirty.renderer.material.color.a);

                // At 24 children or fewer, the remaining bubbles are cleared, the dirt fades out
                // and the watermark to opaque white. When the clean pipeline is hidden, the camera
                // moves back, the duster appears, and the car colliders are swapped for a
                // watermark mesh collider for the duster's raycasts.
                if (mBubbleRoot.transform.childCount <= 0.2f * mMaxBubbleCount
                    && mCurrentState != State.Duster)
                {
                    mCurrentState = State.Duster;
                    // Holders are only destroyed after their 1 s fade, so childCount and the
                    // indexes stay fixed through this loop; the null callbacks keep this block
                    // from being entered again.
                    for (int i = 0; i < mBubbleRoot.transform.childCount; i++)
                    {
                        CleanBubble(mBubbleRoot.transform.GetChild(i).gameObject, null);
                    }
                    HOTween.To(mDirty.renderer.material, 0.6f, "color", new Color(1f, 1f, 1f, 0));
                    HOTween.To(mWaterMark.renderer.material, 0.6f, "color", Color.white);
                    mCleanPipeline.Hide(
                        () =>
                        {
                            HOTween.To(Camera.main.transform, 0.6f, "position", Camera.main.transform.position + 3 * Camera.main.transform.forward);
                            Destroy(mCleanPipeline.gameObject);
                            ShowUITool(mDuster, 0f);

                            mCleanDragHitCol.SetActive(false);
                            mWaterMark.AddComponent<MeshCollider>();
                            mCarBodyCollider.enabled = false;
                            mCarGlassCollider.enabled = false;
                            mCarStageCollider.enabled = false;
                        });

                }
            }
        );
    }

    /// <summary>
    /// Each drag move tries to spawn one bubble under the touch; returns true only when the 120th
    /// exists, after removing the tool and starting the spray stage.
    /// </summary>
    protected bool OnShampooMoving(DragObject sender, Vector2 delta)
    {
        GenerateBubble(UICamera.currentTouch.pos);

        if (mBubbleRoot.transform.childCount >= mMaxBubbleCount)
        {
            sender.RemoveSelf(new Vector3(0, -100, 0));
            mCleanDragHitCol.SetActive(true);
            mCurrentState = State.Spray;
            ShowCleanPipeLine();
            return true;
        }
        return false;
    }

    /// <summary>
    /// Any raycast hit lowers the watermark alpha by 0.015, clamped at zero; from 1.0 it takes 54
    /// hits to drop below 0.2, at 0.19, which removes the tool, fades the watermark out and starts
    /// PreparePour.
    /// </summary>
    protected bool OnDusterMoving(DragObject sender, Vector2 delta)
    {
        Ray ray = Camera.main.ScreenPointToRay(UICamera.currentTouch.pos);
        if (Physics.Raycast(ray))
        {
            Color endColor = mWaterMark.renderer.material.color;
            endColor.a -= 0.015f;
            endColor.a = Mathf.Max(0, endColor.a);
            mWaterMark.renderer.material.color = endColor;
            if (!Common.IsPlaySoundEffect("P010:008"))
            {
                Common.PlaySoundEffect("P010:008");
            }

            if (endColor.a < 0.2f)
            {
                sender.RemoveSelf(new Vector3(0, -100, 0));
                HOTween.To(mWaterMark.renderer.material, 0.6f, "color", new Color(1f, 1f, 1f, 0));
                mCurrentState = State.PourWater;
                PreparePour();
                return true;
            }
        }
        return false;
    }

    protected override PageNumber GetPageNum()
    {
        return PageNumber.P010;
    }
}
