/*
 * One named stage of a StagePerformer. The performer fills in Name, LastStage and TickTime and
 * calls the OnNotify methods; each raises the matching event with this stage, if anyone listens.
 */
public class Stage
{
    public string Name;
    public StagePerformer Performer;
    public string LastStage;
    public float TickTime;

    public event EventStage OnEnter;
    public event EventStage OnUpdate;
    public event EventStage OnExit;

    public virtual void OnNotifyEnter()
    {
        if (OnEnter != null)
        {
            OnEnter(this);
        }
    }

    public virtual void OnNotifyUpdate()
    {
        if (OnUpdate != null)
        {
            OnUpdate(this);
        }
    }

    public virtual void OnNotifyExit()
    {
        if (OnExit != null)
        {
            OnExit(this);
        }
    }
}
