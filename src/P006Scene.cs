/*
 * A scene page that leaves awake, start and game setup to PBase and only reports PageNumber.P006
 * as the page it is.
 */
using UnityEngine;
using Holoville.HOTween;

public class P006Scene : PBase
{
    public P006Scene()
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
        return PageNumber.P006;
    }
}
