/// <summary>
/// 渲染排序模式
/// 在3D中为了改变渲染顺序(Render Orger),方便查看.
/// </summary>
public enum SortMode
{
    /// <summary>
    /// 按gameObject渲染
    /// </summary>
    ByGameObject,
    /// <summary>
    /// 按id渲染
    /// </summary>
    ById,
    /// <summary>
    /// 按创建时间渲染
    /// </summary>
    ByCreationTime
}
