/*
 * Runs a mission in which animals walk between two markers. At load, each child marker under
 * CharacterRoot is replaced by a randomly chosen pig or cow at the same local position, and the
 * root is moved to StartPos. SuperStart registers two extra states, CarClosing and AnimalWalk.
 * When the car's box collider meets RoadCollider, the car is set to gear 0 and the state becomes
 * CarClosing. Once QueryRpm drops below 0.01, AnimalWalk moves every animal along the
 * StartPos-to-EndPos offset. When TickTime reaches 6, the mission completes and the direction
 * flips.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;

public class MissionP015 : Mission {

    protected BoxCollider mRoadCollider;
    protected GameObject mStartPos;
    protected GameObject mEndPos;

    protected GameObject mCharacterRoot;    //Entity在Scene上的父物体
    protected List<Entity> mCharacterList;    //这些角色实体角色存储在List中待用
    
    /// <summary>
    /// These are prefab names under Entity/Prefab/. The int Random.Range excludes its upper bound,
    /// so each marker picks index 0 or 1 with equal chance.
    /// </summary>
    private string[] mCharacterNames = new string[] { "pig", "cow" };

    /// <summary>
    /// The camera is raised by 8 when walking starts and lowered by 8 on exit. Both checks read
    /// this flag, so changing it in between leaves the height off by 8.
    /// </summary>
    public bool NeedRiseCamera = true;  //需要改变相机高度，默认是需要
    
    //这个变量是区分是初始到结束位置，还是结束到初始位置。
    protected bool mIsInStartPos = true;

    public struct CharacterInfo {
        public Vector3 localPosition;
        public string name;

        public CharacterInfo(Vector3 _pos, string _name) {
            name = _name;
            localPosition = _pos;
        }
    }

    public MissionP015() {
    }
    
    protected override void MissionElementLoad() {
        //mission room内元素
        mRoadCollider = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "RoadCollider").GetComponent<BoxCollider>();
        mStartPos = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "StartPos");
        mEndPos = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "EndPos");
        mCharacterRoot = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "CharacterRoot");
        
        List<CharacterInfo> pos_name = new List<CharacterInfo>();

        //初始化mCharacterList
        mCharacterList = new List<Entity>();

        //保存角色信息，然后把角色节点都剔除
        for(int i = 0; i < mCharacterRoot.transform.childCount; i++) {
            // Destroy takes effect at the end of the frame, so childCount and GetChild(i) stay
            // stable while this loop reads every marker; three markers give three entries.
            pos_name.Add(new CharacterInfo(mCharacterRoot.transform.GetChild(i).localPosition, mCharacterNames[Random.Range(0, mCharacterNames.Length)]));
            Destroy(mCharacterRoot.transform.GetChild(i).gameObject);
        }

        //实例化角色，然后加入mCharacterList
        for(int i = 0; i < pos_name.Count; i++) {
            // The list is filled in marker order, and that order later sets each animal's walk
            // delay.
            GameObject go = WJUtils.InstantiatePrefab("Entity/Prefab/" + pos_name[i].name, mCharacterRoot, true);
            go.transform.localPosition = pos_name[i].localPosition;
            mCharacterList.Add(go.AddComponent<Entity>());
        }

        mCharacterRoot.transform.localPosition = mStartPos.transform.localPosition;
    }

    protected override void SuperStart() {
        base.SuperStart();

        mPerformer.Add(MissionState.CarClosing.ToString(),
            new EventStage(OnCarClosingEnter),
            new EventStage(OnCarClosingUpdate),
            new EventStage(OnCarClosingExit));
        mPerformer.Add(MissionState.AnimalWalk.ToString(),
            new EventStage(OnAnimalWalkEnter),
            new EventStage(OnAnimalWalkUpdate),
            new EventStage(OnAnimalWalkExit));
    }

    public override string GetTypeName() {
        return "P015";
    }

    protected override void OnOpenedEnter(Stage stage) {
        base.OnOpenedEnter(stage);

        for(int i = 0; i < mCharacterList.Count; i++) {
            mCharacterList[i].DelayPlayAnimation(Random.Range(0f, 1f), "Idle", WrapMode.Loop);
            // The int overloads give a yaw of −30..29 on the start side or 150..209 on the end
            // side, roughly facing the direction of the next walk.
            mCharacterList[i].transform.localRotation = Quaternion.Euler(0, mIsInStartPos ? Random.Range(-30, 30) : Random.Range(150, 210), 0);
        }
    }
    
    protected override void OnClosingUpdate(Stage stage) {

        // Leaving the closing region drops the state back to Opened. Touching the road while
        // closing only calls ExitMission.
        if(false == IsCarInClosingRegion()) {
            ExitMission();
            State = MissionState.Opened;
            return;
        }

        PlayerCar car = Singleton<GameManager>.Instance.Car;
        BoxCollider playerCarCollider = car.gameObject.GetComponent<BoxCollider>();
        if(mRoadCollider.bounds.Intersects(playerCarCollider.bounds)) {
            ExitMission();
        }
    }

    protected override void OnTriggerMissionEnter(Stage stage) {
        base.OnTriggerMissionEnter(stage);
        
        Singleton<GameManager>.Instance.Car.Gears = 2;
        Singleton<GameManager>.Instance.Car.Resume();
    }

    protected override void OnTriggerMissionUpdate(Stage stage) {
        
        PlayerCar car = Singleton<GameManager>.Instance.Car;
        BoxCollider playerCarCollider = car.gameObject.GetComponent<BoxCollider>();
        if(mRoadCollider.bounds.Intersects(playerCarCollider.bounds)) {
            car.Gears = 0;
            State = MissionState.CarClosing;
        }
    }


    protected void OnCarClosingEnter(Stage stage) {
        GameObject.Find("PBase").GetComponent<MainScene>().HideHUD(false);
    }

    protected void OnCarClosingUpdate(Stage stage) {
        //如果车已经停下来，则切换到动物行走状态，并调整视角
        //stage是State.CarClosing的Stage
        if(Singleton<GameManager>.Instance.Car.QueryRpm() < 0.01f) {
            // A QueryRpm reading under 0.01 counts as stopped. This switch fires once, because
            // State is no longer CarClosing afterwards.
            State = MissionState.AnimalWalk;
            GameObject.Find("PBase").GetComponent<MainScene>().SetView(true);
            if(NeedRiseCamera) {
                Camera.main.GetComponent<SmoothCamera>().Height += 8;
            }
        }
    }

    protected void OnCarClosingExit(Stage stage) { }

    protected void OnAnimalWalkEnter(Stage stage) {
        TweenParms p;

        //角色沿着起点到终点的方向或者反方向走一段距离
        Vector3 endPosDelta = mEndPos.transform.position - mStartPos.transform.position;
        if(mIsInStartPos == false) {
            // The offset is negated on the way back, because the animals stay where the previous
            // walk left them.
            endPosDelta = -endPosDelta;
        }

        //让角色转向那个方向
        for(int i = 0; i < mCharacterList.Count; i++) {
            // Animal i starts i seconds late, turns over 1 second and moves over 4. For example,
            // animal 2 starts at 2 s and arrives at 6 s.
            float delay = i;
            HOTween.To(mCharacterList[i].transform, 1, "localRotation", mIsInStartPos ? Vector3.zero : new Vector3(0, 180, 0), false, EaseType.Linear, delay);

            p = new TweenParms();
            p.Ease(EaseType.Linear);
            p.Delay(delay);
            p.Prop("position", mCharacterList[i].transform.position + endPosDelta);
            // The transform travels in the callback's parameters instead of the lambda reading
            // mCharacterList[i]. The loop variable i is shared across iterations and would already
            // equal Count when the tween ends.
            p.OnComplete((eventParam) => {(eventParam.parms[0] as Transform).gameObject.GetComponent<Entity>().PlayAnimation("Idle", WrapMode.Loop, 0.1f, 0.9f); }, new object[] { mCharacterList[i].transform } );
            HOTween.To(mCharacterList[i].transform, 4, p);

            mCharacterList[i].DelayPlayAnimation(delay, "Walk", WrapMode.Loop);
        }
    }

    protected void OnAnimalWalkUpdate(Stage stage) {
        if(stage.TickTime >= 6) {

            //交换起始结束的位置
            mIsInStartPos = !mIsInStartPos;
            State = MissionState.Completed;
            Singleton<GameManager>.Instance.ClearCurrentMission();
        }
    }
    
    protected void OnAnimalWalkExit(Stage stage) {
        //显示HUD，恢复漫游状态，切换挡位，恢复相机高度
        GameObject.Find("PBase").GetComponent<MainScene>().ShowHUD();
        GameObject.Find("PBase").GetComponent<MainScene>().SetState(MainSceneState.Roam);
        // Restores the gear shown on the Gearbox object, replacing the 2 and 0 set during the
        // mission.
        Singleton<GameManager>.Instance.Car.Gears = GameObject.Find("Gearbox").GetComponent<Gearbox>().CurrentGears;
        if(NeedRiseCamera) {
            Camera.main.GetComponent<SmoothCamera>().Height -= 8;
        }
    }

}
