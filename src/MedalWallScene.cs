/*
 * Connects the medal box, the medal wall and the trashcan, and settles each drag of a medal
 * between them. Inside SuperAwake, BindElement finds the three components under UI Root, and
 * InitElement then subscribes to their drag and shrink events. While a medal is dragged,
 * OnMedalMoving raycasts under the pointer to highlight the wall cell beneath it, and near either
 * edge of the wall it schedules a page change. On release, OnTouchMedalEnd throws the medal away,
 * places it in a cell or sends it back; it then adjusts hearts by the medal's price and saves the
 * wall.
 */
using UnityEngine;
using System.Linq;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class MedalWallScene : PBase
{
    protected Medalbox mMedalBox;
    protected MedalWall mMedalWall;
    protected MedalTrashcan mMedalTranshcan;
    /// <summary>
    /// The cell currently highlighted under the dragged medal. It is null while the pointer is off
    /// the wall or off every cell.
    /// </summary>
    protected MedalCell mLastHitCell;
    protected override void SuperAwake()
    {
        base.SuperAwake();
        BindElement();
        InitElement();
    }
    protected override void SuperStart()
    {
        base.SuperStart();
    }
    protected override void InitGame()
    {
        base.InitGame();
        mHeartPanel.transform.localPosition = new Vector2(-80, 0);
        Common.PlaySoundEffect("Medal:001");
    }
    protected void BindElement()
    {
        var uiRoot = GameObject.Find("UI Root");
        mMedalBox = WJUtils.FindGameObjectByNameInAllChildren(uiRoot, "MedalBox").GetComponent<Medalbox>();
        mMedalWall = WJUtils.FindGameObjectByNameInAllChildren(uiRoot, "MedalWall").GetComponent<MedalWall>();
        mMedalTranshcan = WJUtils.FindGameObjectByNameInAllChildren(uiRoot, "Trashcan").GetComponent<MedalTrashcan>();
    }
    protected void InitElement()
    {
        mMedalBox.OnShrink += OnClickShrink;
        mMedalBox.OnMedalMoving += OnMedalMoving;
        mMedalBox.OnMedalTouchEnd += OnTouchMedalEnd;
        mMedalWall.OnMedalMoving += OnMedalMoving;
        mMedalWall.OnMedalTouchEnd += OnTouchMedalEnd;
    }
    protected void UseHeart(DragObject sender, bool isPlus)
    {
        // The medal's price is looked up from its MedalID tag. isPlus adds the price to the hearts
        // (after a throw-away); otherwise the price is taken away. The box items are then
        // refreshed.
        var mid = (int)sender.gameObject.GetComponent<MonoTag>().Tags["MedalID"];
        var temp = MedalTemplate.Tem(mid);
        if (isPlus)
        {
            mHeartPanel.Plus(temp.Price);
        }
        else
        {
            mHeartPanel.Minus(temp.Price);
        }
        mMedalBox.RefreshItem();
    }
    protected void OnClickShrink(bool b)
    {
        // Unshrinking the box raises the page dots, and shrinking it lowers them.
        if (!b)
        {
            mMedalWall.RiseUpDotbox();
        }
        else
        {
            mMedalWall.FallDownDotbox();
        }
    }
    protected bool OnMedalMoving(DragObject sender, Vector2 delta)
    {
        // The ray hits every collider under the last touch position. The wall counts as hit only
        // if its BackBox collider is among the hits, and the first MedalCell found becomes the
        // target.
        var ray = UICamera.mainCamera.ScreenPointToRay(UICamera.lastTouchPosition);
        var hits = Physics.RaycastAll(ray);
        MedalCell medalCell = null;
        int wallIndex = -1;
        for (int i = 0; i < hits.Length; ++i)
        {
            if (mMedalWall.BackBox.gameObject == hits[i].collider.gameObject)
            {
                wallIndex = i;
            }
            if (medalCell == null)
            {
                medalCell = hits[i].collider.gameObject.GetComponent<MedalCell>();
            }
        }
        // If the pointer leaves the wall or every cell, the previous highlight is cleared.
        if (wallIndex == -1 || medalCell == null)
        {
            if (mLastHitCell != null)
            {
                mLastHitCell.ExitHit();
                mLastHitCell = null;
            }
        }
        // The highlight is swapped only when the cell changes, so staying over one cell does not
        // call EnterHit again.
        if (wallIndex != -1 && medalCell != null && medalCell != mLastHitCell)
        {
            medalCell.EnterHit();
            if (mLastHitCell != null)
            {
                mLastHitCell.ExitHit();
            }
            mLastHitCell = medalCell;
        }

        // Every move cancels any pending page change, so a change fires only after the pointer
        // stays in an edge zone for 0.2 seconds without moving.
        CancelInvoke("OnAutoMoveWallViewToLeft");
        CancelInvoke("OnAutoMoveWallViewToRight");
        if (wallIndex != -1)
        {
            // The hit point is converted into BackBox local space, where x runs from -w/2 to w/2,
            // and the outer 20 percent on each side is an edge zone. For example, with w = 960 the
            // zones are x in (-480, -384) and (384, 480).
            var lp = hits[wallIndex].collider.transform.worldToLocalMatrix.MultiplyPoint(hits[wallIndex].point);
            var w = mMedalWall.ScrollView.panel.width;
            float area = 0.2f;
            if (lp.x > -w / 2 && lp.x < -w / 2 * (1 - area))
            {
                // The left edge zone calls MoveWallView(true), which steps back one page.
                Invoke("OnAutoMoveWallViewToRight", 0.2f);
            }
            else if (lp.x > w / 2 * (1 - area) && lp.x < w / 2)
            {
                Invoke("OnAutoMoveWallViewToLeft", 0.2f);
            }
        }

        return false;
    }
    protected bool OnTouchMedalEnd(DragObject sender)
    {
        // A call with a null sender updates the highlight for the release point. The page changes
        // that call may schedule are cancelled just after.
        OnMedalMoving(null, Vector2.zero);
        CancelInvoke("OnAutoMoveWallViewToLeft");
        CancelInvoke("OnAutoMoveWallViewToRight");
        // Clearing onFinished stops a running spring from calling OnMedalMoving after the drop.
        var interrupt = mMedalWall.ScrollView.gameObject.GetComponent<SpringPanel>();
        if (interrupt != null)
        {
            interrupt.onFinished = null;
        }

        bool result = false;
        int cellIndex = -1;
        // A CellIndex of -1 means the medal has no home cell; only medals that have one are
        // offered to the trashcan.
        cellIndex = (int)sender.gameObject.GetComponent<MonoTag>().Tags["CellIndex"];
        if (cellIndex != -1)
        {
            result = mMedalTranshcan.ThrowAway(sender);
        }

        if (result)
        {
            Common.PlaySoundEffect("Medal:005");
            UseHeart(sender, true);
        }
        else
        {
            // A drop off the wall or onto an occupied cell sends the medal back. A medal with no
            // home cell is removed; a medal with one is put back there, and PutMedal gets true
            // only when that cell's page is the one showing.
            if (mLastHitCell == null || mLastHitCell.IsExistMedal())
            {
                if (cellIndex == -1)
                {
                    sender.RemoveSelf(new Vector3(0, -150, 0));
                }
                else
                {
                    if (mMedalWall.QueryCurrentPage() != mMedalWall.QueryCellPage(cellIndex))
                    {
                        mMedalWall.QueryCell(cellIndex).PutMedal(sender, false);
                    }
                    else
                    {
                        mMedalWall.QueryCell(cellIndex).PutMedal(sender, true);
                    }
                }
            }
            else
            {
                // A medal with no home cell is charged its price before it goes into the empty
                // target cell.
                if (cellIndex == -1)
                {
                    UseHeart(sender, false);
                }
                mLastHitCell.PutMedal(sender, true);
            }
        }
        if (mLastHitCell != null)
        {
            mLastHitCell.ExitHit();
        }
        mLastHitCell = null;

        // The layout is saved after every drop, whatever the outcome.
        mMedalWall.Save();

        return true;
    }
    protected void OnAutoMoveWallViewToLeft()
    {
        MoveWallView(false);
    }
    protected void OnAutoMoveWallViewToRight()
    {
        MoveWallView(true);
    }
    protected void MoveWallView(bool toRight)
    {
        // The current page comes from the scroll offset. The page then moves one back (toRight) or
        // one forward, clamped to 0..PageCount-1. For example, an offset of -960 with a 960-wide
        // panel is page 1, and toRight then targets x = 0.
        float off = -mMedalWall.ScrollView.transform.localPosition.x;
        int cp = ((int)off / (int)mMedalWall.ScrollView.panel.width);
        if (toRight)
        {
            cp--;
            cp = Mathf.Max(0, cp);
        }
        else
        {
            cp++;
            cp = Mathf.Min(mMedalWall.PageCount - 1, cp);
        }
        var localTarget = mMedalWall.ScrollView.transform.localPosition;
        localTarget.x = -cp * mMedalWall.ScrollView.panel.width;
        var sp = SpringPanel.Begin(mMedalWall.ScrollView.gameObject, localTarget, 13);
        // When the spring settles, the drag handler runs again so the highlight and the edge check
        // use the new view position.
        sp.onFinished = delegate()
        {
            OnMedalMoving(null, Vector2.zero);
        };
    }
    protected override void OnNotifySnapshotBefore()
    {
        base.OnNotifySnapshotBefore();
        mMiniGameMenu.gameObject.SetActive(false);
    }
    protected override void OnNotifySnapshotAfter()
    {
        base.OnNotifySnapshotAfter();
        mMiniGameMenu.gameObject.SetActive(true);
    }
    protected override PageNumber GetPageNum()
    {
        return PageNumber.MedalWall;
    }
    protected override void OnNotifyBeginGoNextScene(string sceneName)
    {
        base.OnNotifyBeginGoNextScene(sceneName);
        // Saving here keeps the wall layout when the scene is left.
        mMedalWall.Save();
    }
    protected override void OnNotityPurchased()
    {
        base.OnNotityPurchased();
        mMedalBox.RefreshItem();
    }
}
