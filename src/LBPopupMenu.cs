/*
 * Builds an NGUI popup menu in one corner from sprite names in a single atlas, where each name is
 * both the sprite and the button object's name. Clicking the main button toggles m_opened. Opening
 * tweens the horizontal and vertical lists out from the main button's origin, and closing tweens
 * them back and hides them. The always-visible "outside" groups and the more-game button slide
 * further out or back so they stay past the expanded lists. A music button swaps its sprites when
 * WJSound2D's mute state changes. Non-main clicks and toggles are forwarded to ClickTarget through
 * SendMessage. InitPopupMenu must create the main button first, because its size and origin place
 * every other button.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;

[RequireComponent(typeof(UIAnchor))]
public class LBPopupMenu : MonoBehaviour {

	/// <summary>
	/// Points to the most recently awakened menu; OnDestroy clears it only if it still points to
	/// that instance.
	/// </summary>
	public static LBPopupMenu Current = null;
	
    #region 成员属性
    public UIAtlas ButtonAtlas;                     //使用到的图集
    public string ButtonMain;                       //菜单按钮 名称
    public string ButtonMainOpened;                 //菜单激活状态按钮
    /// <summary>
    /// Duration in seconds of every open, close and reposition tween.
    /// </summary>
    public float ANIMATION_TIME = 0.2f;             //展开按钮 动画效果用时

    /// <summary>
    /// Each entry becomes a direct child named after its sprite; the menu finds these children
    /// later by that name.
    /// </summary>
    public List<string> ButtonHorizontal;           //水平排列2的按钮名称
    public List<string> ButtonVertical;             //垂直排列按钮名称

    /// <summary>
    /// Buttons in these lists stay visible under their own container objects and move outward when
    /// the menu opens.
    /// </summary>
    public List<string> ButtonHorizontalOutSide;    //水平排列外部按钮
    public List<string> ButtonVerticalOutSide;      //垂直排列外部按钮

    public Vector2 ButtonPosition = Vector2.zero;   //按钮相对中心点的位置
    /// <summary>
    /// The main button and the more-game button use this depth; each list's buttons go one step
    /// lower in order, and the count restarts for every list.
    /// </summary>
    public int ButtonDepth = 500;                   //按钮深度 排列是 深度逐渐向下
    public int ButtonSpace = 10;                    //按钮间隔

    public string ButtonMusic;                      //音乐按钮名称
    public string ButtonMusicMute;                  //音乐禁用按钮名称

	public string ButtonMoreGame;					//推荐游戏更多游戏按钮名称
    
    public AudioClip ClickAudioClip;                //菜单按钮被点击时播放的音效
    public GameObject ClickTarget;                  //菜单按钮被点击后触发行为的脚本物体
    public string ClickTargetMethod;   				//菜单按钮被点击后触发行为的脚本中的方法
    public AnimationClip ClickAnimation;            //菜单按钮被点击时播放的动画

    //内带事件
	public delegate void EventOpenMenu();
    /// <summary>
    /// Raised right after the open tweens start, not when they finish; the same holds for
    /// OnCloseMenu.
    /// </summary>
    public event EventOpenMenu OnOpenMenu;
	public delegate void EventCloseMenu();
    public event EventCloseMenu OnCloseMenu;
    #endregion

    #region 私有成员变量
    /// <summary>
    /// Besides the toggle state, this flag decides how far the outside and more-game buttons are
    /// offset and which ease they use.
    /// </summary>
    private bool m_opened = false;                  //上一个处理时的状态是张开还是闭合
    private GameObject m_buttonMain;                //主菜单按钮
    private UIButton m_buttonMainUIButton;
    /// <summary>
    /// Taken from the main sprite; every spacing step treats all buttons as this size.
    /// </summary>
    private Vector2 m_buttonSize;                   //按钮大小
    /// <summary>
    /// Position the hidden list buttons collapse back to.
    /// </summary>
    private Vector2 m_originPosition;               //原点位置 

    private GameObject m_buttonMainSprite;          //原始菜单按钮物体
    private GameObject m_buttonMainOpenedSprite;    //邮箱盖菜单按钮物体

    private GameObject m_buttonMusicSprite;         //开喇叭
    private GameObject m_buttonMusicMuteSprite;     //闭喇叭

    private GameObject m_buttonMoreGame;			//更多游戏

    private GameObject m_verticalOutSideGo;         //垂直排列外部按钮的总物体
    private GameObject m_horizontalOutSideGo;       //水平排列外部按钮的总物体
    #endregion

    #region 构造析构初始
    void Awake () {
        InitPopupMenu();
		
		Current = this;
		
        // The handler keeps the music sprites in step with mute changes made anywhere; OnDestroy
        // removes it.
        WJSound2D.OnMuteCallback+= OnMuteCallback;
    }
	void OnDestroy()
	{
		if( Current == this ) {
			Current = null;
		}
        WJSound2D.OnMuteCallback-= OnMuteCallback;
	}
    #endregion

    #region 菜单创建
    /// <summary>
    /// 创建按钮
    /// </summary>
    /// <param name="spriteName"></param>
    /// <param name="depth"></param>
    private GameObject AddButton(string spriteName, int depth, GameObject parent = null) {
        // Buttons default to being children of the menu object itself.
        parent = parent == null ? gameObject : parent;
        GameObject newGO = WJNGUITools.AddButton(parent, ButtonAtlas, spriteName, depth, this, "OnButtonClick");
        if(ClickAnimation) {
            // Each button gets its own Animation holding the clip as "ClickAni", which is not
            // auto-played; OnButtonClick plays it.
            Animation ani = newGO.AddComponent<Animation>();
            ani.AddClip(ClickAnimation, "ClickAni");
            ani.playAutomatically = false;
        }
        return newGO;
    }

    private void CreateMainButton() {
        m_buttonMain = AddButton(ButtonMain, ButtonDepth);
        m_buttonMainUIButton = m_buttonMain.GetComponent<UIButton>();
        m_buttonMainSprite = m_buttonMain.transform.Find(ButtonMain).gameObject;
        UISprite sprite = m_buttonMainSprite.GetComponent<UISprite>();

        m_buttonSize = new Vector2(sprite.width, sprite.height);
        // A zero ButtonPosition means the origin is placed automatically: half the sprite plus one
        // pixel inside the anchored corner. A 64×48 sprite anchored TopRight gives (-33, -25),
        // since the int width and height divide without remainder.
        if(ButtonPosition.x == 0 && ButtonPosition.y == 0) {
            UIAnchor uia = GetComponent<UIAnchor>();
            float x = sprite.width / 2 + 1;
            float y = sprite.height / 2 + 1;
            switch(uia.side) {
                case UIAnchor.Side.TopLeft: y = -y; break;
                case UIAnchor.Side.TopRight: x = -x; y = -y; break;
                case UIAnchor.Side.BottomLeft: break;
                case UIAnchor.Side.BottomRight: x = -x; break;
            }
            m_originPosition = new Vector2(x, y);
        } else {
            m_originPosition = ButtonPosition;
        }
        m_buttonMain.transform.localPosition = m_originPosition;
        if(!string.IsNullOrEmpty(ButtonMainOpened)) {
            // The opened-state sprite is added to the main button and hidden; ToggleMenu swaps the
            // two.
            UISprite openedSprite = WJNGUITools.AddSprite(m_buttonMain, ButtonAtlas, ButtonMainOpened, ButtonDepth);
            m_buttonMainOpenedSprite = openedSprite.gameObject;
            m_buttonMainOpenedSprite.SetActive(false);
        }
    }
    /// <summary>
    /// Outside buttons are created visible and placed immediately for the closed state.
    /// </summary>
    private void CreateHorizontalOutSideButtons(ref List<string> spriteNames) {
        m_horizontalOutSideGo = NGUITools.AddChild(gameObject);
        m_horizontalOutSideGo.name = "HorizontalOutSide";
        CreateOtherButtons(ref spriteNames, true, m_horizontalOutSideGo);
        ResetHorizontalOutSideButtonsPosition(true);
    }
    protected void CreateVerticalOutSideButtons(ref List<string> spriteNames) {
        m_verticalOutSideGo = NGUITools.AddChild(gameObject);
        m_verticalOutSideGo.name = "VerticalOutSide";
        CreateOtherButtons(ref spriteNames, true, m_verticalOutSideGo);
        ResetVerticalOutSideButtonsPosition(true);
    }

    /// <summary>
    /// Buttons start at the origin and, by default, hidden. Each one is a depth step below the
    /// previous, so later buttons draw underneath earlier ones as they slide out.
    /// </summary>
    private void CreateOtherButtons(ref List<string> spriteNames, bool isshowd = false, GameObject parent = null) {
        GameObject newGO;
        
        int tempDepth = ButtonDepth;
        
        foreach(string name in spriteNames) {
            tempDepth -= 1;
            newGO = AddButton(name, tempDepth, parent);
            newGO.transform.localPosition = m_originPosition;
            // The music button gets a second sprite for the muted state, and its visibility is set
            // at once from the current mute value.
            if(name == ButtonMusic && !string.IsNullOrEmpty(ButtonMusicMute)) {
                m_buttonMusicSprite = newGO.transform.Find(ButtonMusic).gameObject;
                m_buttonMusicMuteSprite = WJNGUITools.AddSprite(newGO, ButtonAtlas, ButtonMusicMute, tempDepth).gameObject;
                RefreshMusicButton();
            }
            newGO.SetActive(isshowd);
        }
    }

    private void CreateMoreGameButton() {
        if( string.IsNullOrEmpty(ButtonMoreGame) ) {
            return;
        }
        m_buttonMoreGame = AddButton(ButtonMoreGame, ButtonDepth);
        // Placed while m_opened is still false, so it sits just past the vertical outside buttons.
        m_buttonMoreGame.transform.localPosition = GetMoreGameButtonToPosition();
    }


    /// <summary>
    /// NGUI calls this by name for every button built by AddButton; UIButton.current identifies the
    /// pressed button.
    /// </summary>
    void OnButtonClick() {
        
        if(ClickAudioClip) {
            WJSound2D.PlayEffect(ClickAudioClip);
        }

        if(ClickAnimation) {
            Animation ani = UIButton.current.gameObject.animation;
            if(ani) {
                ani.Play( "ClickAni" );
            }
        }

        string name = UIButton.current.name;
        if(name == ButtonMain) {
            // Returning here avoids forwarding twice, because ToggleMenu sends its own message to
            // ClickTarget.
            ToggleMenu();
            return;
        } else if(name == ButtonMusic) {
            WJSound2D.Mute = !WJSound2D.Mute;
		}
		
        if(ClickTarget != null && !string.IsNullOrEmpty(ClickTargetMethod)) {
            ClickTarget.SendMessage(ClickTargetMethod, this, SendMessageOptions.DontRequireReceiver);
        }
    }

	#endregion

    #region 菜单展开/收起
    /// <summary>
    /// 展开扩展的按钮
    /// </summary>
    /// <param name="buttonNames"></param>
    private void _OpenMenu(ref List<string> buttonNames, Vector2 step) {
        // Button i moves to origin + (i+1)·step. With 64-pixel buttons, 10 spacing and BottomLeft,
        // horizontal buttons go to origin x + 74, then + 148. Any running tween on a button is
        // killed first so an unfinished close does not compete for localPosition.
        GameObject go;
        
        Transform trans = gameObject.transform;
        Vector3 original = m_originPosition;
        for(int i = 0; i < buttonNames.Count; i++) {
            original.x += step.x;
            original.y += step.y;
            go = trans.Find(buttonNames[i]).gameObject;
            go.SetActive(true);
            HOTween.Kill(go.transform);
            // The arguments are target, time, property, target value, not relative, ease and zero
            // delay.
            HOTween.To(go.transform, ANIMATION_TIME, "localPosition", original, false, EaseType.EaseOutBack, 0);
        }
    }
    /// <summary>
    /// 关闭扩展按钮
    /// </summary>
    /// <param name="buttonNames"></param>
    private void _CloseMenu(ref List<string> buttonNames) {
        // Every button tweens back to the origin, and the button is passed to OnCloseMenuComplete
        // so it can be hidden once it arrives.
        GameObject go;
       
        Transform trans = gameObject.transform;
        Vector3 original = m_originPosition;
        for(int i = 0; i < buttonNames.Count; i++) {
            go = trans.Find(buttonNames[i]).gameObject;
            HOTween.Kill(go.transform);
            TweenParms tweenParms = new TweenParms();
            tweenParms.Prop("localPosition", original);
            tweenParms.Ease(EaseType.Linear);
            tweenParms.OnComplete(OnCloseMenuComplete, go);
            HOTween.To(go.transform, ANIMATION_TIME, tweenParms);
        }
    }
    /// <summary>
    /// 展开扩展按钮
    /// </summary>
    private void _OpenMenu(bool clickCallback) {
        // The step is one button plus spacing, signed so the lists grow away from the anchored
        // corner. For any other anchor side the method returns before moving anything or raising
        // OnOpenMenu.
        float x = m_buttonSize.x + ButtonSpace;
        float y = m_buttonSize.y + ButtonSpace;

        UIAnchor uia = GetComponent<UIAnchor>();
        switch(uia.side) {
            case UIAnchor.Side.TopLeft: y = -y; break;
            case UIAnchor.Side.TopRight: x = -x; y = -y; break;
            case UIAnchor.Side.BottomLeft: break;
            case UIAnchor.Side.BottomRight: x = -x; break;
            default: return;
        }

        _OpenMenu(ref ButtonHorizontal, new Vector2(x, 0));
        _OpenMenu(ref ButtonVertical, new Vector2(0, y));

        // ToggleMenu has already set m_opened, so these positions account for the expanded lists.
        ResetHorizontalOutSideButtonsPosition();
        ResetVerticalOutSideButtonsPosition();
        MoveMoreGameButton();

        if(OnOpenMenu != null) {
            OnOpenMenu();
        }
    }
    /// <summary>
    /// 收起扩展按钮
    /// </summary>
    /// <param name="clickCallback">点击菜单后 是否触发设置的回调</param>
    private void _CloseMenu(bool clickCallback) {
        // With m_opened now false, the outside and more-game buttons slide back toward the main
        // button.
        _CloseMenu(ref ButtonHorizontal);
        _CloseMenu(ref ButtonVertical);
        MoveMoreGameButton();
        ResetHorizontalOutSideButtonsPosition();
        ResetVerticalOutSideButtonsPosition();
        if(OnCloseMenu != null) {
            OnCloseMenu();
        }
    }
    #endregion

    #region 功能按钮 音频刷新
    /// <summary>
    /// Runs only once the music button and its mute sprite exist; otherwise it does nothing.
    /// </summary>
    private void RefreshMusicButton() {
        bool isMute = WJSound2D.Mute;
        if(m_buttonMusicSprite!= null && m_buttonMusicMuteSprite!=null) {
            m_buttonMusicSprite.SetActive(!isMute);
            m_buttonMusicMuteSprite.SetActive(isMute);
        }
    }
    /// <summary>
    /// Outside button i sits (n+1+i) steps from the origin, where n is the horizontal count when
    /// open and 0 when closed. With 3 horizontal buttons and a 74-pixel step, index 0 is 296 pixels
    /// out when open and 74 when closed. Left sides add, right sides subtract, and other sides
    /// return the origin.
    /// </summary>
    private Vector3 GetHorizontalOutSideButtonPosition(int index) {

        UIAnchor uia = GetComponent<UIAnchor>();
        Vector3 pos = m_originPosition;
        UIAnchor.Side side = uia.side;

        int offsetIndex = m_opened ? ButtonHorizontal.Count : 0;

        float offsetX = (offsetIndex + 1 + index) * (m_buttonSize.x + ButtonSpace);
        switch(side) {
            case UIAnchor.Side.BottomLeft:
            case UIAnchor.Side.TopLeft:
                pos.x += offsetX;
                break;
            case UIAnchor.Side.BottomRight:
            case UIAnchor.Side.TopRight:
                pos.x -= offsetX;
                break;
        }
        return pos;
    }

    /// <summary>
    /// Vertical equivalent: top anchors move down (negative y) and bottom anchors move up.
    /// </summary>
    private Vector3 GetVerticalOutSideButtonPosition(int index) {

        UIAnchor uia = GetComponent<UIAnchor>();
        Vector3 pos = m_originPosition;
        UIAnchor.Side side = uia.side;

        int offsetIndex = m_opened ? ButtonVertical.Count : 0;

        float offsetY = (offsetIndex + 1 + index) * (m_buttonSize.y + ButtonSpace);
        switch(side) {
            case UIAnchor.Side.TopLeft:
            case UIAnchor.Side.TopRight:
                pos.y -= offsetY;
                break;
            case UIAnchor.Side.BottomLeft:
            case UIAnchor.Side.BottomRight:
                pos.y += offsetY;
                break;
        }
        return pos;
    }

    /// <summary>
    /// Immediate placement is used when the buttons are created. Otherwise each button tweens with
    /// EaseOutBack when opening and Linear when closing. The container must already exist.
    /// </summary>
    private void ResetHorizontalOutSideButtonsPosition(bool immediately = false) {
        for(int i = 0; i < m_horizontalOutSideGo.transform.childCount; i++) {
            Transform ts = m_horizontalOutSideGo.transform.GetChild(i);
            HOTween.Kill(ts);
            if(immediately) {
                ts.localPosition = GetHorizontalOutSideButtonPosition(i);
            } else {
                HOTween.To(ts, ANIMATION_TIME, "localPosition", GetHorizontalOutSideButtonPosition(i), false, m_opened ? EaseType.EaseOutBack : EaseType.Linear, 0);
            }
        }
    }
    private void ResetVerticalOutSideButtonsPosition(bool immediately = false) {
        for(int i = 0; i < m_verticalOutSideGo.transform.childCount; i++) {
            Transform ts = m_verticalOutSideGo.transform.GetChild(i);
            HOTween.Kill(ts);
            if(immediately) {
                ts.localPosition = GetVerticalOutSideButtonPosition(i);
            } else {
                HOTween.To(ts, ANIMATION_TIME, "localPosition", GetVerticalOutSideButtonPosition(i), false, m_opened ? EaseType.EaseOutBack : EaseType.Linear, 0);
            }
        }
    }

    /// <summary>
    /// The more-game button sits one step past all vertical outside buttons, plus the vertical list
    /// when open. Closed with 2 outside buttons and a 74-pixel step, it is 222 pixels from the
    /// origin.
    /// </summary>
    private Vector3 GetMoreGameButtonToPosition() {
        UIAnchor uia = GetComponent<UIAnchor>();
        Vector3 toPos = m_originPosition;
        UIAnchor.Side side = uia.side;
        int offsetIndex = (m_opened ? ButtonVertical.Count : 0) + ButtonVerticalOutSide.Count;
        float offsetY = (offsetIndex + 1) * (m_buttonSize.y + ButtonSpace);
        switch(side) {
            case UIAnchor.Side.TopLeft:
            case UIAnchor.Side.TopRight:
                toPos.y -= offsetY;
                break;
            case UIAnchor.Side.BottomLeft:
            case UIAnchor.Side.BottomRight:
                toPos.y += offsetY;
                break;
            default:
                break;
        }
        return toPos;
    }
    //更多游戏按钮移动
    private void MoveMoreGameButton() {
        // Only a more-game button created by CreateMoreGameButton is moved.
        if( m_buttonMoreGame != null ) {
            Vector3 toPos = GetMoreGameButtonToPosition();
            HOTween.Kill( m_buttonMoreGame.transform );
            HOTween.To( m_buttonMoreGame.transform, ANIMATION_TIME, "localPosition", toPos, false, m_opened ? EaseType.EaseOutBack : EaseType.Linear, 0 );
        }
    }
    #endregion

    #region 回调
    /// <summary>
    /// Public so HOTween can call it. parms[0] is the button passed in _CloseMenu; it is hidden and
    /// its scale reset, so a press animation does not leave it scaled.
    /// </summary>
    public void OnCloseMenuComplete(TweenEvent e) {
        GameObject go = (GameObject)(e.parms[0]);
        go.SetActive(false);
        go.transform.localScale = Vector3.one;
    }
    void OnMuteCallback(bool isMute) {
        RefreshMusicButton();
    }
    #endregion

    #region 接口函数
    /// <summary>
    /// 初始化菜单
    /// </summary>
    public void InitPopupMenu() {
        // Without an atlas or a main sprite name, nothing is built.
        if(ButtonAtlas == null || string.IsNullOrEmpty(ButtonMain)) {
            return;
        }
        // The main button comes first because it sets m_buttonSize and m_originPosition. The
        // outside containers must exist before any toggle or removal, since their reset methods
        // iterate them.
        CreateMainButton();

        CreateOtherButtons(ref ButtonHorizontal);
        CreateOtherButtons(ref ButtonVertical);
        CreateVerticalOutSideButtons(ref ButtonVerticalOutSide);
        CreateHorizontalOutSideButtons(ref ButtonHorizontalOutSide);
        CreateMoreGameButton();
    }

    /// <summary>
    /// 展开/收起扩展按钮
    /// </summary>
    public void ToggleMenu(bool clickCallback = true) {
        // While ToggleMenu runs, UIButton.current points at the main button so the forwarded
        // message sees it as the source; it is cleared at the end.
        UIButton.current = m_buttonMainUIButton;
        m_opened = !m_opened;
        if(m_buttonMainOpenedSprite != null) {
            m_buttonMainSprite.gameObject.SetActive(!m_opened);
            m_buttonMainOpenedSprite.gameObject.SetActive(m_opened);
        }
        if(m_opened) {
            if(m_buttonMainOpenedSprite != null) {
                // The press and hover tween of NGUI is retargeted to whichever main sprite is now
                // visible.
                m_buttonMainUIButton.tweenTarget = m_buttonMainOpenedSprite.gameObject;
            }
            _OpenMenu(clickCallback);
        } else {
            if(m_buttonMainOpenedSprite != null) {
                m_buttonMainUIButton.tweenTarget = m_buttonMainSprite.gameObject;
            }
            _CloseMenu(clickCallback);
        }
        // The target method is optional on the receiver, and it is passed this menu.
        if(clickCallback && ClickTarget != null && !string.IsNullOrEmpty(ClickTargetMethod)) {
            ClickTarget.SendMessage(ClickTargetMethod, this, SendMessageOptions.DontRequireReceiver);
        }

        UIButton.current = null;
    }
    /// <summary>
    /// 菜单是否已经展开
    /// </summary>
    public bool IsOpened {
        get { return m_opened; }
    }

    /// <summary>
    /// 展开菜单
    /// </summary>
    /// <param name="clickCallback">点击菜单后是否触发设置的回调</param>
    public void OpenMenu(bool clickCallback = true) {
        if(!m_opened) {
            ToggleMenu(clickCallback);
        }
    }
    /// <summary>
    /// 收起菜单
    /// </summary>
    /// <param name="clickCallback">点击菜单后是否触发设置的回调</param>
    public void CloseMenu(bool clickCallback = true) {
        if(m_opened) {
            ToggleMenu(clickCallback);
        }
    }

    /// <summary>
    /// 移除菜单中的某个按钮
    /// </summary>
    /// <param name="name"></param>
    public void RemoveButton(string name) {
        // A name is removed from the first of the two main lists that contains it.
        int index = ButtonHorizontal.IndexOf(name);
        if(index!=-1) {
            ButtonHorizontal.RemoveAt(index);
        } else if((index = ButtonVertical.IndexOf(name))!=-1) {
            ButtonVertical.RemoveAt(index);
        }

        // Transform.Find with a plain name searches only direct children, so it finds main-list
        // buttons but not buttons inside the outside containers.
        Transform tf = this.transform.Find(name);
        if(tf!=null) {
            Destroy(tf.gameObject);
        } else {
            if((index = ButtonHorizontalOutSide.IndexOf(name)) != -1) {
                ButtonHorizontalOutSide.RemoveAt(index);
                tf = m_horizontalOutSideGo.transform.Find(name);
                if(tf!=null) {
                    // DestroyImmediate drops the child before the reposition loop counts
                    // childCount; a deferred Destroy would leave it counted and shift the others.
                    DestroyImmediate(tf.gameObject);
                }
                ResetHorizontalOutSideButtonsPosition();
            } else if((index = ButtonVerticalOutSide.IndexOf(name)) != -1) {
                ButtonVerticalOutSide.RemoveAt(index);
                tf = m_verticalOutSideGo.transform.Find(name);
                if(tf != null) {
                    DestroyImmediate(tf.gameObject);
                }
                ResetVerticalOutSideButtonsPosition();
                MoveMoreGameButton();
            }
        }

        // The menu is closed after every removal, which forwards the click message if it was open.
        CloseMenu();
    }

    #region 辅助方法
    /// <summary>
    /// 设置dp偏移
    /// </summary>
    /// <param name="newDpOffset"></param>
    public void SetDpOffset(Vector2 newDpOffset) {
        UIAnchor uiAnchor = GetComponent<UIAnchor>();
        // NGUI's pixelOffset moves the whole menu away from its anchored corner.
        uiAnchor.pixelOffset = WJUtils.Dp2Pixel(newDpOffset);
    }
    /// <summary>
    /// 设置像素偏移
    /// </summary>
    /// <param name="newPixelOffset"></param>
    public void SetPixelOffset(Vector2 newPixelOffset) {
        UIAnchor uiAnchor = GetComponent<UIAnchor>();
        uiAnchor.pixelOffset = newPixelOffset;
    }
    /// <summary>
    /// 获取像素偏移
    /// </summary>
    /// <returns></returns>
    public Vector2 GetPixelOffset() {
        UIAnchor uiAnchor = GetComponent<UIAnchor>();
        return uiAnchor.pixelOffset;
    }
    #endregion
    #endregion
}
