/*
 * A scene page whose awake, start and game setup run PBase's versions unchanged, identifying
 * itself to PBase as PageNumber.P008.
 */
using UnityEngine;
using Holoville.HOTween;

public class P008Scene : PBase
{
    public P008Scene()
    {

    }

    // Use this for initialization
    protected override void SuperAwake()
    {
        base.SuperAwake();
    }

    // Use this for initialization
    protected override void SuperStart()
    {
        base.SuperStart();
    }

    protected override void InitGame()
    {
        base.InitGame();
    }

    protected override PageNumber GetPageNum()
    {
        return PageNumber.P008;
    }
}
