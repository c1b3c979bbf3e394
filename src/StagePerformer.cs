/*
 * Runs a small state machine of named stages. Stages are registered with Add, and SetNextStage
 * only records the requested name. The next Update performs the switch: the old stage's exit
 * notification, then the new stage's enter. Between switches, Update adds frame time to the
 * current stage's TickTime and calls its update notification. The string "None" means both no
 * pending switch and no current stage, so a stage registered under that name cannot be told apart
 * from the empty state.
 */
using System.Collections.Generic;
using UnityEngine;

public class StagePerformer
{
    protected Stage mCurStage;
    protected string mNextStage = "None";
    protected Dictionary<string, Stage> mStages = new Dictionary<string, Stage>();

    public void Clear()
    {
        this.mCurStage = null;
        this.mStages.Clear();
    }

    public void Update()
    {
        if (this.mNextStage != "None")
        {
            // The dictionary indexer throws KeyNotFoundException if the pending name was never
            // added or was removed after SetNextStage.
            this.mStages[this.mNextStage].LastStage = this.mCurStage == null ? "None" : this.mCurStage.Name;
            this.mStages[this.mNextStage].TickTime = 0;//不与此站点交互的时间归0

            // The pending name is saved before OnNotifyExit and written back after it, so a
            // SetNextStage call made inside the exit handler does not change where this switch
            // goes.
            string nextStage = this.mNextStage;
            if (this.mCurStage != null)
            {
                // 首先发送退出通知
                this.mCurStage.OnNotifyExit();
            }            

            this.mNextStage = nextStage;
            this.mCurStage = this.mStages[this.mNextStage];//设置当前站点
            this.mNextStage = "None";//next站点的数据存储完成清空
            // 进入
            this.mCurStage.OnNotifyEnter();//发送进入通知
        }
        else
        {
            if (this.mCurStage != null)
            {
                this.mCurStage.TickTime += Time.deltaTime;
                this.mCurStage.OnNotifyUpdate();
            }            
        }        
    }

    public Stage Add(string name, Stage stage)
    {
        stage.Name = name;
        stage.Performer = this;
        this.mStages.Add(name, stage);
        return stage;
    }

    public Stage Add(string name, EventStage onEnter, EventStage onUpdate, EventStage onExit)
    {
        Stage newStage = new Stage();
        newStage.OnEnter += onEnter;
        newStage.OnUpdate += onUpdate;
        newStage.OnExit += onExit;
        return this.Add(name, newStage);
    }

    public void Remove(string name)
    {
        this.mStages.Remove(name);
    }

    public string GetCurStage()
    {
        return this.mCurStage == null ? "None" : this.mCurStage.Name;
    }

    public void SetNextStage(string name)
    {
        // Requesting the stage that is already current does nothing, so its enter handler is not
        // run again.
        if (name != this.GetCurStage())
        {
            this.mNextStage = name;

            // 如果是“None”则直接退出,并清空
            if (this.mNextStage == "None")
            {
                if (this.mCurStage != null)
                {
                    this.mCurStage.OnNotifyExit();
                }

                // With "None" left pending and no current stage, the next Update runs the else
                // branch and finds nothing to tick until another stage is requested.
                this.mNextStage = name;
                this.mCurStage = null;
            }
        }
    }
}
