/*
 * Base for map missions run as a state machine. Each MissionState value is registered as a
 * StagePerformer stage with enter, update and exit handlers, and assigning State sends the
 * performer to that stage. Awake loads the template by the subclass's type name, Start registers
 * the stages, and Update advances the performer each frame. An unopened mission rolls once to open
 * each time the car is beyond its far region; an opened mission moves to Closing once the car is
 * inside the closing region and the game manager accepts the entry. Load, LoadByInstance and Save
 * move InstanceID and State to and from a MissionInstance.
 */
using UnityEngine;

/// <summary>
/// Saved form of a mission: its instance id and its state.
/// </summary>
public class MissionInstance
{
    public string InstanceID;
    public MissionState State;
}
public abstract class Mission : MonoBehaviour
{
    public MissionTemplate CurrentMissionTemp;
    public GameObject CameraSign;
    protected StagePerformer mPerformer = new StagePerformer();
    protected string mInstanceID = string.Empty;
    protected MissionState mState;
    /// <summary>
    /// Set once the open roll has been made. It is cleared when the car comes back inside the far
    /// region or when Unopened is entered again.
    /// </summary>
    protected bool mIsOpenTestDone;
    void Awake()
    {
        CurrentMissionTemp = MissionTemplate.Tem(GetTypeName());
    }
    void Start()
    {
        SuperStart();
        MissionElementLoad();
    }
    void Update()
    {
        SuperUpdate();
    }
    public virtual void Load()
    {
        // The current state is passed through the setter again, so the performer receives it, and
        // the object's name becomes the instance id.
        State = mState;
        InstanceID = gameObject.name;
    }
    public virtual void LoadByInstance(MissionInstance mi)
    {
        // Any saved state other than Completed or Unopened, such as Closing or Idle, is restored
        // as Opened, and the passed-in instance is changed too.
        if (mi.State != MissionState.Completed && mi.State != MissionState.Unopened)
        {
            mi.State = MissionState.Opened;
        }
        State = mi.State;
        InstanceID = mi.InstanceID;
    }
    public virtual MissionInstance Save()
    {
        return new MissionInstance() { InstanceID = mInstanceID, State = mState };
    }
    public abstract string GetTypeName();
    public string InstanceID
    {
        get { return mInstanceID; }
        set { mInstanceID = value; }
    }
    public MissionState State
    {
        get { return mState; }
        // A state's name string is its stage key, matching the keys registered in SuperStart.
        set { mState = value; mPerformer.SetNextStage(mState.ToString()); }
    }
    protected virtual void SuperStart()
    {
        mPerformer.Add(MissionState.Unopened.ToString(), OnUnopenedEnter, OnUnopenedUpdate, OnUnopenedExit);
        mPerformer.Add(MissionState.Opened.ToString(), OnOpenedEnter, OnOpenedUpdate, OnOpenedExit);
        mPerformer.Add(MissionState.Closing.ToString(), OnClosingEnter, OnClosingUpdate, OnClosingExit);
        mPerformer.Add(MissionState.Trigger.ToString(), OnTriggerMissionEnter, OnTriggerMissionUpdate, OnTriggerMissionExit);
        mPerformer.Add(MissionState.Idle.ToString(), OnIdleMissionEnter, OnIdleMissionUpdate, OnIdleMissionExit);
        mPerformer.Add(MissionState.Completed.ToString(), OnCompletedEnter, OnCompletedUpdate, OnCompletedExit);
    }
    protected virtual void SuperUpdate()
    {
        mPerformer.Update();
    }
    protected virtual void AppendMissionHUD()
    {
        // Spawns the MissionInfo prefab and points its HUD at this mission and object, with an
        // offset of (0, 10, 0).
        GameObject hudobj = Instantiate(Resources.Load("UI/Main/Prefabs/MissionInfo")) as GameObject;
        var hud = hudobj.GetComponent<MissionHUD>();
        hud.TargetMission = this;
        hud.Target = gameObject;
        hud.Offset = new Vector3(0, 10, 0);
    }
    protected virtual void MissionElementLoad()
    {
        CameraSign = WJUtils.FindGameObjectByName(gameObject, "CameraSign");
        if (CameraSign == null)
        {
            Debug.LogError("请仔细检查 Missions 节点下 [" + gameObject.name + "] 的 [CameraSign] 节点是否存在！");
        }
    }
    public bool IsCarInClosingRegion()
    {
        // True while the straight-line distance to the car is strictly less than the template's
        // closing radius.
        return CalcDistanceToCar() < CurrentMissionTemp.ClosingRegion;
    }
    public bool IsCarInFarRegion()
    {
        return CalcDistanceToCar() < CurrentMissionTemp.FarRegion;
    }
    protected float CalcDistanceToCar()
    {
        return (transform.position - GameManager.Instance.Car.transform.position).magnitude;
    }
    protected bool EnterMission()
    {
        // The result decides whether the mission may move to Closing.
        return GameManager.Instance.OnNotifyMissionEnter(this);
    }
    public void ExitMission()
    {
        GameManager.Instance.OnNotifyMissionExit(this);
    }
    public void ExcuteMission()
    {
        GameManager.Instance.OnNotifyMissionExcute(this);
        // After the game manager is notified, the mission waits in Idle, whose handlers here do
        // nothing.
        State = MissionState.Idle;
    }
    public void CompletedMissionCompleted()
    {
        GameManager.Instance.OnNotifyMissionCompleted(this);
    }
    protected virtual void OnUnopenedEnter(Stage stage)
    {
        mIsOpenTestDone = false;
        // A return from Closing tells the game manager about the exit, matching the earlier
        // EnterMission.
        if (stage.LastStage == "Closing")
        {
            ExitMission();
        }
    }
    protected virtual void OnUnopenedUpdate(Stage stage)
    {
        // Unique missions never open through this roll.
        if (CurrentMissionTemp.IsUniqueness)
        {
            return;
        }
        if (IsCarInFarRegion())
        {
            mIsOpenTestDone = false;
        }
        else if (mIsOpenTestDone == false)
        {
            mIsOpenTestDone = true;
            // Unity's float Random.Range(0, 1) can return both ends, so a Probability of 1 always
            // opens and 0 opens only on an exact 0.
            if (CurrentMissionTemp.Probability >= UnityEngine.Random.Range(0f, 1f))
            {
                State = MissionState.Opened;
            }
        }
    }
    protected virtual void OnUnopenedExit(Stage stage)
    {
    }
    protected virtual void OnOpenedEnter(Stage stage)
    {
    }
    protected virtual void OnOpenedUpdate(Stage stage)
    {
        // EnterMission is called every frame while the car is close, until it returns true.
        if (IsCarInClosingRegion())
        {
            if (EnterMission())
            {
                State = MissionState.Closing;
            }
        }
    }
    protected virtual void OnOpenedExit(Stage stage)
    {
    }
    protected virtual void OnClosingEnter(Stage stage)
    {
        string mt = GetTypeName();
        // Lock and P015 play no sound, and P016 uses the p014 sound. The lower-cased key is
        // stopped before it is played, so the sound restarts.
        if (mt == "Lock" || mt == "P015") return;
        if (mt == "P016") mt = "p014";
        Common.StopSoundEffect("Main:" + mt.ToLower());
        Common.PlaySoundEffect("Main:" + mt.ToLower());
    }
    protected virtual void OnClosingUpdate(Stage stage)
    {
        // If the car leaves the closing region, the exit is reported and the mission goes back to
        // Opened.
        if (IsCarInClosingRegion() == false)
        {
            ExitMission();
            State = MissionState.Opened;
        }
    }
    protected virtual void OnClosingExit(Stage stage)
    {
    }
    protected virtual void OnTriggerMissionEnter(Stage stage)
    {
    }
    protected virtual void OnTriggerMissionUpdate(Stage stage)
    {
        // Trigger lasts a single update, because ExcuteMission moves straight to Idle.
        ExcuteMission();
    }
    protected virtual void OnTriggerMissionExit(Stage stage)
    {
    }
    protected virtual void OnIdleMissionEnter(Stage stage)
    {
    }
    protected virtual void OnIdleMissionUpdate(Stage stage)
    {
    }
    protected virtual void OnIdleMissionExit(Stage stage)
    {
    }
    protected virtual void OnCompletedEnter(Stage stage)
    {
    }
    protected virtual void OnCompletedUpdate(Stage stage)
    {
        // Once the car is outside the far region, the mission returns to Unopened with the roll
        // flag cleared, so the open roll can come on the next update.
        if (IsCarInFarRegion() == false)
        {
            State = MissionState.Unopened;
        }
    }
    protected virtual void OnCompletedExit(Stage stage)
    {
    }
    protected void DrawCircle(float radius, Color color)
    {
        // Draws three debug circles of the given radius, one in each local axis plane. Each circle
        // is 360 one-degree segments converted to world space.
        Quaternion rot = Quaternion.Euler(0, 1, 0);
        Vector3 p1 = new Vector3(radius, 0, 0);
        Vector3 p2;
        for (int i = 0; i < 360; ++i)
        {
            p2 = rot * p1;
            Debug.DrawLine(transform.localToWorldMatrix.MultiplyPoint(p1), transform.localToWorldMatrix.MultiplyPoint(p2), color);
            p1 = p2;
        }
        rot = Quaternion.Euler(1, 0, 0);
        p1 = new Vector3(0, 0, radius);
        for (int i = 0; i < 360; ++i)
        {
            p2 = rot * p1;
            Debug.DrawLine(transform.localToWorldMatrix.MultiplyPoint(p1), transform.localToWorldMatrix.MultiplyPoint(p2), color);
            p1 = p2;
        }
        rot = Quaternion.Euler(0, 0, 1);
        p1 = new Vector3(0, radius, 0);
        for (int i = 0; i < 360; ++i)
        {
            p2 = rot * p1;
            Debug.DrawLine(transform.localToWorldMatrix.MultiplyPoint(p1), transform.localToWorldMatrix.MultiplyPoint(p2), color);
            p1 = p2;
        }
    }
}
