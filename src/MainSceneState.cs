/// <summary>
/// 首页状态
/// </summary>
public enum MainSceneState
{
    /// <summary>
    /// 漫游
    /// </summary>
    Roam,

    /// <summary>
    /// 零部件触发出来 点击后进入游戏
    /// </summary>
    Trigger
}
