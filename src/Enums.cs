public enum MissionState
{
    /// <summary>
    /// 任务未开启，任务不可操作
    /// </summary>
    Unopened,

    /// <summary>
    /// 任务已开启，任务可进行操作
    /// </summary>
    Opened,

    /// <summary>
    /// 任务操作执行完毕，关闭中
    /// </summary>
    Closing,

    /// <summary>
    /// 任务操作执行完毕，关闭完成
    /// </summary>
    Trigger,

    /// <summary>
    /// 任务完成操作执行完毕后，调用SceneManager.Instance.TriggerCompleted方法，更改状态为Completed
    /// </summary>
    Completed,

    /// <summary>
    /// 无状态
    /// </summary>
    Idle,

    CarClosing,

    /// <summary>
    /// 动物行走状态
    /// </summary>
    AnimalWalk,

    UnLock
}

/// <summary>
/// 提示表情类型
/// </summary>
public enum MoodType
{
    /// <summary>
    /// 不好
    /// </summary>
    moodBad = 0,
    /// <summary>
    /// 真棒
    /// </summary>
    moodGood = 1,
    /// <summary>
    /// 求助
    /// </summary>
    moodHelp = 2,
    /// <summary>
    /// 思考
    /// </summary>
    moodThink = 3,
    /// <summary>
    /// 好的
    /// </summary>
    moodYes = 4,
    /// <summary>
    /// 引导
    /// </summary>
    moodQuery = 5
}
