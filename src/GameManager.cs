/*
 * Game state that lives for the whole run and crosses scene loads: the player's car, the missions
 * of the Main scene and their saved records, the one mission the car is at or playing, the car's
 * saved position, and the animal chosen in the Choose scene.
 * Missions are keyed by InstanceID (the mission object's name). SaveMissions keeps one
 * MissionInstance per mission; QueryMissionInstance hands out that record itself, so a mini-game
 * can mark it Completed and the next LoadMissions sees it. Home forgets them (ClearMissions).
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Mission objects found in the open scene are gathered into mMissions by LoadMissions, copied out
/// as MissionInstance records by SaveMissions, and restored from those records on the next
/// LoadMissions. mCurrentMissionId allows only one current mission at a time. OnNotifyMissionEnter
/// claims it, OnNotifyMissionExit and ClearCurrentMission release it, and EnterMiniGameFormMission
/// sets it and snapshots both missions and car before Main is left. Car must be assigned before its
/// transform is saved or restored. The OnNotify methods only relay to the matching events.
/// </summary>
public class GameManager : Singleton<GameManager>
{
    public event Action<Mission> OnMissionEnter;
    public event Action<Mission> OnMissionExit;
    public event Action<Mission> OnMissionExcute;
    public event Action<Mission> OnMissionCompleted;

    protected Dictionary<string, Mission> mMissions = new Dictionary<string, Mission>();
    /// <summary>
    /// Records are stored under MissionInstance.InstanceID but looked up in LoadMissions by the
    /// GameObject's name, so a record is restored only when the two match.
    /// </summary>
    protected Dictionary<string, MissionInstance> mMissionInstances = new Dictionary<string, MissionInstance>();
    /// <summary>
    /// Empty means no current mission; every check compares with string.Empty, so a null here would
    /// count as a mission id.
    /// </summary>
    protected string mCurrentMissionId = string.Empty;
    // true: 下次进入主场景时重新开始（镜头飞入，不恢复车子的坐标）
    protected bool mIsNeedReload = true;

    /// <summary>
    /// Stays false until SavePlayerCarSRT first runs, so on a first visit ResetPlayerCarSRT leaves
    /// the car where the scene placed it.
    /// </summary>
    protected bool mIsCarSRTSaved = false;
    protected Vector3 mCarPosition;
    protected Quaternion mCarRotation;
    protected Vector3 mCarScale;

    protected string mChoosedPlayerID = "Player:1001";
    protected float mChooseSceneRotation = 0;

    public PlayerCar Car { get; set; }

    public bool IsNeedReload
    {
        get { return mIsNeedReload; }
        set { mIsNeedReload = value; }
    }

    public string CurrentMissionId
    {
        get { return mCurrentMissionId; }
        set { mCurrentMissionId = value; }
    }

    #region 任务
    public void LoadMissions()
    {
        mMissions.Clear();
        // 重新载入后没有任务处于Closing，清掉残留的当前任务（例如中途退出的小游戏）
        mCurrentMissionId = string.Empty;

        Mission[] missions = UnityEngine.Object.FindObjectsOfType<Mission>();
        for (int i = 0; i < missions.Length; ++i)
        {
            Mission mission = missions[i];
            MissionInstance mi;
            if (mMissionInstances.TryGetValue(mission.gameObject.name, out mi))
            {
                mission.LoadByInstance(mi);
            }
            else
            {
                mission.Load();
            }
            // The indexer overwrites rather than throws, so two missions with the same InstanceID
            // leave only the last one found.
            mMissions[mission.InstanceID] = mission;
        }
    }

    public void SaveMissions()
    {
        foreach (Mission mission in mMissions.Values)
        {
            if (mission != null)
            {
                MissionInstance mi = mission.Save();
                // Overwriting by id keeps one record per mission. A destroyed mission, which Unity
                // compares equal to null, is skipped and keeps its previous record.
                mMissionInstances[mi.InstanceID] = mi;
            }
        }
    }

    public void ClearMissions()
    {
        mMissions.Clear();
        mMissionInstances.Clear();
        mCurrentMissionId = string.Empty;
    }

    public Mission QueryMission(string id)
    {
        Mission mission;
        // An unknown id gives null instead of the exception the dictionary indexer would throw.
        return mMissions.TryGetValue(id, out mission) ? mission : null;
    }

    public MissionInstance QueryMissionInstance(string id)
    {
        MissionInstance mi;
        return mMissionInstances.TryGetValue(id, out mi) ? mi : null;
    }

    /// <summary>
    /// 正在进行中的唯一任务（已开启、未完成），没有则返回null
    /// </summary>
    public Mission QueryOpenedUniquenessMission()
    {
        foreach (Mission mission in mMissions.Values)
        {
            // Returns the first match in the dictionary's enumeration order; if several unique
            // missions are open, this code does not define which one that is.
            if (mission != null
                && mission.CurrentMissionTemp.IsUniqueness
                && mission.State != MissionState.Unopened
                && mission.State != MissionState.Completed)
            {
                return mission;
            }
        }
        return null;
    }

    /// <summary>
    /// 唯一任务不会自己开启，随机开启一个未开启的唯一任务，没有则返回null
    /// </summary>
    public Mission OpenUniquenessMission()
    {
        List<Mission> unopened = new List<Mission>();
        foreach (Mission mission in mMissions.Values)
        {
            if (mission != null
                && mission.CurrentMissionTemp.IsUniqueness
                && mission.State == MissionState.Unopened)
            {
                unopened.Add(mission);
            }
        }

        if (unopened.Count == 0)
        {
            return null;
        }

        // The int overload of Random.Range excludes its maximum, so with 3 candidates the index is
        // 0, 1 or 2. The new Opened state lives only on the Mission until SaveMissions records it.
        Mission opened = unopened[UnityEngine.Random.Range(0, unopened.Count)];
        opened.State = MissionState.Opened;
        return opened;
    }

    public void ClearCurrentMission()
    {
        mCurrentMissionId = string.Empty;
    }

    public void EnterMiniGameFormMission(Mission mission)
    {
        // This id carries into the mini-game scene; the LoadMissions call after returning clears
        // it again.
        mCurrentMissionId = mission.InstanceID;

        // 离开主场景，保存任务和车子的坐标信息
        SaveMissions();
        SavePlayerCarSRT();
    }
    #endregion

    #region 任务通知
    /// <summary>
    /// 同一时间只能有一个当前任务，已有其他任务时拒绝
    /// </summary>
    public bool OnNotifyMissionEnter(Mission mission)
    {
        // Example: with "A" current, B entering returns false and A stays current, while A
        // entering again returns true and raises OnMissionEnter a second time.
        if (mCurrentMissionId != string.Empty && mCurrentMissionId != mission.InstanceID)
        {
            return false;
        }

        mCurrentMissionId = mission.InstanceID;
        if (OnMissionEnter != null)
        {
            OnMissionEnter(mission);
        }
        return true;
    }

    public void OnNotifyMissionExit(Mission mission)
    {
        // An exit from a mission that is not current is ignored, so a mission that was refused on
        // entry cannot clear another mission's claim.
        if (mCurrentMissionId != mission.InstanceID)
        {
            return;
        }

        mCurrentMissionId = string.Empty;
        if (OnMissionExit != null)
        {
            OnMissionExit(mission);
        }
    }

    public void OnNotifyMissionExcute(Mission mission)
    {
        if (OnMissionExcute != null)
        {
            OnMissionExcute(mission);
        }
    }

    public void OnNotifyMissionCompleted(Mission mission)
    {
        if (OnMissionCompleted != null)
        {
            OnMissionCompleted(mission);
        }
    }
    #endregion

    #region 车子
    public void SavePlayerCarSRT()
    {
        // Position and rotation are world values while scale is local; the restore below writes
        // back the same three.
        mCarPosition = Car.transform.position;
        mCarRotation = Car.transform.rotation;
        mCarScale = Car.transform.localScale;
        mIsCarSRTSaved = true;
    }

    public void ResetPlayerCarSRT()
    {
        if (mIsCarSRTSaved)
        {
            Car.transform.position = mCarPosition;
            Car.transform.rotation = mCarRotation;
            Car.transform.localScale = mCarScale;
        }
    }
    #endregion

    #region 角色
    public void SetChoosePlayer(string id)
    {
        mChoosedPlayerID = id;
    }

    public string QueryChoosedPlayerID()
    {
        return mChoosedPlayerID;
    }

    public void SetChooseSceneRotation(float rotation)
    {
        mChooseSceneRotation = rotation;
    }

    public float QueryChooseSceneRotation()
    {
        return mChooseSceneRotation;
    }

    public void ResetChoosePlayer()
    {
        // Same defaults as the field initialisers, so the choice is back to its starting state.
        mChoosedPlayerID = "Player:1001";
        mChooseSceneRotation = 0;
    }

    public bool Isgirl()
    {
        return CharacterTemplate.Tem(mChoosedPlayerID).Isgirl;
    }

    /// <summary>
    /// 在parent下生成选中的角色（局部坐标归零），根节点上带Entity
    /// </summary>
    public Entity GeneratePlayer(GameObject parent)
    {
        string path = CharacterTemplate.Tem(mChoosedPlayerID).Path;
        GameObject go = WJUtils.InstantiatePrefab(path, parent, true);
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;

        Entity entity = go.GetComponent<Entity>();
        // An Entity is added when the prefab lacks one, so callers get an Entity whenever the
        // instantiation returns an object.
        if (entity == null)
        {
            entity = go.AddComponent<Entity>();
        }
        return entity;
    }
    #endregion
}
