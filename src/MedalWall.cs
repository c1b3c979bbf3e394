/*
 * Lays out a paged grid of medal cells in a scroll view, fills the cells from a colon-separated
 * list stored in UserData, and writes that list back in Save. Start must run Load before
 * InitCells, because InitCells reads mMedals to decide which cells get a draggable medal sprite.
 * Every 0.3 seconds, Tick counts the occupied cells for the label and highlights the page dot that
 * matches the scroll position. Cells are numbered page by page, then row by row, then left to
 * right, and QueryCellPage depends on that order. Drag events from placed medals are passed on
 * through OnMedalTouchEnd and OnMedalMoving.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;

public class MedalWall : MonoBehaviour
{
    public UIScrollView ScrollView;
    public UISprite BackBox;
    public UILabel Count;
    public GameObject DotBox;
    public List<UISprite> Dots;
    /// <summary>
    /// These are the grid columns, rows and page count. The defaults give 4 x 3 = 12 cells per page
    /// and 24 cells in all.
    /// </summary>
    public int TileWidth = 4;
    public int TileHeight = 3;
    public int PageCount = 2;
    protected List<MedalCell> mMedalCells;
    protected List<int> mMedals;
    protected GameObject mCharacterRoot;
    void Start()
    {
        Load();
        InitCells();
        InitHitRect();
        InvokeRepeating("Tick", 0.3f, 0.3f);
        SetPage(0);
        mCharacterRoot = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "Character");
        Entity e = GameManager.Instance.GeneratePlayer(mCharacterRoot);
        e.gameObject.AddComponent<AutoPlayIdle>();
        WJUtils.SetShader(e.gameObject, Shader.Find("Unlit/Texture"));
    }
    protected void InitHitRect()
    {
        // The backing box gets a collider the size of the panel, so raycasts made during a drag
        // can tell whether the pointer is over the wall.
        UIPanel panel = this.ScrollView.panel;
        var bc = BackBox.gameObject.AddComponent<BoxCollider>();
        bc.size = new Vector3(panel.width, panel.height);
    }
    protected void InitCells()
    {
        // The top 100 units are left free, so the cell height divides only the rest. For example,
        // a 960 x 640 panel gives cells 240 wide and (640-100)/3 = 180 high.
        float top = 100;
        UIPanel panel = this.ScrollView.panel;
        float cw = panel.width / TileWidth;
        float ch = (panel.height - top) / TileHeight;
        // Placement starts at the centre of the top-left cell, and each page is shifted one panel
        // width along x.
        float curX = -panel.width / 2 + cw / 2;
        float curY = panel.height / 2 - ch / 2;
        mMedalCells = new List<MedalCell>();
        for (int i = 0; i < PageCount; ++i)
        {
            for (int j = 0; j < TileHeight; ++j)
            {
                for (int k = 0; k < TileWidth; ++k)
                {
                    var cell = MedalCell.Generate(ScrollView.gameObject);
                    cell.transform.localPosition = new Vector3(curX + k * cw, curY - j * ch);
                    cell.Wall = this;
                    var bc = cell.gameObject.AddComponent<BoxCollider>();
                    bc.size = new Vector3(cw, ch);
                    var wid = cell.gameObject.AddComponent<UIWidget>();
                    wid.width = (int)cw;
                    wid.height = (int)ch;
                    mMedalCells.Add(cell);
                    // CellIndex equals the cell's position in mMedalCells, which is the index
                    // QueryCell and QueryCellPage use.
                    cell.CellIndex = mMedalCells.Count - 1;
                }
            }

            var box = NGUITools.AddSprite(GameObject.Find("UI Root"), BackBox.atlas, "bg_awardWall-1");
            box.MakePixelPerfect();
            WJUtils.AddChild(ScrollView.gameObject, box.gameObject, true);
            // Each page gets one background sprite, offset by one panel width per page.
            box.transform.localPosition = new Vector3(i * panel.width, -34, 0);

            curX += panel.width;
        }

        // If nothing was saved, every cell starts empty.
        if (mMedals.Count == 0)
        {
            return;
        }
        for (int i = 0; i < mMedalCells.Count; ++i)
        {
            // A -1 in the saved list marks an empty cell.
            if (mMedals[i] == -1)
            {
                continue;
            }

            MedalTemplate temp = MedalTemplate.Tem(mMedals[i]);
            var sprite = NGUITools.AddSprite(WJUtils.FindGameObjectByName(mMedalCells[i].gameObject, "Container"),
                Resources.Load("UI/MedalWall/Atlas/MedalWall", typeof(UIAtlas)) as UIAtlas, temp.Icon);
            sprite.depth = 15;
            sprite.MakePixelPerfect();
            var mt = sprite.gameObject.AddComponent<MonoTag>();
            // These tags carry the medal's template id and its home cell, which the scene reads to
            // price the medal and to return it after a failed drop.
            mt.Tags["MedalID"] = mMedals[i];
            mt.Tags["CellIndex"] = mMedalCells[i].CellIndex;
            var dr = sprite.gameObject.AddComponent<DragObject>();
            dr.TouchEffectPositionBy = Vector3.zero;
            dr.TouchEffectRotationBy = new Vector3(0, 0, 5);
            dr.TouchEffectScaleBy = Vector3.one * 0.1f;
            dr.OnTouchEnd += OnMedalTouchEnd;
            dr.OnMoving += OnMedalMoving;
            dr.collider.enabled = false;
            dr.TouchIncreaseZorder = 0;
        }
    }
    public event DragObject.EventTouchEnd OnMedalTouchEnd;
    public event DragObject.EventMoving OnMedalMoving;
    protected void Tick()
    {
        int medalCount = 0;
        for (int i = 0; i < mMedalCells.Count; ++i)
        {
            var m = mMedalCells[i].GetMedal();
            if (m != null)
            {
                medalCount += 1;
            }
        }
        // The label shows occupied cells over the total, e.g. "5/24".
        Count.text = medalCount.ToString() + "/" + mMedalCells.Count.ToString();

        var page = QueryCurrentPage();
        SetPage(page);
    }
    public void SetPage(int pageNum)
    {
        for (int i = 0; i < Dots.Count; ++i)
        {
            HOTween.Kill(Dots[i]);
            HOTween.To(Dots[i], 0.3f, "color", Color.gray);
        }

        // All dots fade to gray, then the clamped page fades to white. A page past either end
        // therefore lights the first or last dot.
        pageNum = Mathf.Clamp(pageNum, 0, Dots.Count - 1);
        HOTween.Kill(Dots[pageNum]);
        HOTween.To(Dots[pageNum], 0.3f, "color", Color.white);
    }
    public void RiseUpDotbox()
    {
        HOTween.Kill(DotBox);
        HOTween.To(DotBox.transform, 0.3f, "localPosition", new Vector3(0, -212), false, EaseType.EaseOutBack, 0.3f);
    }
    public void FallDownDotbox()
    {
        HOTween.Kill(DotBox);
        HOTween.To(DotBox.transform, 0.6f, "localPosition", new Vector3(0, -272), false, EaseType.EaseInBack, 0f);
    }
    public MedalCell QueryCell(int index)
    {
        return mMedalCells[index];
    }
    public int QueryCurrentPage()
    {
        // The visible centre is the absolute scroll offset plus half a panel width, and dividing
        // it by the panel width gives the page. For example, with a 960-wide panel and offset
        // -500, the centre is 980 and the page is 1.
        var centerX = Mathf.Abs((int)ScrollView.panel.transform.localPosition.x) + ((int)ScrollView.panel.width >> 1);
        int page = centerX / ((int)ScrollView.panel.width);

        return page;
    }
    public int QueryCellPage(int cellIndex)
    {
        // With the default 12 cells per page, cell 13 falls on page 1.
        return (cellIndex / (TileWidth * TileHeight));
    }
    public void Save()
    {
        string s = string.Empty;
        // One entry is written per cell in index order, each followed by a colon, e.g. "3:-1:7:".
        for (int i = 0; i < mMedalCells.Count; ++i)
        {
            var medal = mMedalCells[i].GetMedal();
            if (medal == null)
            {
                s += "-1" + ":";
            }
            else
            {
                s += (string)medal.gameObject.GetComponent<MonoTag>().Tags["MedalID"] + ":";
            }
        }
        // This removes the separator left after the last entry.
        s = s.Remove(s.Length - 1);   
        UserData.Instance.SetValue("Medals_Data", s);
    }
    public void Load()
    {
        mMedals = new List<int>();
        string s = string.Empty;
        s = (string)UserData.Instance.GetValue("Medals_Data", string.Empty);
        // An empty string leaves mMedals empty, which InitCells treats as having no saved layout.
        if (s != string.Empty)
        {
            var parts = s.Split(':');
            for (int i = 0; i < parts.Length; ++i)
            {
                // int.Parse throws on any part that is not a whole number.
                mMedals.Add(int.Parse(parts[i]));
            }
        }
    }
}
