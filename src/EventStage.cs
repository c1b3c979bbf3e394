/// <summary>
/// 处理这些舞台事件的代理
/// </summary>
public delegate void EventStage(Stage stage);
